using Jalnodor.Libraries.DarkMatter.Nucleus.Hive;

namespace Jalnodor.Libraries.DarkMatter
{
    /// <summary>
    /// The bootstrap step that starts the game service and loads the manifest. The game supplies
    /// the step itself (GameServiceNodeExtension); drones that need the service depend on this
    /// type.
    /// </summary>
    public abstract class GameServiceNode : HiveDrone
    {
    }
}
