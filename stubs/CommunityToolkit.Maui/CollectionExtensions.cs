// Stands in for ToObservableCollection() of CommunityToolkit.Maui.Core.Extensions (package
// CommunityToolkit.Maui, not served here).
using System.Collections.ObjectModel;

namespace CommunityToolkit.Maui.Core.Extensions;

public static class CollectionExtensions
{
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items);
}
