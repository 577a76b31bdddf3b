using System;
using CommunityToolkit.Maui.Views;
using Firebase.Analytics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using OneSignalSDK.DotNet;
using DormeDex.DependencyServices;
using DormeDex.Services.IServices;
using DormeDex.Services.Services;
using DormeDex.Views;

namespace DormeDex
{
    public partial class App : Application
    {
        public static ILoginService loginService;
        public static IDashboardService dashboardService;
        public static IRedeemService redeemService;
        public static IContactUsService contactUsService;
        public static INotificationService notificationService;
        public static IEarnHistoryService earnHistoryService;
        public static IPromotionsService promotionsService;
        public static IRedemptionService redemptionService;
        public static IClaimService claimService;
        public static IEarnBurnService earnBurnService;
        public static IProfileService profileService;
        public static IVisitFormService visitFormService;
        public static IPointSummaryService pointsummaryService;
        public static double latitude;
        public static double longitude;
        public App()
        {
            InitializeComponent();
            // One bundle carries every parameter, so each event below logs all six keys, not only
            // its own.
            Android.OS.Bundle bundle = new Android.OS.Bundle();
            bundle.PutString("App_Launched", "Launched");
            bundle.PutString("RedeemCommand", "Button_Click");
            bundle.PutString("NotificationCommand", "Button_Click");
            bundle.PutString("HelpSupportCommand", "Button_Click");
            bundle.PutString("EarnPointsCommand", "Button_Click");
            bundle.PutString("LoginCommand", "Button_Click");
            // Analytics and push setup failures are swallowed so the service wiring and main page
            // below still run.
            try
            {
#if ANDROID
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("App_Launcher", bundle);// event name
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("Redeem", bundle);
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("Notification", bundle);
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("HelpSupport", bundle);
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("EarnPoints", bundle);
                FirebaseAnalytics.GetInstance(Platform.CurrentActivity).LogEvent("Login", bundle);
#endif

                OneSignal.Debug.LogLevel = OneSignalSDK.DotNet.Core.Debug.LogLevel.VERBOSE;
                OneSignal.Initialize("YOUR_ONESIGNAL_APP_ID");

                // The permission request is not awaited, so the constructor continues before the
                // user answers.
                OneSignal.Notifications.RequestPermissionAsync(true);
            }
            catch (Exception)
            {

            }
            // Services are static so pages reach them through App; they must be set before any
            // page uses them.
            loginService = new LoginPageService();
            dashboardService = new DashboardService();
            redeemService = new RedeemService();
            contactUsService = new ContactUsService();
            notificationService = new NotificataionService();
            earnHistoryService = new EarnHistoryService();
            promotionsService = new PromotionsService();
            redemptionService = new RedemptionService();
            earnBurnService = new EarnBurnService();
            profileService = new ProfileService();
            claimService = new ClaimService();
            visitFormService = new VisitFormService();
            pointsummaryService = new PointSummaryService();
            // The language preference is reset to en-GB on every launch, overwriting any saved
            // choice.
            Preferences.Set("SelectedLang", "en-GB");
            // MainPage must exist before the popup below, since ShowPopup is called on it.
            MainPage = new AppShell();
            // Connectivity is checked only once at startup; later changes are not watched here.
            if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
            {
                var popup = new InternetStatusPopup();
                Current.MainPage.ShowPopup(popup);
              DependencyService.Get<IToast>().ShowToastMsg("Internet Disconnected in your Device");

            }
            Current.UserAppTheme = AppTheme.Light;
        }
    }
}
