/*
 * Starts the programs the tests talk to and wraps each as a process. Built finds a sibling
 * project's dll in either of two build layouts and runs it with dotnet, redirecting stdin and
 * stdout. Server picks a free loopback port, runs CommunityServer on a fresh temp data folder,
 * waits for its "listening on" line and keeps every output line so Otp can read codes from SMS
 * lines. Device runs AndroidHost, pointed at that server through COMMUNITY_SERVER, as a console:
 * each command goes to stdin, and the reply is all output up to the next "> " prompt, kept as
 * Screen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Project9.Tests
{
    // Runs a program built beside the tests (the server replacement or the device host) as its own process.
    static class Built
    {
        public static string Dll(string project)
        {
            // built with --artifacts-path: <artifacts>/bin/Project9.Tests/<config> -> <artifacts>/bin/<project>/<config>
            var dir = AppContext.BaseDirectory;
            if (dir.Contains("/bin/Project9.Tests/")) return Path.Combine(dir.Replace("/bin/Project9.Tests/", "/bin/" + project + "/"), project + ".dll");
            // tests/Project9.Tests/bin/<Configuration>/net10.0 -> stubs/<project>/bin/<Configuration>/net10.0
            var bin = new DirectoryInfo(dir.TrimEnd('/'));
            // Five Parents climb from net10.0 through the configuration, bin, Project9.Tests and
            // tests folders to the root; bin.Parent.Name then gives the configuration and bin.Name
            // the framework folder.
            var root = bin.Parent.Parent.Parent.Parent.Parent.FullName;
            return Path.Combine(root, "stubs", project, "bin", bin.Parent.Name, bin.Name, project + ".dll");
        }

        public static Process Start(string project, string args, Dictionary<string, string> env = null)
        {
            // The dll path is quoted so a path with spaces stays one argument; args are appended
            // as given.
            var info = new ProcessStartInfo("dotnet", "\"" + Dll(project) + "\" " + args)
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            // A null env adds nothing; each given entry replaces an inherited variable of the same
            // name.
            foreach (var e in env ?? new Dictionary<string, string>()) info.Environment[e.Key] = e.Value;
            return Process.Start(info);
        }
    }

    // The server replacement on a free port of this machine; it prints each SMS it sends.
    public sealed class Server : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();
        public readonly int Port;

        public Server()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port; the listener is stopped again so the
            // server can bind that port itself.
            l.Start(); Port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            var data = Directory.CreateTempSubdirectory("server").FullName;
            process = Built.Start("CommunityServer", "--port " + Port + " --data " + data);
            var ready = new ManualResetEventSlim();
            // Output arrives on another thread, hence the lock around lines; null Data marks the
            // end of the stream.
            process.OutputDataReceived += (s, e) => { if (e.Data == null) return; lock (lines) lines.Add(e.Data); if (e.Data.StartsWith("listening on")) ready.Set(); };
            process.BeginOutputReadLine();
            // The server gets 60000 ms, one minute, to print its "listening on" line.
            if (!ready.Wait(60000)) throw new TimeoutException("the server did not start");
        }

        // the last OTP sent by SMS to the number
        public string Otp(string mobile)
        {
            // Polls 100 times, 100 ms apart, so about ten seconds; LastOrDefault picks the newest
            // SMS, so a resent code wins over an older one.
            for (int i = 0; i < 100; i++)
            {
                lock (lines)
                {
                    var sms = lines.LastOrDefault(x => x.StartsWith("SMS to " + mobile + ":"));
                    if (sms != null) return Regex.Match(sms, @"OTP is : (\d+)").Groups[1].Value;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no SMS to " + mobile);
        }

        /// <summary>
        /// Kill(true) ends the whole process tree; an InvalidOperationException from it is
        /// swallowed so Dispose never throws that.
        /// </summary>
        public void Dispose() { try { process.Kill(true); } catch (InvalidOperationException) { } }
    }

    // The phone: the app in the device host, driven by the commands a person types.
    public sealed class Device : IDisposable
    {
        readonly Process process;
        public string Screen { get; private set; }
        public readonly string DataDirectory;

        public Device(Server server, string dataDirectory = null)
        {
            // Passing an existing directory starts the app on storage kept from an earlier run;
            // otherwise each device gets a new temp folder.
            DataDirectory = dataDirectory ?? Directory.CreateTempSubdirectory("device").FullName;
            process = Built.Start("AndroidHost", "--data " + DataDirectory,
                new Dictionary<string, string> { ["COMMUNITY_SERVER"] = "127.0.0.1:" + server.Port });
            // The constructor blocks until the first prompt, so Screen starts as the app's opening
            // screen.
            Screen = ReadScreen();
        }

        string ReadScreen()
        {
            var sb = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "> ") sb.AppendLine(line);
            return sb.ToString();
        }

        public string Do(string command)
        {
            process.StandardInput.WriteLine(command);
            // Blocks until the host prints its next prompt, so every command's screen is complete
            // when Do returns.
            return Screen = ReadScreen();
        }

        // repeats "wait" until the screen shows the text
        public string WaitFor(string text, int seconds = 20)
        {
            // The text is checked before each wait, so no wait is sent if it is already shown;
            // with the default 20 at most 20 "wait 1" commands are sent, and the last screen is
            // returned either way for the caller to assert on.
            for (int i = 0; i < seconds && !Screen.Contains(text); i++) Do("wait 1");
            return Screen;
        }

        public void Dispose()
        {
            // Asks the host to quit and kills it after 5 seconds; any exception, such as for a
            // process that is already gone, is ignored.
            try { process.StandardInput.WriteLine("quit"); if (!process.WaitForExit(5000)) process.Kill(true); }
            catch (Exception) { }
        }
    }
}
