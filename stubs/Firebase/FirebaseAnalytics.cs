// Stands in for Firebase.Analytics.FirebaseAnalytics of the Firebase analytics binding (Android only, not
// served here): a logged event is written to Output.
using Android.OS;

namespace Firebase.Analytics;

public class FirebaseAnalytics
{
    public static Action<string> Output = Console.WriteLine;

    static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

    public static FirebaseAnalytics GetInstance(Android.Content.Context context) => instance;

    public void LogEvent(string name, Bundle parameters) => Output($"[analytics] {name}: {parameters}");
}
