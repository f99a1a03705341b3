/// <summary>
/// Serializable tap-levelling parameters; DecayRate starts at 10 when an instance is constructed.
/// </summary>
[System.Serializable]
public class TapData
{
    public int BaseTapsForNextLevel;
    public int TapsForNextLevelMultiplier;
    public int DecayRate = 10;
}
