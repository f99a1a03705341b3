/// <summary>
/// Serializable manager definition with tap speed, bonus and type, bought through PurchasableItem.
/// </summary>
[System.Serializable]
public class ManagerData : PurchasableItem
{
    public string Name;
    public string SpriteName;
    public int TapSpeed;
    public int MultiplierBonus;
    public string Type;
}
