/// <summary>
/// Event payload that records what happened to a video advert (a request, a failed view or a
/// completed view) together with the AdvertController.AdvertType involved; the constructor fixes
/// both values.
/// </summary>
public class EventArgsVideoAdInteraction : EventManager.BaseEventArgs
{   
    public EventArgsVideoAdInteraction(InteractionType interactionType, AdvertController.AdvertType advertType)
    {
        Interaction = interactionType;
        AdvertType = advertType;
    }

    public InteractionType Interaction
    {
        get;
        private set;
    }

    public AdvertController.AdvertType AdvertType
    {
        get;
        private set;
    }

    public enum InteractionType
    {
        Request,
        FailedToView,
        ViewComplete
    }
}
