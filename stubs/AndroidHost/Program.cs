// Stand-in for the Android device: a console that loads the app, starts its launcher activity as
// Android would, takes a person's commands from stdin and prints the screen as text after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Android.Runtime;

namespace AndroidHost
{
    public static class Program
    {
        // printed after each screen, so that a driver knows the device waits for the next command
        public const string Prompt = "> ";

        public static int Main(string[] args)
        {
            // the device's storage: the app's personal folder, its preferences and its sd card
            string data = args.Length > 1 && args[0] == "--data" ? Path.GetFullPath(args[1])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".community-device");
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("HOME", data);
            // .NET gives SpecialFolder.Personal (the app's local database) as $HOME/Documents, and "" while that is missing
            Directory.CreateDirectory(Path.Combine(data, "Documents"));
            HostBridge.DataDirectory = data;
            HostBridge.AttachUiThread();

            var launcher = HostBridge.FindLauncher(Assembly.Load("Project9Android"));
            HostBridge.Start(launcher);
            Show();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                try
                {
                    if (!Run(line)) Console.WriteLine("(nothing happened)");
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                Show();
            }
            return 0;
        }

        static bool Run(string line)
        {
            string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => i < w.Length ? w[i] : throw new ArgumentException("'" + w[0] + "' needs more words");
            int Num(int i) => int.Parse(Arg(i), CultureInfo.InvariantCulture);
            switch (w[0])
            {
                case "tap": return HostBridge.Tap(Arg(1));
                case "longtap": return HostBridge.LongTap(Arg(1));
                case "type": return HostBridge.Type(Arg(1), w.Length > 2 ? w[2] : string.Empty);
                case "item": return HostBridge.Item(Arg(1), Num(2));
                case "longitem": return HostBridge.LongItem(Arg(1), Num(2));
                case "scroll": return HostBridge.Scroll(Arg(1), Num(2));
                case "back": return HostBridge.Back();
                case "pick": return HostBridge.Pick(line.Substring(5).Trim());
                case "cancel": return HostBridge.Cancel();
                case "sms": HostBridge.Sms(Arg(1), Arg(2)); return true;
                case "scan": return HostBridge.Scan(line.Substring(5).Trim());
                case "push": return HostBridge.Push(line.Substring(5).Trim());
                case "gps": HostBridge.Gps(double.Parse(Arg(1), CultureInfo.InvariantCulture), double.Parse(Arg(2), CultureInfo.InvariantCulture)); return true;
                case "wait": HostBridge.Wait(w.Length > 1 ? double.Parse(w[1], CultureInfo.InvariantCulture) : 1); return true;
                case "start": return HostBridge.Launch(Arg(1), line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(2).Select(x => x.Split('=', 2)).Select(x => new KeyValuePair<string, string>(x[0], x.Length > 1 ? x[1] : "")));
                case "screen": return true;
                default: throw new ArgumentException("unknown command '" + w[0] + "'");
            }
        }

        // runs the UI work that the command started, and what comes back from other threads soon after
        static void Settle()
        {
            int quiet = 0;
            for (int i = 0; i < 100 && quiet < 6; i++)
            {
                Thread.Sleep(50);
                quiet = HostBridge.RunPending() > 0 ? 0 : quiet + 1;
            }
        }

        static void Show()
        {
            Settle();
            Console.Write(HostBridge.Dump());
            foreach (var m in HostBridge.TakeMessages()) Console.WriteLine(m);
            Console.WriteLine(Prompt);
        }
    }
}
