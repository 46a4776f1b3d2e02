namespace LanvaTia.App.Core
{
    /// <summary>
    /// How long a managed coroutine may live: the whole app, the current context or the current
    /// level.
    /// </summary>
    public enum CoroutineScope
    {
        Application,
        Context,
        Level
    }
}
