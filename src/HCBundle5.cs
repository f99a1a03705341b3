/// <summary>
/// Empty HCBundle subclass, giving MetadataHolder a distinct list type for bundle set 5.
/// </summary>
[System.Serializable]
public class HCBundle5 : HCBundle
{
}
