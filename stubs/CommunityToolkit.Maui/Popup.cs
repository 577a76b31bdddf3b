// Stands in for CommunityToolkit.Maui's Popup (package CommunityToolkit.Maui, not served here): a view shown
// over a page. Shown popups are kept in OpenPopups (last = top) until they are closed; whoever draws the
// screen (the host stand-in) shows the top one and hears of changes through OpenPopupsChanged.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty = BindableProperty.Create(
        nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    static readonly List<Popup> openPopups = new List<Popup>();

    public static IReadOnlyList<Popup> OpenPopups => openPopups;

    public static event EventHandler OpenPopupsChanged;

    public bool CanBeDismissedByTappingOutsideOfPopup
    {
        get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
        set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
    }

    internal void Open()
    {
        openPopups.Add(this);
        OpenPopupsChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Close()
    {
        if (openPopups.Remove(this))
            OpenPopupsChanged?.Invoke(this, EventArgs.Empty);
    }

    public Task CloseAsync()
    {
        Close();
        return Task.CompletedTask;
    }
}

public static class PopupExtensions
{
    public static void ShowPopup(this Page page, Popup popup) => popup.Open();
}
