/// <summary>
/// Serializable milestone record that links an investment name and quantity to an achievement
/// multiplier and a sprite.
/// </summary>
[System.Serializable]
public class MilestoneData
{
    public string Name;
    public string NameOfInvestment;
    public int Quantity;
    public double AchievementMultiplier;
    public string SpriteName;
}
