using Zenject;

namespace Hearts.InGame
{
    public class LevelContextInstaller : MonoInstaller
    {
        public LevelContextInstaller()
        {
        }

        /// <summary>
        /// Binds nothing, so a level context using it has only parent bindings.
        /// </summary>
        public override void InstallBindings()
        {
            // We don't have a level context for our game.
            // This is kept here just in case other projects need it.
        }
    }
}
