// The host's platform part: what MAUI's platform head does on a device, done on plain net10.0.
// One main thread with a message loop (MAUI's dispatcher and the await context), the platform
// services the program reads (set through MAUI's own internal SetCurrent/SetDefault, or patched
// where MAUI has none), the app built by MauiProgram.CreateMauiApp() and its window opened through
// App.CreateWindow. As the renderer would, it gives each shown page a handler, so that
// Page.DisplayAlert and the like reach HostDialogs through MAUI's own alert subscription. Tests call
// Start() and then Invoke().
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using HarmonyLib;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace BelraTroHost
{
    public static class HostPlatform
    {
        static readonly BlockingCollection<Action> queue = new();
        static Thread mainThread;
        static int pending, asyncOps;
        static MauiContext context;
        // Where the user started the host: a picked file's relative path is read from here.
        static readonly string startDirectory = Environment.CurrentDirectory;

        public static readonly Size ScreenSize = new(1366, 768);
        public static IDispatcher Dispatcher { get; } = new HostDispatcher();
        public static MauiApp MauiApp { get; private set; }
        public static Window Window { get; private set; }
        public static string DataDirectory { get; private set; }
        // Open alerts, action sheets and prompts, oldest first; changed on the main thread only.
        public static List<HostDialog> Dialogs { get; } = new();
        // Set by the screen: true while something shown waits for the user (an open popup).
        public static Func<bool> AwaitsUser { get; set; }
        // Raised when the app asks to end (Application.Quit).
        public static event Action Terminated;

        public static bool IsMainThread => Thread.CurrentThread == mainThread;

        // Sets the platform services, starts the main thread, builds the app and opens its window.
        public static void Start()
        {
            lock (queue)
            {
                if (mainThread != null)
                {
                    return;
                }
                DataDirectory = Environment.GetEnvironmentVariable("BELRATRO_DATA_DIR") is { Length: > 0 } d ? d
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelraTro");
                Directory.CreateDirectory(Path.Combine(DataDirectory, "cache"));
                // An installed app runs in its install folder, where its bundled images lie.
                Environment.CurrentDirectory = AppContext.BaseDirectory;
                SetService(typeof(FileSystem), "SetCurrent", new HostFileSystem());
                SetService(typeof(Connectivity), "SetCurrent", new HostConnectivity());
                SetService(typeof(Preferences), "SetDefault", new HostPreferences());
                SetService(typeof(AppInfo), "SetCurrent", new HostAppInfo());
                SetService(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
                SetService(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
                SetService(typeof(FilePicker), "SetDefault", new HostPickers());
                SetService(typeof(MediaPicker), "SetDefault", new HostPickers());
                // MainThread's calls, on the host's main thread.
                typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { (Func<bool>)(() => IsMainThread), (Action<Action>)Post });
                // A picked file is read from its path, as the platform's file result reads it.
                new Harmony("BelraTroHost").Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"), new HarmonyMethod(typeof(HostPlatform), nameof(OpenRead)));
                DependencyService.RegisterSingleton<IFontNamedSizeService>(new HostFontSizes());
                DispatcherProvider.SetCurrent((IDispatcherProvider)Dispatcher);
                mainThread = new Thread(Loop) { Name = "host main", IsBackground = true };
                mainThread.Start();
                Invoke(Open);
            }
        }

        static void SetService(Type facade, string setter, object implementation)
        {
            facade.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { implementation });
        }

        static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
        {
            __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
            return false;
        }

        // What the platform head does at launch: the app from the program's builder, its window
        // from App.CreateWindow, then the window's created and activated events.
        static void Open()
        {
            MauiApp = BelraTro.MauiProgram.CreateMauiApp();
            context = new MauiContext(new HostServices(MauiApp.Services));
            var app = MauiApp.Services.GetRequiredService<IApplication>();
            ((Element)app).Handler = new HostHandler(context);
            Window = (Window)app.CreateWindow(new ActivationState(context));
            Window.Handler = new HostHandler(context);
            ((IWindow)Window).FrameChanged(new Rect(Point.Zero, ScreenSize));
            ((IWindow)Window).Created();
            ((IWindow)Window).Activated();
            Realize();
        }

        public static void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        public static T Invoke<T>(Func<T> func)
        {
            return IsMainThread ? func() : Dispatcher.DispatchAsync(func).GetAwaiter().GetResult();
        }

        public static void Invoke(Action action)
        {
            Invoke(() => { action(); return 0; });
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new HostContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    if (queue.Count == 0)
                    {
                        Realize();
                    }
                }
                catch (Exception ex)
                {
                    // On a device this would end the app; here it is shown and the loop goes on.
                    Console.WriteLine("! " + ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        // Nothing is queued on the main thread and no async void handler is still running, unless
        // what runs waits for the user (an open dialog or popup).
        public static bool IsIdle => Volatile.Read(ref pending) == 0
            && (Volatile.Read(ref asyncOps) == 0 || Invoke(() => Dialogs.Count > 0 || AwaitsUser?.Invoke() == true));

        // Waits until the host has been idle for a moment; false if the time ran out first.
        public static bool WaitIdle(TimeSpan timeout)
        {
            var clock = Stopwatch.StartNew();
            for (int quiet = 0; quiet < 3; quiet = IsIdle ? quiet + 1 : 0)
            {
                if (clock.Elapsed > timeout)
                {
                    return false;
                }
                Thread.Sleep(30);
            }
            return true;
        }

        // The pages a renderer would have realized: the window's page, the shell's current page,
        // the navigation and modal stacks.
        public static IEnumerable<Page> ShownPages()
        {
            var root = Window?.Page;
            if (root == null)
            {
                return Enumerable.Empty<Page>();
            }
            return new[] { root, (root as Shell)?.CurrentPage }.Concat(root.Navigation.NavigationStack ?? Array.Empty<Page>())
                .Concat(root.Navigation.ModalStack ?? Array.Empty<Page>()).Where(p => p != null).Distinct();
        }

        static void Realize()
        {
            if (Window?.Page is Shell { CurrentItem.CurrentItem.CurrentItem: IShellContentController content })
            {
                content.GetOrCreateContent();
            }
            foreach (var page in ShownPages().Where(p => p.Handler == null).ToList())
            {
                page.Handler = new HostHandler(context);
                ((IView)page).Measure(ScreenSize.Width, ScreenSize.Height);
                ((IView)page).Arrange(new Rect(Point.Zero, ScreenSize));
            }
        }

        static Task<string> OpenDialog(HostDialog dialog)
        {
            Dialogs.Add(dialog);
            return dialog.Result.Task;
        }

        sealed class HostDispatcher : IDispatcher, IDispatcherProvider
        {
            public bool IsDispatchRequired => !IsMainThread;

            public bool Dispatch(Action action)
            {
                Post(action);
                return true;
            }

            public bool DispatchDelayed(TimeSpan delay, Action action)
            {
                Interlocked.Increment(ref pending);
                Task.Delay(delay).ContinueWith(_ => Post(() => { Interlocked.Decrement(ref pending); action(); }));
                return true;
            }

            public IDispatcherTimer CreateTimer() => new HostTimer();

            public IDispatcher GetForCurrentThread() => IsMainThread ? this : null;
        }

        sealed class HostTimer : IDispatcherTimer
        {
            Timer timer;

            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning { get; private set; }
            public event EventHandler Tick;

            public void Start()
            {
                IsRunning = true;
                timer ??= new Timer(_ => Post(Fire));
                timer.Change(Interval, Timeout.InfiniteTimeSpan);
            }

            public void Stop()
            {
                IsRunning = false;
                timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }

            void Fire()
            {
                if (!IsRunning)
                {
                    return;
                }
                IsRunning = IsRepeating;
                Tick?.Invoke(this, EventArgs.Empty);
                if (IsRunning)
                {
                    timer.Change(Interval, Timeout.InfiniteTimeSpan);
                }
            }
        }

        // The main thread's await context; it counts the async void handlers still running. A binding's
        // own (a relative-source binding waiting for its templated parent, which may never come) is no
        // work a user waits for, so it is not counted; it starts and ends in the binding's types. Once the
        // JIT has inlined a binding's Apply into BindableObject's SetBinding or ApplyBinding(s) (profile-guided,
        // after a while of running), it starts there.
        sealed class HostContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => HostPlatform.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override void OperationStarted() => Interlocked.Add(ref asyncOps, InBinding() ? 0 : 1);
            public override void OperationCompleted() => Interlocked.Add(ref asyncOps, InBinding() ? 0 : -1);

            static bool InBinding() => new StackTrace(2, false).GetFrames().Select(f => f.GetMethod())
                .FirstOrDefault(m => m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly) is MethodBase method
                && (method.DeclaringType.FullName.StartsWith("Microsoft.Maui.Controls.Binding")
                    || method.DeclaringType.FullName.StartsWith("Microsoft.Maui.Controls.Internals.TypedBinding")
                    || method.DeclaringType == typeof(BindableObject) && method.Name is "SetBinding" or "ApplyBinding" or "ApplyBindings");
            public override SynchronizationContext CreateCopy() => this;
        }

        // The renderer's part of a handler: it holds the element, has no native view, sizes to
        // what it is given, and ends the host when the app asks to terminate.
        sealed class HostHandler : IViewHandler
        {
            public HostHandler(IMauiContext mauiContext) => MauiContext = mauiContext;

            public IMauiContext MauiContext { get; private set; }
            public IElement VirtualView { get; private set; }
            IView IViewHandler.VirtualView => VirtualView as IView;
            public object PlatformView => this;
            public bool HasContainer { get; set; }
            public object ContainerView => null;

            public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
            public void SetVirtualView(IElement view) => VirtualView = view;
            public void UpdateValue(string property) { }
            public Size GetDesiredSize(double widthConstraint, double heightConstraint) => new(widthConstraint, heightConstraint);
            public void PlatformArrange(Rect frame) { }

            public void Invoke(string command, object args = null)
            {
                if (command == "Terminate")
                {
                    Terminated?.Invoke();
                }
            }

            public void DisconnectHandler()
            {
                if (VirtualView is Element element && element.Handler == this)
                {
                    element.Handler = null;
                }
                VirtualView = null;
            }
        }

        // The app's services, plus the three dialog delegates that MAUI's AlertManager looks up.
        sealed class HostServices : IKeyedServiceProvider
        {
            readonly IServiceProvider inner;

            public HostServices(IServiceProvider inner) => this.inner = inner;

            public object GetService(Type serviceType) => inner.GetService(serviceType);

            public object GetRequiredKeyedService(Type serviceType, object serviceKey)
                => GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("No service " + serviceType + " " + serviceKey);

            public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
            {
                "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>(async (page, a) =>
                    await OpenDialog(new HostDialog("alert", a.Title, a.Message, a.Accept, a.Cancel, new[] { a.Accept, a.Cancel })) == a.Accept && a.Accept != null),
                "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string>>((page, a) =>
                    OpenDialog(new HostDialog("choose", a.Title, null, null, a.Cancel, a.Buttons.Append(a.Destruction).Append(a.Cancel).ToArray()))),
                "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string>>((page, a) =>
                    OpenDialog(new HostDialog("prompt", a.Title, a.Message, a.Accept, a.Cancel, Array.Empty<string>()))),
                _ => (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
            };
        }

        sealed class HostFileSystem : IFileSystem
        {
            public string CacheDirectory => Path.Combine(DataDirectory, "cache");
            public string AppDataDirectory => DataDirectory;
            public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
            public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
        }

        sealed class HostConnectivity : IConnectivity
        {
            public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };
            public NetworkAccess NetworkAccess => NetworkAccess.Internet;
            public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
        }

        // In memory, as the program only reads preferences and VersionTracking keeps its history here.
        sealed class HostPreferences : IPreferences
        {
            readonly ConcurrentDictionary<string, object> values = new();

            public bool ContainsKey(string key, string sharedName = null) => values.ContainsKey(sharedName + "/" + key);
            public void Remove(string key, string sharedName = null) => values.TryRemove(sharedName + "/" + key, out _);
            public void Clear(string sharedName = null) => values.Clear();
            public void Set<T>(string key, T value, string sharedName = null) => values[sharedName + "/" + key] = value;
            public T Get<T>(string key, T defaultValue, string sharedName = null) => values.TryGetValue(sharedName + "/" + key, out var v) ? (T)v : defaultValue;
        }

        // The version of the program's assembly, as the package version on a device.
        sealed class HostAppInfo : IAppInfo
        {
            static readonly AssemblyName program = typeof(BelraTro.MauiProgram).Assembly.GetName();

            public string PackageName => program.Name;
            public string Name => program.Name;
            public string VersionString => Version.ToString();
            public Version Version => program.Version;
            public string BuildString => Version.Build.ToString();
            public AppTheme RequestedTheme => AppTheme.Light;
            public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
            public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
            public void ShowSettingsUI() { }
        }

        // A Windows desktop, as the program's own head ran on.
        sealed class HostDeviceInfo : IDeviceInfo
        {
            public string Model => "host";
            public string Manufacturer => "";
            public string Name => Environment.MachineName;
            public string VersionString => Version.ToString();
            public Version Version => Environment.OSVersion.Version;
            public DevicePlatform Platform => DevicePlatform.WinUI;
            public DeviceIdiom Idiom => DeviceIdiom.Desktop;
            public DeviceType DeviceType => DeviceType.Physical;
        }

        // The sizes a XAML named font size ("Small", "Medium", ...) stands for, as a platform gives them.
        sealed class HostFontSizes : IFontNamedSizeService
        {
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10, NamedSize.Small or NamedSize.Caption => 12, NamedSize.Medium => 16,
                NamedSize.Large or NamedSize.Subtitle => 20, NamedSize.Title => 24, NamedSize.Header => 46, _ => 14,
            };
        }

        // The file picker and the camera as a prompt: the user answers with the paths of one or more files
        // ("quoted" when one has spaces); an empty answer cancels, as a closed picker does. Capture is
        // supported, as on the desktop head, and answered the same way.
        sealed class HostPickers : IFilePicker, IMediaPicker
        {
            public bool IsCaptureSupported => true;
            public async Task<FileResult> PickAsync(PickOptions options = null) => (await Pick(options?.PickerTitle ?? "Pick a file")).FirstOrDefault();
            public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => await Pick(options?.PickerTitle ?? "Pick files");
            public async Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => (await Pick(options?.Title ?? "Pick a photo")).FirstOrDefault();
            public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => Pick(options?.Title ?? "Pick photos");
            public async Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => (await Pick(options?.Title ?? "Take a photo")).FirstOrDefault();
            public async Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => (await Pick(options?.Title ?? "Pick a video")).FirstOrDefault();
            public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => Pick(options?.Title ?? "Pick videos");
            public async Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => (await Pick(options?.Title ?? "Record a video")).FirstOrDefault();

            static async Task<List<FileResult>> Pick(string title)
            {
                string answer = await Invoke(() => OpenDialog(new HostDialog("prompt", title, "answer <path> [<path> ...]", null, null, Array.Empty<string>())));
                return Regex.Matches(answer ?? "", "\"([^\"]*)\"|\\S+").Select(m => new FileResult(Path.GetFullPath(m.Groups[1].Success ? m.Groups[1].Value : m.Value, startDirectory))).ToList();
            }
        }

        sealed class HostDeviceDisplay : IDeviceDisplay
        {
            public bool KeepScreenOn { get; set; }
            public DisplayInfo MainDisplayInfo => new(ScreenSize.Width, ScreenSize.Height, 1, DisplayOrientation.Landscape, DisplayRotation.Rotation0);
            public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
        }
    }

    // An alert, action sheet or prompt waiting for the user. Buttons are what can be answered
    // (none for a prompt, which takes any text); Answer(null) cancels.
    public sealed class HostDialog
    {
        internal readonly TaskCompletionSource<string> Result = new();

        internal HostDialog(string kind, string title, string message, string accept, string cancel, string[] buttons)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Buttons = buttons.Where(b => b != null).ToArray();
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public IReadOnlyList<string> Buttons { get; }

        public void Answer(string text)
        {
            HostPlatform.Invoke(() =>
            {
                HostPlatform.Dialogs.Remove(this);
                Result.TrySetResult(text ?? (Kind == "prompt" ? null : Cancel));
            });
        }
    }
}
