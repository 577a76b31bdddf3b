/*
 * Builds a detail page whose view model is created from a program code and user name, then wires
 * the view model's commands, tab flags and notification count to named XAML controls. Bindings
 * exist only while the page is active.
 */
using Microsoft.Maui.Controls.PlatformConfiguration;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive;
using System.Reactive.Disposables;
using DormeDex.ViewModels;

namespace DormeDex.Views;

/// <summary>
/// This code block defines a MAUI code-behind class `EarnBurnDetailPage` that is bound to an `EarnBurnDetailPageViewModel` using ReactiveUI and handles UI interactions such as button clicks and visibility bindings.
/// </summary>
public partial class EarnBurnDetailPage : ReactiveContentPage<EarnBurnDetailPageViewModel>
{
    public EarnBurnDetailPage(string programCode, string UserName)
    {
        InitializeComponent();
        // The view model is assigned before WhenActivated runs, so the bindings below have a
        // source.
        ViewModel = new EarnBurnDetailPageViewModel(programCode, UserName);

        // Bindings are created on each activation and released through the disposable when the
        // page deactivates.
        this.WhenActivated(disposable =>
        {
            // The active and inactive variants of each tab button get the same command, so tapping
            // works in either visual state.
            this.OneWayBind(ViewModel, x => x.ThePromotionTabClicked, x => x.PromotionTabClickedActive.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.ThePromotionTabClicked, x => x.PromotionTabClicked.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.TheUpdateTabClicked, x => x.UpdateTabClickedActive.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.TheUpdateTabClicked, x => x.UpdateTabClicked.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command)
              .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
   .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command)
.DisposeWith(disposable);

            // ShowScanTab drives the promotion title, while ShowEnterCodeTab drives the update
            // title.
            this.OneWayBind(ViewModel, x => x.ShowScanTab, x => x.PromotionTitle.IsVisible)
.DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.ShowEnterCodeTab, x => x.UpdateTitle.IsVisible)
.DisposeWith(disposable);


            // These two-way Bind calls also push IsVisible changes on the controls back into the
            // view model flags.
            this.Bind(ViewModel, x => x.ShowEnterCodeTab, x => x.EnterCodeTabBoxView.IsVisible)
.DisposeWith(disposable);

            this.Bind(ViewModel, x => x.ShowScanTab, x => x.ScanTabBoxView.IsVisible)
.DisposeWith(disposable);

            this.Bind(ViewModel, x => x.ShowScanTab, x => x.ScanTabTextActive.IsVisible)
.DisposeWith(disposable);

            // The scan tab's inactive look follows ShowEnterCodeTab, so it appears when the other
            // tab is selected.
            this.Bind(ViewModel, x => x.ShowEnterCodeTab, x => x.ScanTabInactive.IsVisible)
.DisposeWith(disposable);

            this.Bind(ViewModel, x => x.ShowEnterCodeTab, x => x.EnterCodeTabTextActive.IsVisible)
.DisposeWith(disposable);

            this.Bind(ViewModel, x => x.ShowScanTab, x => x.EnterCodeTabTextInactive.IsVisible)
.DisposeWith(disposable);


            // The count's text and visibility are bound separately, so the badge can hide even
            // when a count value exists.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text)
.DisposeWith(disposable);

            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible)
.DisposeWith(disposable);

        });
    }
}
