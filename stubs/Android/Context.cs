// Stands in for Android.Content.Context and Android.App.Application.Context of the Android bindings
// (Mono.Android, only in the Android workload): the one application context of this device stand-in.
namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
    }
}
