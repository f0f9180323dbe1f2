/*
 * Starts the Firestore server and the Azurite blob service that the storage tests use, each at
 * most once and on a loopback port chosen at run time. As soon as the class is first used, it
 * points XDG_DATA_HOME at a fresh temp folder. Each start is followed by a wait until the port
 * accepts connections. Every child process is killed when the test process exits.
 */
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
        /// <summary>
        /// Lazy runs each start only on the first access of its property. In its default
        /// thread-safe mode it also runs only once when several tests ask at the same time.
        /// </summary>
        private static readonly Lazy<string> FirestoreHostLazy = new Lazy<string>(StartFirestore);
        private static readonly Lazy<string> AzuriteLazy = new Lazy<string>(StartAzurite);

        /// <summary>
        /// The tests' local application data folder (XDG_DATA_HOME), where the game's logs and the
        /// signed-in user are kept.
        /// </summary>
        public static readonly string LocalAppData = Path.Combine(Path.GetTempPath(), "localappdata-" + Guid.NewGuid());

        /// <summary>
        /// Static field initializers run first, so LocalAppData already holds its path when the
        /// folder is created and exported.
        /// </summary>
        static Services()
        {
            Directory.CreateDirectory(LocalAppData);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", LocalAppData);
        }

        /// <summary>
        /// Passed to the Firestore server as its data folder; the storage tests read stored
        /// documents back from it.
        /// </summary>
        public static string FirestoreDataFolder { get; } = Path.Combine(Path.GetTempPath(), "firestore-" + Guid.NewGuid());

        /// <summary>host:port of the Firestore stand-in, as FIRESTORE_EMULATOR_HOST takes it.</summary>
        public static string FirestoreHost => FirestoreHostLazy.Value;

        /// <summary>Connection string of Azurite, with the results and logs containers.</summary>
        public static string AzureStorage => AzuriteLazy.Value;

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port, and the listener is stopped so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process Start(string fileName, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(fileName, arguments) { RedirectStandardOutput = true, RedirectStandardError = true });
            // Both streams are redirected and read into empty handlers, so the child's output is
            // drained instead of filling its pipes.
            process.OutputDataReceived += (_, _) => { };
            process.ErrorDataReceived += (_, _) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Kill(true) ends the whole process tree when the test process exits.
            AppDomain.CurrentDomain.ProcessExit += (_, _) => process.Kill(true);
            return process;
        }

        public static void WaitForPort(int port)
        {
            // Tries up to 300 times, 100 ms apart, which is about 30 seconds, until a connection
            // succeeds.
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
            // Returned as host:port, without a scheme.
            return $"127.0.0.1:{port}";
        }

        private static string StartAzurite()
        {
            var port = FreePort();
            var root = AppContext.BaseDirectory;
            // Walks up from the test output folder to the first folder that holds a package.json.
            // The azurite-blob script is installed under node_modules there.
            while (!File.Exists(Path.Combine(root, "package.json")))
            {
                // BaseDirectory ends with a slash. Without the trim, GetDirectoryName would return
                // the same folder and the loop would not climb.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // A new storage folder for each run starts with no blobs.
            var location = Path.Combine(Path.GetTempPath(), "azurite-" + Guid.NewGuid());
            Start(Path.Combine(root, "node_modules", ".bin", "azurite-blob"), $"--blobHost 127.0.0.1 --blobPort {port} --location \"{location}\" --skipApiVersionCheck --loose");
            WaitForPort(port);
            // Azurite's documented development account
            var connectionString = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;"
                + $"BlobEndpoint=http://127.0.0.1:{port}/devstoreaccount1;";
            var service = new Azure.Storage.Blobs.BlobServiceClient(connectionString);
            // Creates the containers the storage tests write to: results for screenshots and logs
            // for zipped log files.
            service.GetBlobContainerClient("results").CreateIfNotExists();
            service.GetBlobContainerClient("logs").CreateIfNotExists();
            return connectionString;
        }
    }
}
