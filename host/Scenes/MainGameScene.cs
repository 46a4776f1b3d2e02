using LanvaTia.App.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The game context (the match is built here later): its Context and context delegate.
    /// </summary>
    public static class MainGameScene
    {
        public const string Name = "MainGame";

        public static void Register()
        {
            SceneManager.Register(Name, scene =>
            {
                GameObject root = Obj(Name);
                AbstractContextDelegate contextDelegate = root.AddComponent<AbstractContextDelegate>();
                ZenjectBinding binding = root.AddComponent<ZenjectBinding>();
                binding.Components = new Component[] { contextDelegate };
                root.AddComponent<SceneContext>();
                root.AddComponent<Context>();
            });
        }
    }
}
