/*
 * Handles sign-in for the login page. The constructor restores the saved username from Preferences
 * and the password from SecureStorage, then signs in automatically when both are present. If
 * SecureStorage is empty, it moves a password found in Preferences into SecureStorage. Both the
 * login command and the automatic path run `ExecuteLogin`. That method validates the fields, calls
 * the login service and stores the profile in `AppConstants.Profile`. It then saves the
 * credentials, registers the push subscription, starts the location check and navigates by role.
 */
using Acr.UserDialogs;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using ReactiveUI;
using System;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using DormeDex.Constants;
using DormeDex.Views;
using CommunityToolkit.Maui.Views;

using Microsoft.Maui.Networking;
using Microsoft.Maui.Devices.Sensors;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using System.Text.Json;
using Microsoft.Maui.Storage;
using DormeDex.Resources.String;
using OneSignalSDK.DotNet;

namespace DormeDex.ViewModels;

public class LoginPageViewModel : ReactiveObject
{
    string _username;
    string _password;
    
    public LoginPageViewModel()
    {
        LoginCommand = ReactiveCommand.CreateFromObservable(() => ExecuteLoginCommand());
        ForgotPasswordCommand = ReactiveCommand.CreateFromObservable(() => ExecuteForgotPasswordCommand());

        // The username must be loaded before `RestoreSavedLogin` runs, because that method checks
        // it to decide on automatic sign-in.
        Username = Preferences.Default.Get<string>("loginUserName", string.Empty);
        RestoreSavedLogin();
    }

