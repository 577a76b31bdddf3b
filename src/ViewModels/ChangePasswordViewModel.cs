/*
 * Drives a password change screen that takes an OTP, a new password and its confirmation for an
 * organisation code and mobile number. The focus handlers give live feedback by resetting frame
 * colours and the two error flags as the user moves between entries. ExecuteChangePassword checks
 * the three fields, the password pattern and the match, then calls the login service on the main
 * thread; on success it opens the login page. Every path that shows the loading dialog hides it
 * again.
 */
using Acr.UserDialogs;
using Microsoft.Maui.Graphics;
using ReactiveUI;
using Sentry.Reflection;
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Net;
using DormeDex.Constants;
using static DormeDex.Models.ForgotPasswordModel;
using DormeDex.Resources.String;
using DormeDex.Views;
using Newtonsoft.Json;

namespace DormeDex.ViewModels
{
    public class ChangePasswordViewModel : ReactiveObject
    {

        #region INotification related properties

        /// <summary>
        /// Frame colours for the three entries: "#307fe2" is set on construction and on valid
        /// focus, and "#c30" is set when the entry is empty.
        /// </summary>
        private Color _OTPEntryFrame;
        private Color _NewPasswordEntryFrame;
        private Color _ConfrimPasswordEntryFrame;

        private string _OTPEntryText;
        private string _NewPasswordEntryText;
        private string _ConfrimPasswordEntryText;
        private string _PasswordDisclaimerText;
        /// <summary>
        /// The two flags drive the error messages: the first for a new password that fails the
        /// pattern, the second for a confirmation that differs from it.
        /// </summary>
        private bool _PasswordWrongEntryText;
        private bool _ConfrimPasswordWrongEntryText;

        public Color OTPEntryFrame
        {
            get => _OTPEntryFrame;
            set => this.RaiseAndSetIfChanged(ref _OTPEntryFrame, value);
        }

        public Color NewPasswordEntryFrame
        {
            get => _NewPasswordEntryFrame;
            set => this.RaiseAndSetIfChanged(ref _NewPasswordEntryFrame, value);
        }

        public Color ConfrimPasswordEntryFrame
        {
            get => _ConfrimPasswordEntryFrame;
            set => this.RaiseAndSetIfChanged(ref _ConfrimPasswordEntryFrame, value);
        }

        public string OTPEntryText
        {
            get => _OTPEntryText;
            set => this.RaiseAndSetIfChanged(ref _OTPEntryText, value);
        }

        public string NewPasswordEntryText
        {
            get => _NewPasswordEntryText;
            set => this.RaiseAndSetIfChanged(ref _NewPasswordEntryText, value);
        }

        public string ConfrimPasswordEntryText
        {
            get => _ConfrimPasswordEntryText;
            set => this.RaiseAndSetIfChanged(ref _ConfrimPasswordEntryText, value);
        }
        public string PasswordDisclaimerText
        {
            get => _PasswordDisclaimerText;
            set => this.RaiseAndSetIfChanged(ref _PasswordDisclaimerText, value);
        }
        public bool PasswordWrongEntryText
        {
            get => _PasswordWrongEntryText;
            set => this.RaiseAndSetIfChanged(ref _PasswordWrongEntryText, value);
        }

        public bool ConfrimPasswordWrongEntryText
        {
            get => _ConfrimPasswordWrongEntryText;
            set => this.RaiseAndSetIfChanged(ref _ConfrimPasswordWrongEntryText, value);
        }

        #endregion

        /// <summary>
        /// Values from the constructor, passed unchanged to the change-password service call.
        /// </summary>
        string orgCodeText=string.Empty;
        string userMobileNumberText= string.Empty;

        /// <summary>
        /// Starts with every frame in the normal colour, both error flags cleared and the password
        /// rules text shown.
        /// </summary>
        [Obsolete]
        public ChangePasswordViewModel(string orgCode, string userMobileNumber)
        {
            OTPEntryFrame = Color.FromHex("#307fe2");
            NewPasswordEntryFrame = Color.FromHex("#307fe2");
            ConfrimPasswordEntryFrame = Color.FromHex("#307fe2");

            PasswordWrongEntryText = false;
            ConfrimPasswordWrongEntryText = false;

            PasswordDisclaimerText = AppResources.PasswordMustContain;
            orgCodeText = orgCode;
            userMobileNumberText = userMobileNumber;
        }

