namespace LanvaTia.Console
{
    /// <summary>
    /// A command of the debug console, named after its class without the "Command" suffix.
    /// </summary>
    public abstract class DebugConsoleCommand
    {
        /// <summary>
        /// Splits on single spaces and keeps empty pieces.
        /// </summary>
        public virtual string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(' ');
        }

        public abstract void Execute(string[] args);

        public abstract string HelpInfo();
    }
}
