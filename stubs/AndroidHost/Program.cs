// The console host for the app: starts it (an optional argument is a link to launch it with), then runs one command a
// line from standard input until "quit" or the end of the input. See README, "Start the program".
using System;
using Android.Content;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var host = new Host(Console.Out);
            host.Start(args.Length > 0 ? new Intent(Intent.ActionView, Android.Net.Uri.Parse(args[0])) : null);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (Console.IsInputRedirected)
                    Console.Out.WriteLine("> " + line);
                host.Execute(line);
            }
        }
    }
}
