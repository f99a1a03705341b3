/// <summary>
/// Serializable timer and multiplier values for active and passive adverts; it holds data only,
/// with no behaviour.
/// </summary>
[System.Serializable]
public class AdvertData
{
    public int ActiveAdTimer;
    public double ActiveAdMultiplier;
    public int PassiveAdTimer;
    public double PassiveAdMultiplier;
}
