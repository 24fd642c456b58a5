using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace HouseDesign.Tests
{
    /// <summary>The web service stand-in, on a free port of this machine, with its own orders folder.</summary>
    public sealed class Service : IDisposable
    {
        private readonly Process process;
        public readonly string Address;
        public readonly string Orders = Path.Combine(Path.GetTempPath(), "designhub-test-" + Guid.NewGuid().ToString("N"));

        public Service()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = "http://127.0.0.1:" + port;
            var info = new ProcessStartInfo("dotnet", PlayerRun.Build("DesignHubServer") + " --urls " + Address) { RedirectStandardOutput = true, UseShellExecute = false };
            info.Environment["DESIGNHUB_ORDERS"] = Orders;
            process = Process.Start(info);
            for (int i = 0; i < 200; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
            throw new InvalidOperationException("the web service did not start");
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            if (Directory.Exists(Orders))
                Directory.Delete(Orders, true);
        }
    }

    /// <summary>Runs the Player with a script, as the user does, and returns what it printed.</summary>
    public static class PlayerRun
    {
        /// <summary>Draws the 6 x 4 house with a wall at x = 2, leaves drawing and returns to the floor plan.</summary>
        public const string House = "frames 20\nui UIRoot/Canvas/UIHuxing/Draw/DrawWall\n"
            + "world 0 0\nclick 0\nworld 6 0\nclick 0\nworld 6 4\nclick 0\nworld 0 4\nclick 0\nworld 0 0\nclick 0\nclick 1\n"
            + "world 2 0\nclick 0\nworld 2 4\nclick 0\nclick 1\nclick 1\nui UIRoot/Canvas/ViewMode/2D/Pnl/pingmian\nframes 2\n";

        public static string Build(string project)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "HouseDesign.csproj")))
                dir = dir.Parent;
            var config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            return Path.Combine(dir.FullName, "stubs", project, "bin", config, "net10.0", project + ".dll");
        }

        /// <summary>
        /// Without a service given, the run gets one of its own: no run calls the program's fixed host. The late commands
        /// are sent once the program has run for over a minute of real time (the auto-save's timer).
        /// </summary>
        public static string Run(string script, Service service = null, string late = null)
        {
            if (service == null)
                using (var own = new Service())
                    return Run(script, own, late);
            var info = new ProcessStartInfo("dotnet", Build("Player")) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            info.Environment["DESIGNHUB_ROOT"] = service.Address;
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(script);
                if (late != null)
                {
                    process.StandardInput.Flush();
                    var wait = process.StartTime.AddSeconds(66) - DateTime.Now;
                    if (wait > TimeSpan.Zero)
                        Thread.Sleep(wait);
                    process.StandardInput.Write(late);
                }
                process.StandardInput.Close();
                process.WaitForExit();
                return output.Result;
            }
        }
    }
}
