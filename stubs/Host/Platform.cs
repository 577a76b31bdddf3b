// Stands in for what MAUI's Android platform gives the app: the UI thread's dispatcher, the Essentials, the
// permission prompts, the network, the alert dialogs and the toasts. Install sets it all up; Output and Ask are
// how the phone shows things to the user and asks them.
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DormeDex.Host;

public static class Platform
{
    static readonly List<Question> questions = new();
    static readonly List<string> log = new();
    static readonly OfflineProxy proxy = new();
    static SwitchableConnectivity connectivity;
    static int requests;

    /// <summary>The UI thread: the app's pages, view models and events run on it.</summary>
    public static UiThread Ui { get; private set; }

    /// <summary>Where the phone's lines go as they come (alerts, toasts, questions...); null prints nothing.</summary>
    public static Action<string> Print { get; set; } = Console.WriteLine;

    /// <summary>The phone's position; null while it has no fix. DORMEDEX_LOCATION="LAT,LON" sets it at start.</summary>
    public static Location Location { get; set; }

    /// <summary>What the user answers to every permission request (the app asks for the location).</summary>
    public static PermissionStatus Permission { get; set; } = PermissionStatus.Granted;

    /// <summary>True while an HTTP request of the app is on its way.</summary>
    public static bool Requesting => Volatile.Read(ref requests) > 0;

