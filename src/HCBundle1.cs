/// <summary>
/// Empty HCBundle subclass, giving MetadataHolder a distinct list type for bundle set 1.
/// </summary>
[System.Serializable]
public class HCBundle1 : HCBundle
{
}
