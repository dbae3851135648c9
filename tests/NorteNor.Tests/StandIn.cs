using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace NorteNor.Tests
{
    /// <summary>
    /// Starts a stand-in from stubs/ and stops what it started: the process ids that a start
    /// script prints first ("pids: ..."), else the program itself.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Root = FindRoot();

        readonly Process run;
        readonly List<int> pids;

        public StandIn(string program, string file, string args, IDictionary<string, string> env)
        {
            var psi = new ProcessStartInfo(program, "\"" + file + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            };
            psi.EnvironmentVariables["NORTENOR_LIB"] = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var kv in env) psi.EnvironmentVariables[kv.Key] = kv.Value;
            this.run = Process.Start(psi);
            string line = this.run.StandardOutput.ReadLine();
            if (line == null) throw new Exception(file + " did not start");
            this.pids = line.StartsWith("pids: ") ? line.Substring(6).Split(' ').Select(int.Parse).ToList() : new List<int>();
        }

        public StreamWriter Input { get { return this.run.StandardInput; } }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Waits until url answers, at most a minute (the first request compiles the service).
        /// </summary>
        public static string WaitFor(string url)
        {
            var until = DateTime.Now.AddMinutes(1);
            while (true)
            {
                try { return new WebClient().DownloadString(url); }
                catch (WebException) when (DateTime.Now < until) { System.Threading.Thread.Sleep(300); }
            }
        }

        public void Dispose()
        {
            // TERM, so that nginx's master stops its workers too.
            if (this.pids.Count > 0) Process.Start("kill", string.Join(" ", this.pids)).WaitForExit();
            if (!this.run.WaitForExit(this.pids.Count > 0 ? 10000 : 0)) this.run.Kill();
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.File.Exists(Path.Combine(dir.FullName, "NorteNor.sln"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}
