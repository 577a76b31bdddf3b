// Stands in for the ShowPopup of CommunityToolkit.Maui.Extensions (package CommunityToolkit.Maui, not served
// here), where later toolkit versions keep it. Files that import both namespaces pick this generic form for
// a derived popup and the one in CommunityToolkit.Maui.Views for a Popup, so no call is ambiguous.
using CommunityToolkit.Maui.Views;

namespace CommunityToolkit.Maui.Extensions;

public static class PopupExtensions
{
    public static void ShowPopup<TPopup>(this Page page, TPopup popup) where TPopup : Popup
        => CommunityToolkit.Maui.Views.PopupExtensions.ShowPopup(page, popup);
}
