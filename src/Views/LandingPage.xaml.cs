/*
 * Code-behind for a landing page. While the page is active, it binds the view model's logo,
 * commands, notification badge and language list and selection to the page. It also turns the back
 * button into a logout prompt and handles changes to the language picker. A language change stores
 * the culture and switches the UI culture. It then sends the culture to the login service, logs in
 * again with the stored credentials, and pushes a new page chosen by the profile's role.
 */
#nullable disable
using System.Net;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Renderer;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class LandingPage : ReactiveContentPage<LandingViewModel>
{
    #region Constructor

    public LandingPage()
    {
        InitializeComponent();
        // The view model is assigned before WhenActivated so the bindings below have a source when
        // the page activates.
        ViewModel = new LandingViewModel();
        // Bindings are created on each activation and disposed on deactivation, so returning to
        // the page does not stack duplicate bindings.
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.MainlogoSrc, x => x.logo.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            // Bind is two-way, so changes made on the page to the badge text or visibility are
            // written back to the view model.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.Language, x => x.langculture.ItemsSource).DisposeWith(disposable);
            // Two-way, so a picker selection updates ViewModel.SelectedLanguageItem and a
            // view-model change moves the picker.
            this.Bind(ViewModel, x => x.SelectedLanguageItem, x => x.langculture.SelectedItem).DisposeWith(disposable);
        });
    }
    #endregion

    #region OnBackButtonPressed
    protected override bool OnBackButtonPressed()
    {
        // DisplayAlert is asynchronous but this override must return at once, so the prompt is
        // queued on the dispatcher. Returning true cancels the default back navigation whatever
        // the user answers.
        Dispatcher.Dispatch(async () =>
        {
            var AllowLogout = await DisplayAlert(AppResources.LandingPageLogoutDormeDex, AppResources.LandingPageAreLeaveDormeDex, AppResources.BottomDrawerMenuYes, AppResources.BottomDrawerMenuNo);
            if (AllowLogout)
            {
                // All preferences are cleared, including SelectedLang and loginUserName, so the
                // next start falls back to the "en-GB" default.
                Microsoft.Maui.Storage.Preferences.Clear();
                Microsoft.Maui.Storage.SecureStorage.Default.RemoveAll();
                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                DependencyService.Get<IToast>().ShowToastMsg(AppResources.LandingPageYouareLoggedout);
            }
        });
        return true;
    }
    #endregion

    #region Clicked Event
    private async void langculture_SelectedIndexChanged(object sender, EventArgs e)
    {
        var SelectedItem = (sender as BorderlessPicker).SelectedItem as Languages;
        if (SelectedItem != null && Preferences.Default.Get("SelectedLang", "en-GB") != SelectedItem.culture)
        {
            Preferences.Default.Set("SelectedLang", SelectedItem.culture);
            // Both the thread UI culture and the resource culture are switched, so later
            // AppResources strings come out in the new language.
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(SelectedItem.culture);
            AppResources.Culture = System.Globalization.CultureInfo.CurrentUICulture;
            ViewModel.SelectedLanguageItem = SelectedItem;
            LanguageRequest languageRequest = new LanguageRequest();
            languageRequest.culture = SelectedItem.culture;
            languageRequest.participantId = string.Empty;
            languageRequest.paxtoken = AppConstants.Profile.values.paxtoken;
            ServiceResponse nonProductResponse = await App.loginService.UpdateLangCulture(languageRequest);
            // For a non-OK status nothing more is done, but the culture has already changed on the
            // device.
            if (nonProductResponse.StatusCode == HttpStatusCode.OK)
            {
                var updateLangCulture = JsonSerializer.Deserialize<SurveySubmissionResult>(nonProductResponse.Content);
                if (updateLangCulture.success)
                {
                    var Username = Preferences.Default.Get("loginUserName", string.Empty);
                    var Password = await SecureStorage.Default.GetAsync("loginUserPassword");
                    // A fresh login replaces AppConstants.Profile with the server's response for
                    // the same user.
                    ServiceResponse loginServiceResponse = await App.loginService.Login(Username, Password);
                    if (loginServiceResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        AppConstants.Profile = JsonSerializer.Deserialize<Root>(loginServiceResponse.Content);
                        if (AppConstants.Profile.success)
                        {
                            AppConstants.LoginUserName = Username;
                            Preferences.Default.Set("loginUserName", Username);
                            await SecureStorage.Default.SetAsync("loginUserPassword", Password);
                            Username = Password = string.Empty;
                            // A role of "msrdsr" pushes a new LandingPage, and any other role
                            // pushes a HomePage for the profile's programcode. Both are pushed on
                            // top of the current stack.
                            if (AppConstants.Profile.values.currentrole == "msrdsr")
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(AppConstants.Profile.values.programcode));
                            }
                        }
                    }
                }
                else
                {
                    // When the update reports failure, the same body is read as an error, shown as
                    // a toast, and navigation uses the existing profile.
                    var failureresponse = JsonSerializer.Deserialize<ErrorMessageResponse>(nonProductResponse.Content);
                    DependencyService.Get<IToast>().ShowToastMsg(failureresponse.error);
                    if (AppConstants.Profile.success)
                    {
                        if (AppConstants.Profile.values.currentrole == "msrdsr")
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new HomePage(AppConstants.Profile.values.programcode));
                        }
                    }
                }
            }
        }
    }
    #endregion
}
