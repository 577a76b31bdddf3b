// Stands in for Android.OS.Bundle of the Android bindings (Mono.Android, only in the Android workload):
// string values kept by key.
namespace Android.OS;

public class Bundle
{
    readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public void PutString(string key, string value) => values[key] = value;

    public override string ToString() => string.Join(", ", values.Select(v => $"{v.Key}={v.Value}"));
}