        /// <summary>
        /// Validates and submits the change; the real work is queued on the main thread, and a
        /// completed Unit is returned before it runs.
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteChangePassword()
        {
            try
            {
                // The work runs inside a main-thread callback, so its exceptions are caught
                // inside it; the surrounding try/catch does not see them.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {

                    // All three entries must be non-empty; otherwise the loading dialog is hidden,
                    // all three frames turn "#c30" and an alert asks for the fields.
                    if (OTPEntryText != "" && OTPEntryText != null && ConfrimPasswordEntryText != "" && ConfrimPasswordEntryText != null && NewPasswordEntryText != "" && NewPasswordEntryText != null)
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait");

                        // Requires 8 to 20 characters with at least one uppercase letter, one
                        // lowercase letter, one digit and one of $@!%*?&: "Abcdef1!" passes, while
                        // "abcdef1!" fails for lack of an uppercase letter.
                        string regex1 = "^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[$@!%*?&]).{8,20}$";


                        bool newpassisMatch = Regex.IsMatch(NewPasswordEntryText, regex1);
                        bool confrimpassisMatch = Regex.IsMatch(ConfrimPasswordEntryText, regex1);


                        // Both pattern results and the equality of the two entries decide whether
                        // the request is sent.
                        if (!newpassisMatch || !confrimpassisMatch)
                        {
                            PasswordWrongEntryText = true;
                            UserDialogs.Instance.HideLoading();
                        }
                        else if (!(ConfrimPasswordEntryText == NewPasswordEntryText))
                        {
                            ConfrimPasswordWrongEntryText = true;
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            ConfrimPasswordWrongEntryText = false;
                            // Only reached when both entries match the pattern and are equal; a
                            // null result or a non-OK status just hides the loading dialog with no
                            // message.
                            var result = await App.loginService.ChangePassword(orgCodeText, userMobileNumberText, OTPEntryText, ConfrimPasswordEntryText, NewPasswordEntryText);
                            if (result != null && result.StatusCode == HttpStatusCode.OK)
                            {
                                // Newtonsoft is used here, while the cart code uses
                                // System.Text.Json.
                                var ssoResponse = JsonConvert.DeserializeObject<forgotPasswordResponse>(result.Content);
                                if (!ssoResponse.success)
                                {
                                    UserDialogs.Instance.Alert(ssoResponse.error, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                                    UserDialogs.Instance.HideLoading();
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                    // On success the server's error field is shown as the message
                                    // under a success title, then the login page is pushed.
                                    UserDialogs.Instance.Alert(ssoResponse.error, AppResources.CheckOutSuccessPageSuccess, AppResources.CheckOutSuccessPageOk);
                                    await Application.Current!.MainPage!.Navigation.PushAsync(new LoginPage());
                                }

                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        OTPEntryFrame = Color.FromHex("#c30");
                        NewPasswordEntryFrame = Color.FromHex("#c30");
                        ConfrimPasswordEntryFrame = Color.FromHex("#c30");
                        UserDialogs.Instance.Alert(AppResources.ChangePasswordAlertEnterFields, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                    }
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.HideLoading();
                        Console.WriteLine(ex);
                    }

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);


        }
        /// <summary>
        /// Runs when focus moves past the new password entry. It clears the mismatch flag, resets
        /// the frame and sets the pattern flag when the entry is filled, and marks the frame "#c30"
        /// when it is empty.
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteFocusForChangePassword()
        {
            try
            {
                ConfrimPasswordWrongEntryText = false;
                if (NewPasswordEntryText != "" && NewPasswordEntryText != null)
                {
                    NewPasswordEntryFrame = Color.FromHex("#307fe2");

                    string regex1 = "^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[$@!%*?&]).{8,20}$";


                    bool newpassisMatch = Regex.IsMatch(NewPasswordEntryText, regex1);

                    if (!newpassisMatch)
                    {
                        PasswordWrongEntryText = true;
                        // Hides any loading dialog left showing, alongside setting the pattern
                        // error.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        PasswordWrongEntryText = false;
                    }
                }
                else
                {
                    NewPasswordEntryFrame = Color.FromHex("#c30");
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Runs when focus reaches the new password entry: a filled OTP resets both OTP and new
        /// password frames, an empty OTP marks its frame "#c30", and the pattern error is cleared
        /// in either case.
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteFocusForNewPassword()
        {
            try
            {
                if (OTPEntryText != "" && OTPEntryText != null)
                {
                    OTPEntryFrame = Color.FromHex("#307fe2");
                    NewPasswordEntryFrame = Color.FromHex("#307fe2");

                }
                else
                {
                    OTPEntryFrame = Color.FromHex("#c30");
                }
                PasswordWrongEntryText = false;


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);

        }
        /// <summary>
        /// Returns the OTP frame to the normal colour when it gains focus, clearing any earlier
        /// empty-field marking.
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteFocusOTP()
        {
            try
            {
                OTPEntryFrame = Color.FromHex("#307fe2");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return Observable.Return(Unit.Default);
        }




    }
}
