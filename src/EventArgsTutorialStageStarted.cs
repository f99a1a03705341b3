/// <summary>
/// Event payload for a tutorial stage number; StageTitle builds its text on each read, so stage 3
/// gives "TutorialStage_3".
/// </summary>
public class EventArgsTutorialStageStarted : EventManager.BaseEventArgs
{
    public EventArgsTutorialStageStarted(int stage)
    {
        Stage = stage;
    }

    public int Stage
    {
        get;
        private set;
    }

    public string StageTitle
    {
        get
        {
            return "TutorialStage_" + Stage;
        }
    }
}
