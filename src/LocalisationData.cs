/// <summary>
/// Serializable localisation row that maps one Key to its translated text, with one string field
/// for each supported language.
/// </summary>
[System.Serializable]
public class LocalisationData
{
    public string Key;
    public string En;
    public string Fr;
    public string It;
    public string Ger;
    public string Sp;
    public string Pt;
    public string Ru;
    public string Tr;
    public string Ja;
    public string Ko;
    public string zhHans;
    public string zhHant;
}
