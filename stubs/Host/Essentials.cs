// Stands in for the phone's side of MAUI Essentials, whose defaults on plain net10.0 throw
// NotImplementedInReferenceAssemblyException: preferences and secure storage kept in JSON files in the data folder
// (so a saved sign-in survives a restart), a network that can be switched off, the location, the app's version,
// and a dialer, launcher and media picker that tell what they open or ask the user for a file.
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DormeDex.Host;

/// <summary>Named groups of string values, written to a JSON file on each change.</summary>
sealed class FileStore
{
    readonly string path;
    readonly Dictionary<string, Dictionary<string, string>> groups;

    public FileStore(string path)
    {
        this.path = path;
        groups = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
            : new();
    }

    public bool TryGet(string group, string key, out string value)
    {
        lock (groups)
        {
            value = null;
            return groups.TryGetValue(group ?? "", out var values) && values.TryGetValue(key, out value);
        }
    }

    public void Set(string group, string key, string value) => Change(group, values => values[key] = value);

    public bool Remove(string group, string key) => Change(group, values => values.Remove(key));

    public void Clear(string group) => Change(group, values =>
    {
        values.Clear();
        return true;
    });

    T Change<T>(string group, Func<Dictionary<string, string>, T> change)
    {
        lock (groups)
        {
            if (!groups.TryGetValue(group ?? "", out var values))
                groups[group ?? ""] = values = new();
            var result = change(values);
            File.WriteAllText(path, JsonSerializer.Serialize(groups));
            return result;
        }
    }
}

sealed class FilePreferences(FileStore store) : IPreferences
{
    public bool ContainsKey(string key, string sharedName = null) => store.TryGet(sharedName, key, out _);

    public void Remove(string key, string sharedName = null) => store.Remove(sharedName, key);

    public void Clear(string sharedName = null) => store.Clear(sharedName);

    public void Set<T>(string key, T value, string sharedName = null)
    {
        if (value == null)
            store.Remove(sharedName, key);
        else
            store.Set(sharedName, key, TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value));
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null) =>
        store.TryGet(sharedName, key, out var value)
            ? (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value)
            : defaultValue;
}

sealed class FileSecureStorage(FileStore store) : ISecureStorage
{
    /// <summary>
    /// Values sit in the store's unnamed group, the same one Preferences uses without a sharedName.
    /// Keys are therefore shared between the two, and RemoveAll also clears those preferences. MAUI
    /// keeps secure storage apart and encrypted.
    /// </summary>
    public Task<string> GetAsync(string key) => Task.FromResult(store.TryGet(null, key, out var value) ? value : null);

    public Task SetAsync(string key, string value)
    {
        store.Set(null, key, value);
        return Task.CompletedTask;
    }

    public bool Remove(string key) => store.Remove(null, key);

    public void RemoveAll() => store.Clear(null);
}

sealed class SwitchableConnectivity : IConnectivity
{
    public NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

    public IEnumerable<ConnectionProfile> ConnectionProfiles =>
        NetworkAccess == NetworkAccess.Internet ? [ConnectionProfile.WiFi] : [];

    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    public void Set(bool online)
    {
        NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;
        ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}

/// <summary>The phone's position: Platform.Location (null while the phone has no fix).</summary>
sealed class PlatformGeolocation : IGeolocation
{
    public bool IsListeningForeground => false;

    public bool IsEnabled => Platform.Location != null;

    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }

    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }

    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Platform.Location);

    /// <summary>
    /// Returns the current Platform.Location at once and ignores the request's accuracy, its
    /// timeout and the token, where MAUI waits for a fix.
    /// </summary>
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Platform.Location);

    /// <summary>
    /// Foreground listening, which MAUI offers, throws here, and LocationChanged subscriptions are
    /// dropped.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => throw new NotSupportedException();

    public void StopListeningForeground() => throw new NotSupportedException();
}

sealed class PrintingDialer : IPhoneDialer
{
    public bool IsSupported => true;

    public void Open(string number) => Platform.Output("[dialer] " + number);
}

sealed class PrintingLauncher : ILauncher
{
    /// <summary>
    /// Every URI counts as openable and every open succeeds, unlike MAUI, which answers by whether
    /// an installed app can handle it.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(Uri uri)
    {
        Platform.Output("[launcher] " + uri);
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        Platform.Output("[launcher] " + request.File.FullPath);
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
}

/// <summary>The installed app's name and version, read from the app's assembly.</summary>
sealed class AssemblyAppInfo(System.Reflection.Assembly app) : IAppInfo
{
    public string PackageName => app.GetName().Name;

    public string Name => app.GetName().Name;

    public string VersionString => app.GetName().Version.ToString();

    public Version Version => app.GetName().Version;

    public string BuildString => app.GetName().Version.Revision.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Fixed to Light, whereas MAUI reports the system theme.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;

    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

    public void ShowSettingsUI() => Platform.Output("[settings] " + Name);
}

/// <summary>Photos come from a file the user names ("file PATH"; "no" cancels).</summary>
sealed class FileMediaPicker : IMediaPicker
{
    public bool IsCaptureSupported => true;

    public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask("[photos] pick a photo");

    public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask("[camera] take a photo");

    public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => throw new NotSupportedException();

    /// <summary>
    /// Video picking and capture throw here, though MAUI offers both.
    /// </summary>
    public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();

    public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => throw new NotSupportedException();

    public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();

    static async Task<FileResult> Ask(string what)
    {
        var path = await Platform.Ask($"{what}: file PATH, or no", true);
        return path == null ? null : new FileResult(Path.GetFullPath(path));
    }
}
