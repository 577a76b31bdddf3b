/*
 * Handles a password-reset request screen: two bindable properties hold the user name and
 * organisation code, and ExecuteReqOTP reads them, calls the login service's ForgotPassword and
 * reports the outcome in dialogs. On success it navigates to ChangePasswordPage and passes both
 * values on. The work is posted to the main thread, so the returned observable completes before
 * the request finishes.
 */
using System;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using DormeDex.Models.ServiceModel;
using static DormeDex.Models.ForgotPasswordModel;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class ForgotPasswordViewModel : ReactiveObject
    {
        /// <summary>
        /// RaiseAndSetIfChanged raises a change notification only when the new value differs, which
        /// keeps bound entries in sync.
        /// </summary>
        string _userNameEntryText;
        public string userNameEntryText
        {
            get => _userNameEntryText;
            set => this.RaiseAndSetIfChanged(ref _userNameEntryText, value);
        }
        string _OrgCodeEntryText;
        public string OrgCodeEntryText
        {
            get => _OrgCodeEntryText;
            set => this.RaiseAndSetIfChanged(ref _OrgCodeEntryText, value);
        }
        /// <summary>
        /// Because the organisation code starts filled, the first branch of ExecuteReqOTP passes as
        /// soon as a user name is entered.
        /// </summary>
        public ForgotPasswordViewModel()
        {
            OrgCodeEntryText = "TML";
        }

        [Obsolete]
        public IObservable<Unit> ExecuteReqOTP()
        {

            try
            {
                // Dialogs and navigation run on the UI thread, and BeginInvokeOnMainThread queues
                // this lambda and returns at once.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    if (!string.IsNullOrEmpty(userNameEntryText) && !string.IsNullOrEmpty(OrgCodeEntryText))
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait");
                        ServiceResponse response = await App.loginService.ForgotPassword(OrgCodeEntryText, userNameEntryText);

                        // A null response or any status other than 200 only hides the loading
                        // indicator and shows no alert.
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            // An HTTP 200 can still carry a failed result, so the body's success
                            // flag decides between showing its error text and moving on to the
                            // change-password page.
                            forgotPasswordResponse obj = JsonConvert.DeserializeObject<forgotPasswordResponse>(response.Content);
                            if (obj.success == false)
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Alert(obj.error, Resources.String.AppResources.BottomDrawerMenuAlert, Resources.String.AppResources.CheckOutSuccessPageOk);
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Alert(obj.values ,Resources.String.AppResources.CheckOutSuccessPageSuccess, Resources.String.AppResources.CheckOutSuccessPageOk);
                                await Application.Current.MainPage.Navigation.PushAsync(new ChangePasswordPage(OrgCodeEntryText, userNameEntryText));
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                        }

                        UserDialogs.Instance.HideLoading();
                    }                    
                    else if (string.IsNullOrEmpty(userNameEntryText))
                    {
                        UserDialogs.Instance.Alert(Resources.String.AppResources.ForgotPasswordAlertUsernamemandatory, Resources.String.AppResources.BottomDrawerMenuAlert,  Resources.String.AppResources.CheckOutSuccessPageOk);
                    }

                    else if (string.IsNullOrEmpty(userNameEntryText)  || string.IsNullOrEmpty(OrgCodeEntryText))
                    {
                        UserDialogs.Instance.Alert(Resources.String.AppResources.ForgotPasswordAlertPleaseenterboth, Resources.String.AppResources.BottomDrawerMenuAlert,  Resources.String.AppResources.CheckOutSuccessPageOk);
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Returns a single Unit at once, whatever the request's outcome.
            return Observable.Return(Unit.Default);

        }
    }
}
