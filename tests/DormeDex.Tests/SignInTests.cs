/*
 * xUnit tests that drive the app through a simulated phone and check what the user ends up seeing.
 * They cover signing in, forgotten and changed passwords, logging out, switching language and
 * running offline. Each test taps, types and picks on controls by name, then checks the current
 * page name, the navigation stack, the alerts in Shown and the messages in Sent. Host.Platform
 * location and permission outlive a single test, so the test that changes them puts them back in a
 * finally block. Preferences are read and written only inside Ui.Invoke, so they are touched on
 * the UI thread.
 */
using System.Text.RegularExpressions;
using DormeDex.Constants;
using DormeDex.Resources.String;
using DormeDex.Views;
using Xunit;

namespace DormeDex.Tests;

public class SignInTests : AppTest
{
    [Theory]
    [InlineData("9000000001", "Champ@123", "HomePage")]
    [InlineData("9000000002", "Guru@1234", "HomePage")]
    [InlineData("9000000003", "Rebor@123", "HomePage")]
    [InlineData("7000000001", "Sales@123", "LandingPage")]
    public void EachRoleSignsInToItsPage(string user, string password, string page)
    {
        SignIn(user, password);
        Assert.Equal(page, PageName);
        // Exactly one page of the expected type must be on the stack, so the sign-in cannot leave
        // a duplicate copy behind; the ?. lets null entries fail the match instead of throwing.
        Assert.Single(Stack, p => p?.GetType().Name == page);
    }

