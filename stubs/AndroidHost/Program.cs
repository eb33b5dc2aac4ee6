// The console host for the app: starts it (with a link, or "--push KEY=VALUE ..." for a tapped push notification, as
// the launch intent), then runs one command a line from standard input until "quit" or the end of the input. See
// README, "Start the program".
using System;
using System.Linq;
using Android.Content;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var host = new Host(Console.Out);
            host.Start(LaunchIntent(args));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (Console.IsInputRedirected)
                    Console.Out.WriteLine("> " + line);
                host.Execute(line);
            }
        }

        /// <summary>As Android delivers them: a tapped link comes as a VIEW intent with the link; a tapped notification
        /// starts the launcher activity with the message's data as string extras. No argument: a plain launch (null).</summary>
        public static Intent LaunchIntent(string[] args)
        {
            if (args.Length == 0)
                return null;
            if (args[0] != "--push")
                return new Intent(Intent.ActionView, Android.Net.Uri.Parse(args[0]));
            var push = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            foreach (var pair in args.Skip(1).Select(a => a.Split('=', 2)))
                push.PutExtra(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
            return push;
        }
    }
}
