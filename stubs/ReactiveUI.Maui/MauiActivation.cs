// Stands in for the activation part of the ReactiveUI.Maui package (not served here): tells ReactiveUI's
// WhenActivated when a ReactiveContentPage or ReactiveContentView is active.
using Splat;

namespace ReactiveUI.Maui;

interface IMauiActivatable
{
    IObservable<bool> Activation { get; }

    void SetActive(bool active);
}

static class MauiActivation
{
    static bool registered;

    // Called by every page and view before its WhenActivated, so ReactiveUI finds the fetcher below.
    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        _ = RxApp.MainThreadScheduler; // lets ReactiveUI set up its own registrations first
        Locator.CurrentMutable.RegisterConstant(new Fetcher(), typeof(IActivationForViewFetcher));
    }

    // The page and every reactive view inside it become active or inactive together.
    public static void SetTree(Element page, bool active)
    {
        foreach (var element in page.GetVisualTreeDescendants())
            (element as IMauiActivatable)?.SetActive(active);
    }

    sealed class Fetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) => typeof(IMauiActivatable).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view) => ((IMauiActivatable)view).Activation;
    }
}
