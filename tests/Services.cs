using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Starts the stand-in servers the tests talk to, each on a free loopback port, and ends them
    /// with the test run.
    /// </summary>
    public static class Services
    {
        private static readonly Lazy<string> FirestoreHostLazy = new Lazy<string>(StartFirestore);

        public static string FirestoreDataFolder { get; } = Path.Combine(Path.GetTempPath(), "firestore-" + Guid.NewGuid());

        /// <summary>host:port of the Firestore stand-in, as FIRESTORE_EMULATOR_HOST takes it.</summary>
        public static string FirestoreHost => FirestoreHostLazy.Value;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process Start(string fileName, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { RedirectStandardOutput = true, RedirectStandardError = true });
            process.OutputDataReceived += (_, _) => { };
            process.ErrorDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (_, _) => process.Kill(true);
            return process;
        }

        public static void WaitForPort(int port)
        {
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using var client = new TcpClient("127.0.0.1", port);
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException($"nothing listens on port {port}");
        }

        private static string StartFirestore()
        {
            var port = FreePort();
            var server = Path.Combine(AppContext.BaseDirectory, "FirestoreServer.dll");
            Start("dotnet", $"\"{server}\" --urls http://127.0.0.1:{port} \"{FirestoreDataFolder}\"");
            WaitForPort(port);
            return $"127.0.0.1:{port}";
        }
    }
}
