/*
 * Unity component that builds an instance of every concrete DebugConsoleCommand subclass in that
 * class's assembly once, at Awake, and keys each one by a name in words. Run takes the text before
 * the first dot as the name. It fills the command's dependencies from the Zenject container and
 * then passes it the parsed arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Zenject;

namespace LanvaTia.Console
{
    /// <summary>
    /// Runs a typed line "name . args": the name is the command's class name in lower-case words
    /// ("print player hand"). An unknown name, or a command that fails, prints the help.
    /// </summary>
    public class DebugConsole : MonoBehaviour
    {
        [Inject]
        private DiContainer _container;

        private Dictionary<string, DebugConsoleCommand> _commands;

        private void Awake()
        {
            // The key drops the last seven characters and puts a space before each capital but the
            // first, so PrintPlayerHandCommand gives "print player hand"; two classes giving one
            // key make ToDictionary throw.
            _commands = typeof(DebugConsoleCommand).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(DebugConsoleCommand)) && !t.IsAbstract)
                .ToDictionary(t => Regex.Replace(t.Name.Substring(0, t.Name.Length - 7), "(?<=.)([A-Z])", " $1").ToLower(),
                    t => (DebugConsoleCommand)Activator.CreateInstance(t, true));
        }

        public void Run(string line)
        {
            int dot = line.IndexOf('.');
            // Names and keys are both trimmed and lower-cased before matching, so "Print Player
            // Hand . x" finds "print player hand".
            string name = (dot < 0 ? line : line.Substring(0, dot)).Trim().ToLower();
            DebugConsoleCommand command;
            if (!_commands.TryGetValue(name, out command))
            {
                foreach (KeyValuePair<string, DebugConsoleCommand> pair in _commands.OrderBy(c => c.Key))
                {
                    Debug.Log(pair.Key + ": " + pair.Value.HelpInfo());
                }
                return;
            }
            try
            {
                _container.Inject(command);
                // Without a dot Execute gets an empty array; "deal . 2 5" passes ParseArgs the
                // text "2 5", giving ["2","5"].
                command.Execute(dot < 0 ? new string[0] : command.ParseArgs(line.Substring(dot + 1).Trim()));
            }
            catch (Exception)
            {
                // Any exception from injection, parsing or execution is swallowed, and only this
                // command's help is logged.
                Debug.Log(name + ": " + command.HelpInfo());
            }
        }
    }
}
