/*
 * Wires the home screen's controls to a HomeViewModel built from a program code. The constructor
 * loads the XAML layout, calls Marquee, creates the view model and registers one WhenActivated
 * block. That block links view-model properties and commands to named controls: point totals, tier
 * progress, profile picture, language picker, notification badge and buttons. Every binding is
 * added to the activation's disposable, so it is removed when the page deactivates and made again
 * on the next activation.
 */
using BarcodeScanning;
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json;
using OneSignalSDK.DotNet;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Net.Mail;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class HomePage: ReactiveContentPage<HomeViewModel>
{
    /// <summary>
    /// The program code is passed unchanged to the HomeViewModel constructor; the page itself does
    /// nothing else with it.
    /// </summary>
    public HomePage( string programcode)
    {
        // This creates the named controls (earnedPoints, tierBadge, langculture and so on) that
        // the bindings below refer to, so it has to run before anything touches them.
        InitializeComponent();
        // Marquee runs before ViewModel is assigned, so ViewModel is still unset while it runs.
        Marquee();
        // The view model is set before the activation block is registered, so the bindings find it
        // in place when the page first activates.
        ViewModel = new HomeViewModel(programcode);
        // This callback runs on each activation. Disposing the given disposable on deactivation
        // removes every binding added with DisposeWith, which stops repeated activations from
        // piling up duplicate subscriptions.
        this.WhenActivated(disposable =>
        {
            // Bind is two-way, so a change on the control side is written back to the property as
            // well as shown from it.
            this.Bind(ViewModel, x => x.EarnedPoints, x => x.earnedPoints.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RedeemedPoints, x => x.redeemedPoints.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BalancePoints, x => x.balancePoints.Text).DisposeWith(disposable);
            // BalancePoints feeds two labels, balancePoints and availablePoints, so both always
            // show the same value.
            this.Bind(ViewModel, x => x.BalancePoints, x => x.availablePoints.Text).DisposeWith(disposable);
            // Each new HomeBanner value is converted with an explicit cast to ImageSource before
            // it reaches the image control.
            this.OneWayBind(ViewModel, x => x.HomeBanner, x => x.homeBanner.Source, x => (ImageSource)x).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.TierType, x => x.tierType.Text).DisposeWith(disposable);
            // One property, Program3Visible, shows or hides both the tier text and the tier badge
            // together.
            this.Bind(ViewModel, x => x.Program3Visible, x => x.tierType.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Program3Visible, x => x.tierBadge.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.WelComeText, x => x.welcomeText.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.LanguageDDVisible, x => x.languageDD.IsVisible).DisposeWith(disposable);
            // The same four bindings repeat for Member, Bronze, Silver, Gold and Platinum: one
            // brush for both fill and stroke, an active image, and the points needed for the next
            // tier.
            this.Bind(ViewModel, x => x.MemberSolidBrush, x => x.member.Fill).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.MemberSolidBrush, x => x.member.Stroke).DisposeWith(disposable);
            // Image sources use OneWayBind because values only flow from the view model into the
            // image.
            this.OneWayBind(ViewModel, x => x.MemberActiveImage, x => x.memberimg.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.MemberNextTierPoint, x => x.memberNxtTierPoint.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BronzeSolidBrush, x => x.bronze.Fill).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BronzeSolidBrush, x => x.bronze.Stroke).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BronzeActiveImage, x => x.bronzeimg.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BronzeNextTierPoint, x => x.bronzeNxtTierPoint.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SilverSolidBrush, x => x.silver.Fill).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SilverSolidBrush, x => x.silver.Stroke).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.SilverActiveImage, x => x.silverimg.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SilverNextTierPoint, x => x.silverNxtTierPoint.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GoldSolidBrush, x => x.gold.Fill).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GoldSolidBrush, x => x.gold.Stroke).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.GoldActiveImage, x => x.goldimg.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GoldNextTierPoint, x => x.goldNxtTierPoint.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PlatinumSolidBrush, x => x.platinum.Fill).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PlatinumSolidBrush, x => x.platinum.Stroke).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.PlatinumActiveImage, x => x.platinumimg.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PlatinumNextTierPoint, x => x.platinumNxtTierPoint.Text).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.ProfilePicture, x => x.profilePic.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BasePoints, x => x.basepoint.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BonusPoints, x => x.bonuspoint.Text).DisposeWith(disposable);
            // One FinancialYear value labels both the base and the bonus point blocks.
            this.Bind(ViewModel, x => x.FinancialYear, x => x.bonuspointfY.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.FinancialYear, x => x.basepointfY.Text).DisposeWith(disposable);
            // Each tier has its own flag for showing its points-required element, separate from
            // the tier's next-tier point text.
            this.Bind(ViewModel, x => x.MemberPointRequiredVisible, x => x.memberpointRequired.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BronzePointRequiredVisible, x => x.bronzepointRequired.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SilverPointRequiredVisible, x => x.silverpointRequired.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GoldPointRequiredVisible, x => x.goldpointRequired.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PlatinumPointRequiredVisible, x => x.platinumpointRequired.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BadgeSource, x => x.badgeSource.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ExpiringText, x => x.expiringText.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ExpiringPoint, x => x.expiringPoint.Text).DisposeWith(disposable);
            // Commands are bound one way. Each button takes its Command from the view model, so
            // any CanExecute logic there enables or disables the button.
            this.OneWayBind(ViewModel, x => x.RedeemCommand, x => x.redeemBtn.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.EarnPointsCommand, x => x.earnPointStatementBtn.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.UpdateProfileCommand, x => x.updateProfile.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.UpdatePasswordCommand, x => x.updatepassword.Command).DisposeWith(disposable);
            // The picker's list comes one way from Language, while SelectedItem is two-way, so a
            // user's choice is written back to SelectedLanguageItem.
            this.OneWayBind(ViewModel, x => x.Language, x => x.langculture.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedLanguageItem, x => x.langculture.SelectedItem).DisposeWith(disposable);
            // IsNewUI alone decides whether tmlDashboard is shown.
            this.Bind(ViewModel, x => x.IsNewUI, x => x.tmlDashboard.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.PointSummary, x => x.pointSummary.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PointSummaryVisible, x => x.pointSummary.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.LineProgressVisible, x => x.lineProgress.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BaseBonusPointsVisibile, x => x.baseBonusPoints.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PanCardIsVisible, x => x.PanCardVisible.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.MemberText, x => x.membertext.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BronzeText, x => x.bronzetext.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SilverText, x => x.silvertext.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GoldText, x => x.goldtext.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PlatinumText, x => x.platinumtext.Text).DisposeWith(disposable);

            // The count text and its visibility come from separate properties, so the badge can be
            // hidden while still holding a count.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            // PointSummaryCommand drives both the statement filter and SummaryBtn, so both
            // controls run the same action.
            this.OneWayBind(ViewModel, x => x.PointSummaryCommand, x => x.pointstatementFilter.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.PointSummaryCommand, x => x.SummaryBtn.Command).DisposeWith(disposable);
        });
    }
}
