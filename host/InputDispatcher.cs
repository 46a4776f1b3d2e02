using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed input: a line is a command name and its arguments. A command returns false to
    /// end the program. Other commands are added to Commands by name.
    /// </summary>
    public class InputDispatcher
    {
        /// <summary>PlayMaker's event for a click on a UI object.</summary>
        public const string TapEvent = "UI CLICK";

        public readonly Dictionary<string, Func<string, bool>> Commands = new Dictionary<string, Func<string, bool>>();

        readonly GameHost m_Host;

        public InputDispatcher(GameHost host)
        {
            m_Host = host;
            Commands["tap"] = Tap;
            Commands["console"] = args =>
            {
                UnityEngine.Object.FindObjectOfType<LanvaTia.App.Core.AppHub>().SendMessage("ShowDebugConsole");
                UnityEngine.Object.FindObjectOfType<LanvaTia.Console.DebugConsole>().Run(args);
                m_Host.RunUntilIdle();
                return true;
            };
            Commands["quit"] = args => false;
        }

        public bool Execute(string line)
        {
            string trimmed = line.Trim();
            if (trimmed.Length == 0) return true;
            int space = trimmed.IndexOf(' ');
            string name = space < 0 ? trimmed : trimmed.Substring(0, space);
            string args = space < 0 ? string.Empty : trimmed.Substring(space + 1).Trim();
            Func<string, bool> command;
            if (!Commands.TryGetValue(name, out command))
            {
                m_Host.Output.WriteLine("Unknown command '" + name + "'. Commands: " + string.Join(", ", Commands.Keys));
                return true;
            }
            return command(args);
        }

        /// <summary>
        /// Taps the visible object of that name, else the visible button whose label reads so: its
        /// pointer handlers, else its PlayMaker tap event.
        /// </summary>
        bool Tap(string name)
        {
            List<GameObject> visible = ScreenPrinter.VisibleObjects().ToList();
            GameObject target = visible.LastOrDefault(go => go.name == name)
                ?? visible.LastOrDefault(go => go.GetComponent<Button>() != null && go.GetComponentsInChildren<Text>().Any(t => t.text == name));
            if (target == null)
            {
                m_Host.Output.WriteLine("Nothing named '" + name + "' is on the screen.");
                return true;
            }
            if (ScreenPrinter.IsOff(target))
            {
                m_Host.Output.WriteLine("'" + name + "' is off.");
                return true;
            }
            if (!EventSystem.SimulateTap(target))
            {
                PlayMakerFSM fsm = target.GetComponent<PlayMakerFSM>();
                if (fsm != null) fsm.SendEvent(TapEvent);
            }
            m_Host.RunUntilIdle();
            return true;
        }
    }
}
