// Stands in for Java.Lang.Long of the Java bindings (Mono.Android, only in the Android workload); it is
// only named in a using alias.
namespace Java.Lang;

public sealed class Long
{
}
