using System.Collections.Generic;
using LanvaTia.App.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The main menu context: its Context with the context delegate bound for it, and the menu.
    /// </summary>
    public static class MainMenuScene
    {
        public const string Name = "MainMenu";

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

                GameObject menu = Obj("MainMenuCanvas", root);
                menu.AddComponent<Canvas>();
                Button("Play", menu, "Play");
                Button("Settings", menu, "Settings");
            });
        }
    }
}
