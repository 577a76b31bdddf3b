/*
 * Runs the home page: a label scrolls as a marquee while the page is visible, the back button asks
 * before logging out, and a language picker switches the app culture. A language change sets the
 * stored preference and UI culture, sends the new culture to the login service, then logs in again
 * with the saved credentials to reload the profile. After that it pushes a fresh page chosen by
 * the user's role. The shared AppConstants profile and login name feed both the reports navigation
 * and the language request.
 */
using System.Text.Json;

namespace DormeDex.Views;

public partial class HomePage : ReactiveUI.Maui.ReactiveContentPage<ViewModels.HomeViewModel>
{
    /// <summary>
    /// The timer started in OnAppearing returns this flag, so it keeps ticking while true and stops
    /// at its next tick once OnDisappearing sets it false.
    /// </summary>
    public bool Execute { get; private set; }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Execute = true;
        // Every 50 ms the label moves 5 units left, about 100 units per second. Once its offset
        // passes the page width, it jumps back to its own width so it re-enters from the right.
        Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
        {
            Label1.Text = DormeDex.Resources.String.AppResources.HomePageAlertPleaseUpdateyourPan;
            Label1.TranslationX -= 5;
            if (Math.Abs(Label1.TranslationX) > Width)
                Label1.TranslationX = Label1.Width;
            return Execute;
        });
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Ends the marquee timer, because the callback returns false on its next tick.
        Execute = false;

    }
    public void Marquee()
    {
        Label1.Text = DormeDex.Resources.String.AppResources.HomePageAlertThisistosimulate;
        Label1.HorizontalOptions = LayoutOptions.Start;
        Label1.VerticalTextAlignment = TextAlignment.Center;
        // NoWrap keeps the text on one line so it can scroll sideways rather than wrap.
        Label1.LineBreakMode = LineBreakMode.NoWrap;
    }

    private async void reports(object sender, EventArgs e)
    {
        // Opens the redemption history for the current program code and the logged-in user name.
        await Application.Current.MainPage.Navigation.PushAsync(new RedemptionHistoryPage(Constants.AppConstants.Profile.values.programcode, (Constants.AppConstants.LoginUserName)));
    }
    protected override bool OnBackButtonPressed()
    {
        // The override must return at once, so the confirm dialog runs on the dispatcher.
        // Returning true blocks the default back navigation whatever the user answers.
        Dispatcher.Dispatch(async () =>
        {
            if (await DisplayAlert(DormeDex.Resources.String.AppResources.HomePageAlertLogoutDormeDex, DormeDex.Resources.String.AppResources.HomePageAlertAreyousure, DormeDex.Resources.String.AppResources.HomePageAlertYes, DormeDex.Resources.String.AppResources.HomePageAlertNo))
            {
                // Preferences and secure storage are wiped before the login page opens, including
                // the saved language and credentials.
                Microsoft.Maui.Storage.Preferences.Clear();
                Microsoft.Maui.Storage.SecureStorage.Default.RemoveAll();
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                DependencyService.Get<DependencyServices.IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.HomePageAlertYouareLoggedout);
            }
        });
        return true;
    }
    private async void langculture_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Acts only while the picker is shown and its selection is a Languages item.
        if (ViewModel.LanguageDDVisible && ((Renderer.BorderlessPicker)sender).SelectedItem is Models.Languages)
        {
            // Reselecting the culture already stored, or "en-GB" when none is stored, does
            // nothing.
            if (Preferences.Default.Get("SelectedLang", "en-GB") != (((Renderer.BorderlessPicker)sender).SelectedItem as Models.Languages).culture)
            {
                Preferences.Default.Set("SelectedLang", (((Renderer.BorderlessPicker)sender).SelectedItem as Models.Languages).culture);
                System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo((((Renderer.BorderlessPicker)sender).SelectedItem as Models.Languages).culture);
                // The resource culture has to follow the UI culture so later AppResources lookups
                // return the new language.
                DormeDex.Resources.String.AppResources.Culture = System.Globalization.CultureInfo.CurrentUICulture;
                // Update Active Selection
                ViewModel.SelectedLanguageItem = (((Renderer.BorderlessPicker)sender).SelectedItem as Models.Languages);
                var request = new Models.LanguageRequest();
                request.culture = (((Renderer.BorderlessPicker)sender).SelectedItem as Models.Languages).culture;
                request.participantId = string.Empty;
                // The request uses the profile's paxtoken and an empty participantId.
                request.paxtoken = Constants.AppConstants.Profile.values.paxtoken;
                var lang = await App.loginService.UpdateLangCulture(request);
                if (lang.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Only the success flag of the reply is read. A non-OK status changes nothing
                    // further, but the culture is already switched.
                    if (JsonSerializer.Deserialize<Models.SurveySubmissionResult>(lang.Content).success)
                    {
                        // Refetch the User Profile with updated culture
                        var userName = Preferences.Default.Get("loginUserName", string.Empty);
                        // Logs in again with the stored credentials so the profile comes back in
                        // the new culture.
                        var password = await SecureStorage.Default.GetAsync("loginUserPassword");
                        var login = await App.loginService.Login(userName, password);
                        if (login.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                        {
                            // The profile is replaced before its success flag is checked.
                            Constants.AppConstants.Profile = JsonSerializer.Deserialize<Models.Root>(login.Content);
                            if (Constants.AppConstants.Profile.success)
                            {
                                // Update valid credentials
                                Constants.AppConstants.LoginUserName = userName;
                                Preferences.Default.Set("loginUserName", userName);
                                await SecureStorage.Default.SetAsync("loginUserPassword", password);
                                userName = password = string.Empty;
                                // Route Page Acc to User Type
                                if (Constants.AppConstants.Profile.values.currentrole == "msrdsr")
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                                }
                                else
                                {
                                    await Application.Current.MainPage.Navigation.PushAsync(new HomePage(Constants.AppConstants.Profile.values.programcode));
                                }
                            }
                        }
                    }
                    else
                    {
                        var error = JsonSerializer.Deserialize<Models.ErrorMessageResponse>(lang.Content);
                        // The server's error text is shown, then the page is rebuilt from the
                        // profile already held.
                        DependencyService.Get<DependencyServices.IToast>().ShowToastMsg(error.error);

                        if (Constants.AppConstants.Profile.success)
                        {
                            // Route Page Acc to User Type
                            if (Constants.AppConstants.Profile.values.currentrole == "msrdsr")
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(Constants.AppConstants.Profile.values.programcode));
                            }
                        }
                    }
                }
            }
        }
    }
}
