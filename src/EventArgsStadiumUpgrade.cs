/// <summary>
/// Event payload that carries a stadium level, fixed at construction.
/// </summary>
public class EventArgsStadiumUpgrade : EventManager.BaseEventArgs
{
    public EventArgsStadiumUpgrade(int level)
    {
        Level = level;
    }

    public int Level
    {
        get;
        private set;
    }
}
