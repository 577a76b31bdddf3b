// Stands in for Android.Widget.Toast and ToastLength of the Android bindings (Mono.Android, only in the
// Android workload): a shown toast is written to Output (the host's screen).
namespace Android.Widget;

public enum ToastLength
{
    Short,
    Long
}

public class Toast
{
    public static Action<string> Output = Console.WriteLine;

    readonly string text;

    Toast(string text) => this.text = text;

    public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new Toast(text);

    public void Show() => Output($"[toast] {text}");
}
