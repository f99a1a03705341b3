/// <summary>
/// Empty HCBundle subclass, giving MetadataHolder a distinct list type for bundle set 4.
/// </summary>
[System.Serializable]
public class HCBundle4 : HCBundle
{
}