    /// <summary>Sets up the platform: the app's settings and saved secrets live in dataFolder.</summary>
    public static void Install(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        if (Ui == null)
        {
            Ui = new UiThread();
            DispatcherProvider.SetCurrent(Ui);
            var harmony = new Harmony("DormeDex.Host");
            foreach (var name in new[] { "CheckStatusAsync", "RequestAsync" })
                harmony.Patch(typeof(Permissions.BasePlatformPermission).GetMethod(name), new HarmonyMethod(typeof(Platform), nameof(Permitted)));
            harmony.Patch(typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.NonPublic | BindingFlags.Instance),
                new HarmonyMethod(typeof(Platform), nameof(OpenFile)));
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedFontSizes());
            HttpClient.DefaultProxy = proxy;
            ActivitySource.AddActivityListener(new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.PropagationData,
                ActivityStarted = _ => Interlocked.Increment(ref requests),
                ActivityStopped = _ => Interlocked.Decrement(ref requests),
            });
        }
        var location = Environment.GetEnvironmentVariable("DORMEDEX_LOCATION")?.Split(',');
        if (location?.Length == 2)
            Location = new Location(double.Parse(location[0], System.Globalization.CultureInfo.InvariantCulture),
                double.Parse(location[1], System.Globalization.CultureInfo.InvariantCulture));
        SetDefault(typeof(Preferences), new FilePreferences(new FileStore(Path.Combine(dataFolder, "preferences.json"))));
        SetDefault(typeof(SecureStorage), new FileSecureStorage(new FileStore(Path.Combine(dataFolder, "securestorage.json"))));
        SetDefault(typeof(Connectivity), connectivity = new SwitchableConnectivity());
        SetDefault(typeof(Geolocation), new PlatformGeolocation());
        SetDefault(typeof(PhoneDialer), new PrintingDialer());
        SetDefault(typeof(Launcher), new PrintingLauncher());
        SetDefault(typeof(AppInfo), new AssemblyAppInfo(typeof(DormeDex.Constants.AppConstants).Assembly));
        SetDefault(typeof(VersionTracking), null); // made again from the preferences and app info above
        SetDefault(typeof(MediaPicker), new FileMediaPicker());
        proxy.Offline = false;
        lock (questions)
            questions.Clear();
        lock (log)
            log.Clear();
        Acr.UserDialogs.UserDialogs.Output = Output;
        Acr.UserDialogs.UserDialogs.Ask = async message => await Ask($"[confirm] {message} (yes/no)", false, false) != null;
        Android.Widget.Toast.Output = Output;
    }

    /// <summary>Whether the phone has a network: offline, the app's requests fail as with no signal.</summary>
    public static bool Online
    {
        get => !proxy.Offline;
        set
        {
            proxy.Offline = !value;
            Ui.Invoke(() => connectivity.Set(value));
        }
    }

    /// <summary>Everything the phone has shown, in order.</summary>
    public static IReadOnlyList<string> Log
    {
        get { lock (log) return log.ToList(); }
    }

    /// <summary>The question on top (the newest one the user has not answered), or null.</summary>
    public static Question Question
    {
        get { lock (questions) return questions.LastOrDefault(); }
    }

    public static void Output(string line)
    {
        lock (log)
            log.Add(line);
        Print?.Invoke(line);
    }

    /// <summary>Shows a question; the answer is "yes" (or the file's path), or null for no.</summary>
    public static Task<string> Ask(string text, bool wantsFile, bool show = true)
    {
        var question = new Question(text, wantsFile);
        lock (questions)
            questions.Add(question);
        if (show)
            Output(text);
        return question.Answer.Task;
    }

    internal static void Answer(Question question, string answer)
    {
        lock (questions)
            questions.Remove(question);
        question.Answer.SetResult(answer);
    }

    /// <summary>The app gets the platform's part (it can quit), and its pages count as shown once they appear.</summary>
    internal static void Attach(Application app, IMauiContext context)
    {
        app.Handler = new PlatformPart(context, command => Output(command == "Terminate" ? "[quit] the app closes" : $"[app] {command}"));
        app.PageAppearing += (_, page) => page.IsPlatformEnabled = true;
    }

    /// <summary>The window gets the platform's part (its MauiContext, which pages made from templates need), and its alerts go to the user.</summary>
    internal static void Attach(Window window, IMauiContext context)
    {
        window.Handler = new PlatformPart(context, _ => { });
        Func<Page, AlertArguments, Task<bool>> alert = async (page, args) =>
            await Ask($"[alert] {args.Title}: {args.Message} ({(args.Accept == null ? "ok" : $"yes = {args.Accept}, no = {args.Cancel}")})", false) != null
            && args.Accept != null;
        var manager = typeof(Window).GetProperty("AlertManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        var subscription = typeof(Window).Assembly.GetType("Microsoft.Maui.Controls.Platform.DelegateAlertSubscription").GetConstructors()[0];
        var fallback = subscription.GetParameters()[3].ParameterType;
        manager.GetType().GetField("_subscription", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, subscription.Invoke(
            [alert, null, null, Expression.Lambda(fallback, Expression.Constant(null, fallback.GetGenericArguments()[0])).Compile()]));
    }

    static void SetDefault(Type essential, object implementation) =>
        essential.GetMethod(essential.GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static) != null ? "SetDefault" : "SetCurrent",
            BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [implementation]);

    static bool Permitted(ref Task<PermissionStatus> __result)
    {
        __result = Task.FromResult(Permission);
        return false;
    }

    static bool OpenFile(FileBase __instance, ref Task<Stream> __result)
    {
        __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
        return false;
    }

    sealed class PlatformPart(IMauiContext context, Action<string> command) : IElementHandler
    {
        public object PlatformView => null;

        public IElement VirtualView { get; private set; }

        public IMauiContext MauiContext => context;

        public void SetMauiContext(IMauiContext mauiContext) => throw new NotSupportedException();

        public void SetVirtualView(IElement view) => VirtualView = view;

        public void UpdateValue(string property)
        {
        }

        public void Invoke(string name, object args = null) => command(name);

        public void DisconnectHandler() => VirtualView = null;
    }

    // The phone's sizes (in device-independent units) for XAML's named font sizes such as FontSize="Medium".
    sealed class NamedFontSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Caption => 12,
            NamedSize.Medium => 17,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14,
        };
    }

    sealed class OfflineProxy : IWebProxy
    {
        public bool Offline;

        public ICredentials Credentials { get; set; }

        // Offline, every request goes to a closed loopback port and fails as with no network.
        public Uri GetProxy(Uri destination) => Offline ? new Uri("http://127.0.0.1:9/") : destination;

        public bool IsBypassed(Uri host) => !Offline;
    }
}

public sealed class Question(string text, bool wantsFile)
{
    public string Text { get; } = text;

    /// <summary>True when the answer is a file ("file PATH"), else yes/no.</summary>
    public bool WantsFile { get; } = wantsFile;

    internal TaskCompletionSource<string> Answer { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
}
