/// <summary>
/// Empty HCBundle subclass, giving MetadataHolder a distinct list type for bundle set 3.
/// </summary>
[System.Serializable]
public class HCBundle3 : HCBundle
{
}
