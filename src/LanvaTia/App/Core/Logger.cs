/*
 * Game system whose logging methods all return without doing anything; Initialize only calls
 * LogMessage, and every lifecycle override is empty.
 */
using System;
using UnityEngine;
using Zenject;

namespace LanvaTia.App.Core
{
    public class Logger : AbstractGameSystem
    {
        public void Initialize()
        {
            LogMessage ("Initialize", "Logger");
        }

        /// <summary>
        /// systemName defaults to an empty string, but the argument is never read.
        /// </summary>
        public void LogMessage(String aMessage, String systemName = "")
        {
            return;
        }
        
        public void LogSuccess(String aMessage, String systemName = "")
        {
            return;
        }

        public void LogSpecial(String aMessage, String systemName = "")
        {
            return;
        }

        public void LogWarning(String aMessage, String systemName = "")
        {
            return;
        }

        public void LogError(String aMessage, String systemName = "")
        {
            return;
        }

        public override void OnLevelLoaded(Level aLevel)
        {
        }

        public override void OnLevelReset(Level aLevel)
        {
        }

        public override void OnContextLoaded(Context aContext)
        {
        }

        public override void OnContextUnloaded(Context aContext)
        {
        }

        public override void OnAppPaused()
        {
        }

        public override void OnAppResumed()
        {
        }
    }
}
