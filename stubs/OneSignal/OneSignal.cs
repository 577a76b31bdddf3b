// Stands in for OneSignal of the OneSignalSDK.DotNet package (not served here): Initialize gives this device
// a push subscription with an id of its own, which the app sends to the backend when the user signs in.
using OneSignalSDK.DotNet.Core.Debug;
using OneSignalSDK.DotNet.Core.User.Subscriptions;

namespace OneSignalSDK.DotNet
{
    public static class OneSignal
    {
        public static DebugManager Debug { get; } = new DebugManager();

        public static NotificationsManager Notifications { get; } = new NotificationsManager();

        public static UserManager User { get; } = new UserManager();

        public static void Initialize(string appId)
            => User.PushSubscription = new PushSubscription { Id = Guid.NewGuid().ToString() };
    }

    public class DebugManager
    {
        public LogLevel LogLevel { get; set; }
    }

    public class NotificationsManager
    {
        public bool Permission { get; private set; }

        // This device has no one to decline, so the permission is granted.
        public Task<bool> RequestPermissionAsync(bool fallbackToSettings)
        {
            Permission = true;
            return Task.FromResult(Permission);
        }
    }

    public class UserManager
    {
        public PushSubscription PushSubscription { get; internal set; }
    }
}

namespace OneSignalSDK.DotNet.Core.Debug
{
    public enum LogLevel
    {
        NONE,
        VERBOSE
    }
}

namespace OneSignalSDK.DotNet.Core.User.Subscriptions
{
    public class PushSubscription
    {
        public string Id { get; internal set; }
    }
}
