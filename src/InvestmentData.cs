/*
 * Serializable investment whose value grows linearly with level and whose cost grows
 * geometrically.
 */
using System;

[Serializable]
public class InvestmentData : PurchasableItem
{
    public string Name;
    public string SpriteName;
    public double BaseIncome;
    public double Multiplier;
    public int level;

    public double GetTotalValue()
    {
        return level * BaseIncome;
    }

    public override double GetCost()
    {
        // The times-ten and divide-by-ten cancel, so base 10, Multiplier 1.1 and level 2 give 10 ×
        // 12.1 / 10 = 12.1.
        return base.GetCost() * (Math.Pow(Multiplier, level) * 10) / 10;
    }
}
