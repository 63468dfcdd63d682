using System;

namespace Example
{
    /// <summary>Starts the host and feeds it standard input, one command a line.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host(args, Console.Out);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
        }
    }
}
