namespace LanvaTia.App.Core.Event
{
    /// <summary>
    /// A listener of GameEventManager; eventId is one of the GameEvent constants.
    /// </summary>
    public interface IGameEventHandler
    {
        void HandleEvent(int eventId, object data);
    }
}
