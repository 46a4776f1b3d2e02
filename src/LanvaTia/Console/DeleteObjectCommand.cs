/*
 * Debug console command that destroys the first scene object that GameObject.Find returns for the
 * given name.
 */
using System;
using LanvaTia.App.Core.ScreenManagement;
using UnityEngine;

namespace LanvaTia.Console
{
    internal class DeleteObjectCommand : DebugConsoleCommand
    {
        public override void Execute(string[] args)
        {
            // Exactly one argument is required; a name that matches no active object is ignored
            // without a message.
            if (args.Length == 1)
            {
                GameObject objectToDelete = GameObject.Find(args[0]);
                if (objectToDelete != null)
                {
                    UnityEngine.Object.Destroy(objectToDelete);
                }
            }
        }

        public override string HelpInfo()
        {
            return "Locates the object matching the name provided and deletes it from the scene.";
        }
    }
}