    [Fact]
    public void EmptyFieldsAndAWrongPasswordAreRefused()
    {
        SignIn("9000000001", "");
        Assert.Contains(AppResources.LoginPageAlertAllFieldsRequired, Shown());
        // The log length is taken before the second attempt and passed to Shown, so the check
        // looks at that attempt and not at the earlier empty-field alert.
        var mark = Phone.Log.Count;
        SignIn("9000000001", "wrong");
        Assert.Equal("LoginPage", PageName);
        Assert.Contains("password", Shown(mark), StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void SignInRegistersThePushDeviceAndReadsTheLocation()
    {
        // A fixed location is set before signing in so that App.latitude and App.longitude can be
        // compared with it.
        DormeDex.Host.Platform.Location = new Location(18.52, 73.85);
        try
        {
            SignIn("9000000001", "Champ@123");
            // The push line holds both the user name and the current OneSignal subscription id, so
            // it ties the device to the account.
            Assert.Contains($"[push] 9000000001 gets pushes on device {OneSignalSDK.DotNet.OneSignal.User.PushSubscription.Id}", Sent);
            Assert.Equal((18.52, 73.85), (App.latitude, App.longitude));
            // After permission is denied, the restart runs the saved sign-in again, and this time
            // it must show the permission alert.
            DormeDex.Host.Platform.Permission = PermissionStatus.Denied;
            Restart();
            Assert.Contains(AppResources.LoginPageAlertApplicationdoes, Shown());
        }
        finally
        {
            DormeDex.Host.Platform.Location = null;
            DormeDex.Host.Platform.Permission = PermissionStatus.Granted;
        }
    }

    [Fact]
    public void TheNextStartSignsInByItself()
    {
        // No credentials are typed after Restart, so reaching HomePage and the welcome text shows
        // that the first sign-in was kept.
        SignIn("9000000002", "Guru@1234");
        Restart();
        Assert.Equal("HomePage", PageName);
        Assert.Equal("Welcome Suresh", Text("welcomeText"));
    }

    [Fact]
    public void APasswordSavedInPlainPreferencesIsMovedAndSignsIn()
    {
        // The old-style plain password key is written on the UI thread, and the restart has to
        // sign in with it and then delete the key.
        DormeDex.Host.Platform.Ui.Invoke(() =>
        {
            Preferences.Default.Set("loginUserName", "9000000003");
            Preferences.Default.Set("loginUserPassword", "Rebor@123");
        });
        Restart();
        Assert.Equal("HomePage", PageName);
        Assert.False(DormeDex.Host.Platform.Ui.Invoke(() => Preferences.Default.ContainsKey("loginUserPassword")));
    }

    [Fact]
    public void ForgotPasswordSendsAnOtp()
    {
        Phone.Tap("forgotpwdBtn");
        Assert.Single(Stack, p => p is ForgotPasswordPage);
        Phone.Type("userNameEntry", "9000000002");
        Phone.Tap("ReqOTPBtn");
        Assert.Equal("ChangePasswordPage", PageName);
        // The last sent message has to address the typed user and carry a numeric OTP.
        Assert.Matches(@"to 9000000002: \d+ is your OTP", Sent.Last());
    }

    [Fact]
    public void TheOtpSetsANewPasswordToSignInWith()
    {
        Phone.Tap("forgotpwdBtn");
        Phone.Type("userNameEntry", "9000000002");
        Phone.Tap("ReqOTPBtn");
        // Group 1 of the regex captures only the digits of the OTP from the last sent message.
        Phone.Type("OTPEntry", Regex.Match(Sent.Last(), @"(\d+) is your OTP").Groups[1].Value);
        Phone.Type("NewPasswordEntry", "guru9999");
        Phone.Type("ConfrimPasswordEntry", "guru9999");
        Phone.Tap("Submit"); // the same weak password twice is not sent
        // The weak password is held back, so the page does not change.
        Assert.Equal("ChangePasswordPage", PageName);
        Phone.Type("NewPasswordEntry", "Guru@9999");
        Phone.Type("ConfrimPasswordEntry", "Guru@9999");
        Phone.Tap("Submit");
        SignIn("9000000002", "Guru@9999");
        Assert.Equal("HomePage", PageName);
    }

    [Fact]
    public void EmptyFieldsAMismatchAnUnknownUserAndAWrongOtpAreRefused()
    {
        // Each refusal is set up before the next: an empty user for both buttons, an unknown user
        // that keeps ForgotPasswordPage, then empty fields, a mismatch and a wrong OTP on
        // ChangePasswordPage.
        Phone.Tap("forgotpwdBtn");
        Phone.Tap("ReqOTPBtn");
        Assert.Contains(AppResources.ForgotPasswordAlertUsernamemandatory, Shown());
        Phone.Tap("AlreadyOtpBtn");
        Assert.Contains(AppResources.ForgotPasswordPageAlertUsernameis, Shown());
        Phone.Type("userNameEntry", "9999999999");
        Phone.Tap("ReqOTPBtn");
        Assert.Contains("No user", Shown());
        Assert.Equal("ForgotPasswordPage", PageName);
        Phone.Type("userNameEntry", "9000000001");
        // AlreadyOtpBtn opens ChangePasswordPage for a known user without sending an OTP, so the
        // made-up 123456 below has to be refused.
        Phone.Tap("AlreadyOtpBtn");
        Phone.Tap("Submit");
        Assert.Contains(AppResources.ChangePasswordAlertEnterFields, Shown());
        Phone.Type("OTPEntry", "123456");
        Phone.Type("NewPasswordEntry", "Champ@999");
        Phone.Type("ConfrimPasswordEntry", "Champ@998");
        Phone.Tap("Submit");
        // A mismatch is flagged by showing the error label, before any OTP check is reached.
        Assert.True(Visible("ConfrimPasswordWrongEntry"));
        Phone.Type("ConfrimPasswordEntry", "Champ@999");
        Phone.Tap("Submit");
        Assert.Contains("The OTP is not valid", Shown());
        Assert.Equal("ChangePasswordPage", PageName);
    }

    [Fact]
    public void ChangePasswordWhileSignedIn()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("updatepassword");
        Phone.Type("currentPassword", "Champ@123");
        Phone.Type("NewPasswordEntry", "Champ@789");
        Phone.Type("ConfrimPasswordEntry", "Champ@789");
        Phone.Tap("updatePwdBtn");
        Phone.Tap("Backbtn");
        Phone.Pick("langculture", "4"); // the re-login after a language change uses the saved password
        // Profile.success after the language pick shows that the automatic re-login worked.
        Assert.True(AppConstants.Profile.success);
        Restart();
        Assert.Equal("HomePage", PageName);
        Phone.Tap("moreBlk");
        // The menu entry that logs out is used here, so the new password has to be typed in by
        // hand to sign in again.
        Phone.Tap("menulist#3");
        SignIn("9000000001", "Champ@789");
        Assert.Equal("HomePage", PageName);
    }

    [Fact]
    public void EmptyFieldsAMismatchAndAWrongCurrentPasswordAreRefused()
    {
        SignIn("7000000001", "Sales@123");
        // The sales rep opens the side menu and goes to settings to reach the same update-password
        // form.
        Phone.Tap("open");
        Phone.Tap("menulist#7");
        Phone.Tap("settingsMenu#0");
        Phone.Tap("updatePwdBtn");
        Assert.Contains(AppResources.UpdatePasswordAlertEnterAllFields, Shown());
        Phone.Type("currentPassword", "Sales@000");
        Phone.Type("NewPasswordEntry", "Sales@456");
        Phone.Type("ConfrimPasswordEntry", "Sales@457");
        Phone.Tap("updatePwdBtn");
        // The mismatch is caught first; the wrong current password is only refused once both new
        // entries agree.
        Assert.True(Visible("ConfrimPasswordWrongEntry"));
        Phone.Type("ConfrimPasswordEntry", "Sales@456");
        Phone.Tap("updatePwdBtn");
        Assert.Contains("The current password is not correct", Shown());
    }

    [Fact]
    public void LogoutWithACartAsksFirstAndForgetsTheSavedSignIn()
    {
        SignIn("9000000001", "Champ@123");
        // One reward is put in the cart, so logging out asks for confirmation first.
        Phone.Tap("RewardBlk");
        Phone.Tap("rewardcategory#1");
        Phone.Tap("cartBtn");
        Phone.Tap("Backbtn");
        Phone.Tap("Backbtn");
        Phone.Tap("moreBlk");
        Phone.Tap("menulist#3");
        // Saying no leaves the user on the category page with the cart count still at 1.
        Phone.Answer(false);
        Assert.Equal(("RewardsCategoryPage", "1"), (PageName, Text("cartCount")));
        Phone.Tap("moreBlk");
        Phone.Tap("menulist#3");
        Phone.Answer(true);
        Assert.Equal("LoginPage", PageName);
        Restart();
        // An empty username field after the restart means the saved sign-in is gone.
        Assert.Equal(("LoginPage", ""), (PageName, Text("txtUsername")));
        SignIn("9000000001", "Champ@123");
        // Going back from the home page and confirming also logs out and clears the saved sign-in.
        Phone.Back();
        Phone.Answer(true);
        Restart();
        Assert.Equal(("LoginPage", ""), (PageName, Text("txtUsername")));
    }

    [Fact]
    public void TheSalesRepLogsOutFromLanding()
    {
        SignIn("7000000001", "Sales@123");
        Phone.Tap("open");
        // menulist#9 is the logout entry of the landing menu, and it shows a toast.
        Phone.Tap("menulist#9");
        Assert.Equal("LoginPage", PageName);
        Assert.Contains(AppResources.LandingMenuViewToastYouareLoggedout, Shown());
        Restart();
        Assert.Equal("LoginPage", PageName);
        SignIn("7000000001", "Sales@123");
        Phone.Back();
        Phone.Answer(true);
        Assert.Equal(("LoginPage", ""), (PageName, Text("txtUsername")));
    }

    [Theory]
    [InlineData("9000000001", "Champ@123", "HomePage", 1, "hi-IN")]
    [InlineData("7000000001", "Sales@123", "LandingPage", 4, "ta-IN")]
    public void ChangingTheLanguageSendsItAndSignsInAgain(string user, string password, string page, int language, string culture)
    {
        SignIn(user, password);
        var token = AppConstants.Profile.values.paxtoken;
        // The picker lists seven cultures in this order, so a picked index matches its position: 1
        // gives hi-IN and 4 gives ta-IN.
        Assert.Equal(["en-GB", "hi-IN", "bn-IN", "ml-IN", "ta-IN", "te-IN", "kn-IN"],
            DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<Picker>("langculture").ItemsSource.Cast<DormeDex.Models.Languages>().Select(l => l.culture)));
        Phone.Pick("langculture", language.ToString());
        Assert.Equal(page, PageName);
        // A new paxtoken shows that changing the language signed the user in again.
        Assert.NotEqual(token, AppConstants.Profile.values.paxtoken);
        Assert.Equal(culture, DormeDex.Host.Platform.Ui.Invoke(() => Preferences.Default.Get("SelectedLang", "")));
        // The re-login must not leave a plain password in preferences.
        Assert.False(DormeDex.Host.Platform.Ui.Invoke(() => Preferences.Default.ContainsKey("loginUserPassword")));
    }

