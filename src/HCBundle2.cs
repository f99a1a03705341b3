/// <summary>
/// Empty HCBundle subclass, giving MetadataHolder a distinct list type for bundle set 2.
/// </summary>
[System.Serializable]
public class HCBundle2 : HCBundle
{
}
