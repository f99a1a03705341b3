/// <summary>
/// Base for buyable items; GetCost copies BaseCost into the private Cost on first use and copies it
/// again while Cost is zero.
/// </summary>
[System.Serializable]
public class PurchasableItem
{
    public double BaseCost;
    public bool IsOwned;

    private double Cost;

    public virtual double GetCost()
    {
        if (Cost == 0) Cost = BaseCost;
        return Cost;
    }
}
