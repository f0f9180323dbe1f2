using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CrucibleTracker.Utilities;
using Firebase.Auth;
using Firebase.Auth.Providers;
using Firebase.Auth.Repository;
using Firebase.Auth.UI;
using H.NotifyIcon;
using Serilog;
using Serilog.Events;

namespace CrucibleTracker
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public class App : Application
    {
        static App()
        {
            Log.Logger = new LoggerConfiguration()
                         .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                         .WriteTo.RollingFile(Path.GetFullPath("log-{Date}.txt", PathUtilities.LogPath), LogEventLevel.Verbose, "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}", fileSizeLimitBytes: 5242880L, retainedFileCountLimit: 7)
                         .MinimumLevel.Debug()
                         .CreateLogger();
        }

        private static Mutex _mutex;
        private readonly IActiveWindowTracker _activeWindowTracker = new ActiveWindowTracker();
        private readonly AutostartManager _autostartManager = new AutostartManager();
        private readonly ProcessTracker _processTracker = new ProcessTracker("Crucible");
        public readonly BackgroundWorker BackgroundWorker;
        public readonly SquirrelUpdater SquirrelUpdater = new SquirrelUpdater("https://crucibletracker.example/updates");
        
        private volatile bool _hasProcess;
        private volatile bool _isLoggedIn;
        private Login _login;
        private TaskbarIcon _notifyIcon;
        public ImageSource ActiveIcon;
        public DirectXProvider DirectXProvider;
        public ImageSource InactiveIcon;
        public string UserId;
        private bool _contentLoaded;

        public App()
        {
            Log.Information($"Starting CrucibleTracker version {Assembly.GetAssembly(typeof(App)).GetName().Version}");
            AppDomain.CurrentDomain.UnhandledException += TopLevelExceptionHandler;
            
            // global firebase config
            var firebaseConfig = new FirebaseUIConfig
            {
                ApiKey = "YOUR_FIREBASE_API_KEY",
                AuthDomain = "YOUR_PROJECT_ID.firebaseapp.com",
                Providers = new FirebaseAuthProvider[]
                {
                    new GoogleProvider().AddScopes("email"),
                    new EmailProvider()
                },
                PrivacyPolicyUrl = "http://crucibletracker.example",
                TermsOfServiceUrl = "http://crucibletracker.example",
                IsAnonymousAllowed = false,
                UserRepository = new FileUserRepository("CrucibleTracker")
            };
            FirebaseUI.Initialize(firebaseConfig);

            DirectXProvider = new DirectXProvider();

            var desktopCapturer = new DesktopCapturer(DirectXProvider);

            try
            {
                var resultStorage = new ResultStorage();
                var imageRecognitionFactory = new ImageRecognitionFactory();

                BackgroundWorker = new BackgroundWorker(desktopCapturer, imageRecognitionFactory, resultStorage, TimeSpan.FromMilliseconds(1000))
                                   {
                                       IsCapturingDebugImages = true
                                   };
            }
            catch (Exception ex)
            {
                // since we ship vc++ redistributable 16.4.6 (64 bit) wich might not be installed, catch here
                if (ex is DllNotFoundException || ex.InnerException is DllNotFoundException)
                {
                    Task.Delay(1000).ContinueWith(t =>
                    {
                        // show message box on main thread, shutdown after
                        MessageBox.Show("It looks like your Microsoft VC++ redistributable is outdated.\nPlease try downloading/installing the current version from\nhttps://aka.ms/vs/16/release/vc_redist.x64.exe", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        Dispatcher.Invoke(() => Shutdown(-1));
                    });
                    return;
                    
                }
                throw;
            }
        }

        private static void TopLevelExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // unhandled exception ends in here
            var ex = (Exception)e.ExceptionObject;
            Log.Logger.Error(ex, "Toplevel Exception");
            Log.CloseAndFlush();
            
            var message = "CrucibleTracker crashed: " + ex.Message;
            
            for (var inner = ex; inner != null; inner = inner.InnerException)
            {
                if (typeof(DllNotFoundException) == inner.GetType())
                {
                    // since we ship vc++ redistributable 16.4.6 (64 bit) wich might not be installed, catch here
                    MessageBox.Show("It looks like your Microsoft VC++ redistributable is outdated.\nPlease try downloading/installing the current version from\nhttps://aka.ms/vs/16/release/vc_redist.x64.exe", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // the clipboard could not be opened, ignore it
            if (e.Exception is COMException {ErrorCode: -2147221040 /* CLIPBRD_E_CANT_OPEN */})
            {
                // mark handled and return
                e.Handled = true;
                return;
            }

            Log.Logger.Error(e.Exception, "Dispatcher unhandled exception");
            e.Handled = true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            _mutex = new Mutex(true, @"bralevio-CrucibleTracker", out var isOnlyInstance);
            if (!isOnlyInstance)
            {
                Log.Warning("CrucibleTracker is already running");

                // show warning
                WpfFix.ShowMessageBox("Crucible Tracker is already running");
                Current.Shutdown();
                return;
            }

            base.OnStartup(e);
            

            _login = new Login();
            ActiveIcon = (BitmapImage) FindResource("ActiveIcon");
            InactiveIcon = (BitmapImage) FindResource("InactiveIcon");


            _notifyIcon = (TaskbarIcon) FindResource("NotifyIcon");
            // H.NotifyIcon creates an icon kept in resources only when asked to
            _notifyIcon.ForceCreate(false);

            _activeWindowTracker.ActiveWindowChanged += ActiveWindowTitleChanged;
            ActiveWindowTitleChanged(_activeWindowTracker.LastActiveWindowTitle);
            _processTracker.HasProcessChanged += HasProcessChanged;
            _processTracker.Start();

            var output = DirectXProvider.Output;
            if (!IsSupportedResolution(output))
            {
                Log.Logger.Warning($"Unsupported display resolution: {output.Description.DesktopCoordinates.Width()}x{output.Description.DesktopCoordinates.Height()}");
                WpfFix.ShowErrorMessageBox("CrucibleTracker only works with a display resolution of 1920x1080, 2560x1080 or 2560x1440 at the moment.\nPlease change your resolution and restart CrucibleTracker.");

                // shutdown
                Current.Shutdown();
                return;
            }

            FirebaseUI.Instance.Client.AuthStateChanged += AuthStateChanged;

            Task.Run(() =>
            {
                // enable autostart after first start
                _autostartManager.IsAutostartEnabled = true;
            });

            Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith(x =>
            {
                // async check for updates without blocking the UI thread
                return SquirrelUpdater.CheckForSquirrelUpdatesAsync();
            }).ConfigureAwait(false);
        }

        private static bool IsSupportedResolution(Vortice.DXGI.IDXGIOutput output)
        {
            var displayWidth = output.Description.DesktopCoordinates.Width();
            var displayHeight = output.Description.DesktopCoordinates.Height();

            return displayWidth switch
                   {
                       1920 => displayHeight == 1080,
                       2560 => displayHeight == 1080 || displayHeight == 1440,
                       _ => false
                   };
        }

        private void AuthStateChanged(object sender, UserEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                lock (this)
                {
                    UserId = e.User?.Uid;
                    _isLoggedIn = e.User != null;
                    CheckWorkerState();
                }

                if (e.User == null)
                {
                    Log.Logger.Information("User is not logged in, showing login UI");
                    ShowLoginUI();
                }
                else
                {
                    if (_login.IsVisible)
                    {
                        Log.Logger.Information("User is logged in, hiding login UI");
                        _login.Hide();
                    }
                }
            });
        }

        private void CheckWorkerState()
        {
            if (_hasProcess && _isLoggedIn)
            {
                Log.Logger.Information("Crucible started and logged in");

                SetIsActive(true);
            }
            else
            {
                Log.Logger.Information($"Crucible status: {_hasProcess}; login status: {_isLoggedIn}");

                BackgroundWorker?.Stop();

                SetIsActive(false);
            }
        }

        private void ShowLoginUI()
        {
            _login.Show();
        }

        private void HasProcessChanged(bool hasProcess)
        {
            lock (this)
            {
                if (hasProcess == _hasProcess)
                {
                    return;
                }

                _hasProcess = hasProcess;

                CheckWorkerState();
            }
        }


        private void ActiveWindowTitleChanged(string windowTitle)
        {
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Log.Logger.Information("Shutdown");
            Log.CloseAndFlush();

            _processTracker?.Dispose();
            _activeWindowTracker?.Dispose();
            _notifyIcon?.Dispose();
            BackgroundWorker?.Dispose();
            DirectXProvider?.Dispose();

            base.OnExit(e);
        }

        public void SetIsActive(bool isActive)
        {
            Current.Dispatcher.InvokeAsync(delegate { _notifyIcon.IconSource = isActive ? ActiveIcon : InactiveIcon; });
        }

        /// <summary>
        ///     InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.8.1.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            this.DispatcherUnhandledException += Application_DispatcherUnhandledException;
            System.Uri resourceLocater = new System.Uri("/CrucibleTracker;V1.4.2;component/app.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        ///     Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.8.1.0")]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
