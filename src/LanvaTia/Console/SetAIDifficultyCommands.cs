namespace LanvaTia.Console
{
    class HardCommand : DebugConsoleCommand
    {
        public HardCommand() { }

        /// <summary>
        /// Splits on single spaces and drops empty pieces, so "  a  b " gives ["a", "b"]; an
        /// all-space string gives an empty array.
        /// </summary>
        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            
        }

        /// <summary>
        /// All three difficulty commands return this same help text.
        /// </summary>
        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }


    }

    class EasyCommand : DebugConsoleCommand
    {
        public EasyCommand() { }

        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
           
        }

        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }
    }

    class MediumCommand : DebugConsoleCommand
    {
        public MediumCommand() { }

        public override string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
           
        }

        public override string HelpInfo()
        {
            return "Changes the AI difficulty.";
        }
    }
}
