/*
 * Hosts the coupon point-claim screen: the constructor builds its view model from the program
 * code, user name and OTP, and activation then connects controls to view-model commands and
 * properties. Popup callbacks route a confirmed submission and each non-empty scanned code into
 * the view model. Tapping a coupon row's remove control passes that row's ClassId to the view
 * model for removal.
 */
using System.Reactive.Disposables;
using ReactiveUI;

namespace DormeDex.Views;

public partial class ClaimsPointPage : ReactiveUI.Maui.ReactiveContentPage<DormeDex.ViewModels.ClaimsPointViewModel>
{
    public ClaimsPointPage(string programCode, string userName, string otp)
    {
        try
        {
            InitializeComponent();
            ViewModel = new DormeDex.ViewModels.ClaimsPointViewModel(programCode, userName, otp);

            // Runs on every activation, so the popup handlers are reassigned each time and the
            // bindings collected in the disposable are released on deactivation.
            this.WhenActivated(disposable =>
            {
                // These handlers are static events, so the page on the screen (the last one
                // activated) takes them over.
                CouponConfirmationPopup.confirmationEventHandler = (s, confirm) =>
                {
                    Confirmation(s, confirm);
                    confirm = false;
                };
                ScannerPopup.scanEventHandler = (s, coupon) =>
                {
                    // Dispatching to the main thread keeps the view-model update that feeds the
                    // bound coupon list on the UI thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ScannedCode(s, coupon);
                    });
                };
                this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.AddCouponCodeCommand, x => x.couponCodeAdd.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.SubmitCouponCodeCommand, x => x.couponSubmit.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.ScanCouponCodeCommand, x => x.clickscanqr.Command).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.EmptyCouponVisible, x => x.emptyCoupon.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CouponListVisible, x => x.couponcodes.IsVisible).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.CouponCodeList, x => x.couponcodes.ItemsSource).DisposeWith(disposable);
                // Two-way binding means text typed into the entry is written back to the view
                // model's Coupon, and the other way round.
                this.Bind(ViewModel, x => x.Coupon, x => x.couponCode.Text).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.NotificationCount,
                    x => x.notificationCount.Text).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.NotificationCountVisible,
                    x => x.notificationCount.IsVisible).DisposeWith(disposable);
               
            });
        }
        catch(Exception)
        {
        }
    }
    private void Confirmation(object s,bool confirm)
    {
        // Only a confirmed popup triggers submission; a cancel leaves the coupon list as it is.
        if(confirm)
        {
            ViewModel.SubmitCouponCode();
        }
    }
    private void ScannedCode(object s, string coupon)
    {
        // Null or empty scan results are dropped, so no blank entry is added.
        if (!String.IsNullOrEmpty(coupon))
        {
            ViewModel.AddCouponCode(coupon);
        }
    }
    private void removeCouponcode_Tapped(object? sender, TappedEventArgs e)
    {
        // The row's ClassId carries its coupon code; a sender that is not a StackLayout yields
        // null, which is passed on unchanged.
        var code = (sender as StackLayout)?.ClassId;
        ViewModel.RemoveCouponCode(code);
    }
}
