/// <summary>
/// Serializable boost description and owned amount, with cost handling inherited from
/// PurchasableItem.
/// </summary>
[System.Serializable]
public class BoostsData : PurchasableItem
{
    public string BoostName;
    public string SpriteName;
    public string BoostEffect;
    public double AmountOwned;
}
