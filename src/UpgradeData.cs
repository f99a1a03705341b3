/*
 * Serializable upgrade record whose Type string is mapped to an UpgradeType on each call.
 * UpgradeController groups and orders upgrades using this mapping together with the raw Type, Name
 * and NameOfInvestment strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeData : PurchasableItem
{
    public string UniqueName;
    public string Name;
    public string SpriteName;
    public string Type;
    public string NameOfInvestment;
    public double UpgradeMultiplier;
    public string StadiumPrefab;

    private UpgradeType thisUpgradeType;
    private static Dictionary<string, int> aov;

    /// <summary>
    /// Matching is exact and case-sensitive, so "tap", an unknown value or a null Type falls
    /// through to Wrong.
    /// </summary>
    public UpgradeType GetUpgradeType()
    {
        switch(Type)
        {
            case "Investment":
                return UpgradeType.Investment;
            case "Tap":
                return UpgradeType.Tap;
            case "Stadium":
                return UpgradeType.Stadium;
            case "City":
                return UpgradeType.City;
        }
        // Wrong is returned for any Type that matches no case, so callers can reject bad data
        // rather than treat it as a real category.
        return UpgradeType.Wrong;
    }

    public enum UpgradeType
    {
        Investment, Tap, Stadium, City, Wrong
    }
}