    [Fact]
    public void StartingOfflineShowsThePopupUntilTheNetworkIsBack()
    {
        Restart(online: false);
        Assert.IsType<InternetStatusPopup>(Phone.Current);
        Phone.Tap("InternetStatus");
        // Tapping while still offline keeps the single popup open instead of stacking another one.
        Assert.IsType<InternetStatusPopup>(Assert.Single(CommunityToolkit.Maui.Views.Popup.OpenPopups));
        Phone.Online();
        Phone.Tap("InternetStatus");
        // Once the network is back, the tap closes the popup and shows LoginPage.
        Assert.Equal("LoginPage", Phone.Current.GetType().Name);
    }

    [Fact]
    public void OfflineAnEmptyFieldShowsThePopupAndASignInFails()
    {
        Phone.Offline();
        SignIn("9000000001", "Champ@123");
        Assert.Contains(AppResources.LoginPageAlertLoginfailed, Shown());
        // Offline, the empty fields bring up the internet popup and not the field alert.
        SignIn("", "");
        Assert.IsType<InternetStatusPopup>(Phone.Current);
    }

    /// <summary>
    /// The stack is copied with ToList inside Ui.Invoke, so it is read on the UI thread and can
    /// then be checked from any thread.
    /// </summary>
    IReadOnlyList<Page> Stack => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Page.Navigation.NavigationStack.ToList());
}