    /// <summary>
    /// This is async void, so the constructor returns before the password is read. Automatic
    /// sign-in therefore starts only after the secure storage lookup finishes.
    /// </summary>
    async void RestoreSavedLogin()
    {
        string savedPassword = null;
        try
        {
            savedPassword = await SecureStorage.Default.GetAsync("loginUserPassword");
            // Example: SecureStorage is empty and Preferences holds the key. The value is read,
            // the preference is deleted, and the value is written to SecureStorage, so the next
            // launch finds it there.
            if (string.IsNullOrEmpty(savedPassword) && Preferences.Default.ContainsKey("loginUserPassword"))
            {
                savedPassword = Preferences.Default.Get<string>("loginUserPassword", string.Empty);
                Preferences.Default.Remove("loginUserPassword");
                if (!string.IsNullOrEmpty(savedPassword))
                {
                    await SecureStorage.Default.SetAsync("loginUserPassword", savedPassword);
                }
            }
        }
        catch (Exception ex)
        {
            // A storage failure is only logged. `savedPassword` keeps whatever was read before the
            // exception, possibly null.
            Console.WriteLine(ex);
        }

        if (!string.IsNullOrEmpty(savedPassword))
        {
            Password = savedPassword;
        }

        // Both values must be non-empty. Otherwise the user stays on the page to type them in.
        if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password))
        {
            ExecuteLogin();
        }
    }

    #region -- Public properties --

    public string Username
    {
        get => _username;
        set => this.RaiseAndSetIfChanged(ref _username, value);
    }

    public string Password
    {
        get => _password;
        set => this.RaiseAndSetIfChanged(ref _password, value);
    }
    #endregion

    #region -- Public Commands --

    public ReactiveCommand<Unit, Unit> LoginCommand { get; }
    public ReactiveCommand<Unit, Unit> ForgotPasswordCommand { get; }
    #endregion

    #region -- Public Commands Methods --

    [Obsolete]
    IObservable<Unit> ExecuteForgotPasswordCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
        });

        return Observable.Return(Unit.Default);

    }

    [Obsolete]
    IObservable<Unit> ExecuteLoginCommand()
    {
        ExecuteLogin();

        return Observable.Return(Unit.Default);

    }

    /// <summary>
    /// Runs on the main thread. The `finally` block hides the loading indicator on every path,
    /// including a failed validation, a rejected login and an exception.
    /// </summary>
    void ExecuteLogin()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Logging in");
                // Trimming happens before validation. For example, "  abc " becomes "abc", while a
                // whitespace-only entry trims to "" and fails the check below.
                if (!string.IsNullOrEmpty(Username))
                {
                    Username = Username.Trim();
                }
                if (!string.IsNullOrEmpty(Password))
                {
                    Password = Password.Trim();
                }

                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    // The alert always shows. The internet-status popup is shown only when the
                    // device reports no internet access.
                    UserDialogs.Instance.Alert(AppResources.LoginPageAlertAllFieldsRequired);

                    
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        
                    }
                    else
                    {
                        InternetStatusPopup internetStatusPopup = new InternetStatusPopup();
                        Application.Current.MainPage.ShowPopup(internetStatusPopup);

                    }

                }
                else
                {
                    ServiceResponse response = await App.loginService.Login(Username, Password);

                    // A non-200 status shows the generic login-failed alert. With a 200 status,
                    // the body is parsed as the profile and its `success` flag decides the
                    // outcome.
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        AppConstants.Profile = JsonSerializer.Deserialize<Models.Root>(response.Content);

                        if (AppConstants.Profile.success)
                        {
                            // Clears stored preferences and secure values before saving this user's
                            // credentials, keeping "SelectedLang" so the chosen language survives
                            // each successful sign-in.
                            string selectedLang = Preferences.Default.Get<string>("SelectedLang", null);
                            Preferences.Clear();
                            SecureStorage.Default.RemoveAll();
                            if (selectedLang != null)
                            {
                                Preferences.Default.Set<string>("SelectedLang", selectedLang);
                            }

                            // Stored in shared state so that other screens can read the signed-in
                            // name.
                            AppConstants.LoginUserName = Username;
                            Preferences.Default.Set<string>("loginUserName", Username);
                            try
                            {
                                // A storage failure is logged and sign-in continues. Without a
                                // stored password, the next launch will not sign in automatically.
                                await SecureStorage.Default.SetAsync("loginUserPassword", Password);
                            }
                            catch (Exception storageEx)
                            {
                                Console.WriteLine(storageEx);
                            }
                            // Both bound fields are cleared only after the credentials have been
                            // saved above.
                            Username = Password = string.Empty;
                            // The OneSignal push subscription id is registered and awaited before
                            // navigation.
                            await App.loginService.RegisterDeviceNotification(OneSignal.User.PushSubscription.Id);
                            // This is async void and not awaited. Any permission prompt and the
                            // location lookup run alongside the navigation below, and their
                            // results land in `App.latitude` and `App.longitude`.
                            CheckGeoLocationPermission();

                            // The role is compared exactly with the string shown. A match pushes
                            // `LandingPage`; any other role pushes `HomePage` with the program
                            // code.
                            if (AppConstants.Profile.values.currentrole == "msrdsr")
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(AppConstants.Profile.values.programcode));
                            }
                        }
                        else
                        {
                            // When `success` is false, the same 200 body is read again as an error
                            // response, and its `error` text is shown.
                            ErrorMessageResponse errorMessageResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            UserDialogs.Instance.Alert(errorMessageResponse.error);
                        }

                    }

                    else
                    {
                        UserDialogs.Instance.Alert(AppResources.LoginPageAlertLoginfailed);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from deserialization or a null member, shows its
                // full text in an alert.
                UserDialogs.Instance.Alert(ex.ToString());
            }

            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        });
    }

    /// <summary>
    /// Asks for while-in-use location permission only when it is not yet granted. A refusal shows
    /// an alert. Whenever permission is granted, the current location is fetched, and the app-wide
    /// coordinates are updated only when a location is returned.
    /// </summary>
    async void CheckGeoLocationPermission()
    {
        var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

        if (status != PermissionStatus.Granted)
        {
            var request = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

            if (request != PermissionStatus.Granted)
            {
                UserDialogs.Instance.Alert(AppResources.LoginPageAlertApplicationdoes, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
            }
            else
            {
                var location = await Geolocation.GetLocationAsync();
                if (location != null)
                {
                    App.latitude = location.Latitude;
                    App.longitude = location.Longitude;
                }
            }
        }
        else
        {
            var location = await Geolocation.GetLocationAsync();
            if (location != null)
            {
                App.latitude = location.Latitude;
                App.longitude = location.Longitude;
            }
        }
    }
    #endregion

}
