/*
 * Shows a user's earn history for one program code. While the page is active, it binds the view
 * model's help, notification and back commands and the notification badge to controls. Tapping the
 * scanned-coupon or redemption-history item opens the matching page for the same program and user.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class EarnHistoryPage : ReactiveContentPage<EarnHistoryViewModel>
{
    public string ProgramCode { get; set; }
    public string UserName { get; set; }
    String startingDate;
    String endingDate;
    bool buttonState = true;

    public EarnHistoryPage(string programcode, string userName)
    {
        InitializeComponent();
        ProgramCode = programcode;
        UserName = userName;
        // The view model must exist before activation, because the bindings below read from it.
        ViewModel = new EarnHistoryViewModel(programcode, userName);
        // Bindings are disposed when the page deactivates, so each re-activation starts with one
        // fresh set instead of adding duplicates.
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command)
           .DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
              .DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command)
               .DisposeWith(disposable);
            // Bind is two-way, unlike the command bindings, so the label's text and visibility
            // stay in sync with the view model in both directions.
            this.Bind(this.ViewModel, x => x.NotificationCount, x => x.notificationCount.Text)
           .DisposeWith(disposable);
            this.Bind(this.ViewModel, x =>x.NotificationCountVisible, x=>x.notificationCount.IsVisible)
             .DisposeWith(disposable);
        });
    }

    private async void ScannedCouponClicked(object sender, TappedEventArgs e)
    {
        // Uses the program code and user name saved by the constructor, with an empty string as
        // the third argument.
        await Application.Current.MainPage.Navigation.PushAsync(new ClaimsPointPage(ProgramCode, UserName, string.Empty));
    }
    private async void RedeemHistoryClicked(object sender, TappedEventArgs e)
    {
        await Application.Current.MainPage.Navigation.PushAsync(new RedemptionHistoryPage(ProgramCode, UserName));
    }
}
