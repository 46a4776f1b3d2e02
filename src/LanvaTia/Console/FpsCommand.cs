/*
 * Debug console command that turns the FPS counter on or off. The choice is stored as 1 or 0 under
 * the 'FPSCounter' PlayerPrefs key, and a counter already in the scene is switched at once; when
 * none is present only the stored value changes.
 */
using System;
using LanvaTia.App.Core.ScreenManagement;
using UnityEngine;

namespace LanvaTia.Console
{
    internal class FpsCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            if(args.Length >= 1)
            {
                string parameter = args[0];
                var fpsCounter = UnityEngine.Object.FindObjectOfType<FPSCounter>();
                // Matching is case-insensitive; any word other than on or off is ignored without a
                // message.
                if (parameter.ToLower().Equals("on"))
                {
                    PlayerPrefs.SetInt("FPSCounter", 1);
                    PlayerPrefs.Save();

                    if (fpsCounter != null)
                    {
                        // GetComponent returns the first FPSCounter on the found object's
                        // GameObject.
                        fpsCounter.gameObject.GetComponent<FPSCounter>().TurnOn();
                    }
                }
                else
                {
                    if (parameter.ToLower().Equals("off"))
                    {
                        PlayerPrefs.SetInt("FPSCounter", 0);
                        PlayerPrefs.Save();

                        if (fpsCounter != null)
                        {
                            fpsCounter.gameObject.GetComponent<FPSCounter>().TurnOff();
                        }
                    }
                }
            }
        }

        public override string HelpInfo()
        {
            return "'fps on' to turn on FPSCounter\n" + "'fps off' to turn off FPSCounter";
        }
    }
}
