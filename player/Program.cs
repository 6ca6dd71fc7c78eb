// The start: `dotnet run --project player [-- --scene NAME]`. Boots the game at SplashScreen (or NAME), then reads
// typed lines: tap NAME, tap (the screen where no button is), type NAME TEXT (NAME alone: an empty text), wait SECONDS,
// look, quit.
using System;
using System.Globalization;
using EngineStandIn;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = "SplashScreen";
            // The last "--scene" that has a value after it wins; a trailing "--scene" with nothing
            // after it is ignored.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--scene") scene = args[i + 1];
            Console.WriteLine("server: " + Launcher.StartServer(Launcher.DefaultPort));
            Launcher.Boot(scene);
            foreach (var missing in Host.Missing) Console.WriteLine("not in the build: " + missing);
            Console.WriteLine("scene: " + Launcher.SceneName);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The line splits into at most three parts so typed text keeps its spaces: "type
                // Name hello world" gives "type", "Name", "hello world".
                var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                switch (parts[0])
                {
                    case "quit":
                        Launcher.StopServer();
                        return 0;
                    case "look":
                        Console.Write(Launcher.Look());
                        break;
                    case "wait":
                        float seconds;
                        // The invariant culture makes "0.5" parse the same on any machine locale.
                        if (parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Launcher.Wait(seconds);
                        else Console.WriteLine("wait SECONDS");
                        break;
                    case "tap":
                        if (parts.Length == 1) Launcher.TapScreen();
                        else if (!Launcher.Tap(line.Trim().Substring(4).Trim())) Console.WriteLine("no such button on the screen");
                        break;
                    case "type":
                        if (parts.Length < 2 || !Launcher.TypeInto(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("no such field on the screen");
                        break;
                    default:
                        Console.WriteLine("commands: tap NAME, tap, type NAME TEXT, wait SECONDS, look, quit");
                        break;
                }
                // This is printed after every command, unknown ones included, but not after quit.
                Console.WriteLine("scene: " + Launcher.SceneName);
            }
            Launcher.StopServer();
            return 0;
        }
    }
}
