/// <summary>
/// Serializable base fan spawn rate and its multiplier; it holds data only.
/// </summary>
[System.Serializable]
public class FanSpawnData
{
    public double BaseSpawnRate;
    public double SpawnRateMultiplier;
}
