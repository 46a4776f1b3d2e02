using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost host = new GameHost(Console.Out);
            host.Start();
            Console.Out.WriteLine("> tap NAME | console CMD ARGS | quit");
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (!host.Execute(line)) break;
                Console.Out.WriteLine(">");
            }
            return 0;
        }
    }
}
