/*
 * Holds the state and commands for a password change screen. Bound properties carry the three
 * password entries, a frame color and error flag for each entry, and a notification badge. The
 * constructor wires four parameterless ReactiveCommands to private handlers, then sets the
 * starting colors, flags, disclaimer text and badge. The public focus methods recolor frames and
 * toggle error flags as the user moves between entries; nothing in this class calls them, so the
 * view has to. The update command checks all three entries, tests the new and confirm values
 * against one pattern and against each other, sends them through App.loginService, and saves the
 * new password in SecureStorage when the server reports success.
 */
namespace DormeDex.ViewModels
{
    using System;
    using System.Net;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Text.RegularExpressions;
    using Acr.UserDialogs;
    using CommunityToolkit.Maui.Views;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using Microsoft.Maui.Graphics.Text;
    using Newtonsoft.Json;
    using ReactiveUI;
    using DormeDex.Constants;
    using static DormeDex.Models.ForgotPasswordModel;
    using DormeDex.Resources.String;
    using DormeDex.Views;

    /// <summary>
    /// This UpdatePasswordViewModel Class
    /// Where the ViewModels User Entries Updated in the UIs
    /// </summary>
    public class UpdatePasswordViewModel : ReactiveObject
    {
        /// <summary>
        /// The OTPEntryFrame
        /// </summary>
        private Color _OTPEntryFrame;

        /// <summary>
        /// Gets or sets the OTPEntryFrame.
        /// </summary>
        public Color OTPEntryFrame
        {
            get
            {
                return this._OTPEntryFrame;
            }

            set
            {
                // RaiseAndSetIfChanged stores the value and raises a change notification only when
                // it differs from the stored one, so setting the same color twice sends bindings
                // no second update; every property here follows this pattern.
                this.RaiseAndSetIfChanged(ref this._OTPEntryFrame, value);
            }
        }

        /// <summary>
        /// The NewPasswordEntryFrame
        /// </summary>
        private Color _NewPasswordEntryFrame;

        /// <summary>
        /// Gets or sets the NewPasswordEntryFrame.
        /// </summary>
        public Color NewPasswordEntryFrame
        {
            get
            {
                return this._NewPasswordEntryFrame;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._NewPasswordEntryFrame, value);
            }
        }

        /// <summary>
        /// The ConfrimPasswordEntryFrame
        /// </summary>
        private Color _ConfrimPasswordEntryFrame;

        /// <summary>
        /// Gets or sets the ConfrimPasswordEntryFrame.
        /// </summary>
        public Color ConfrimPasswordEntryFrame
        {
            get
            {
                return this._ConfrimPasswordEntryFrame;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._ConfrimPasswordEntryFrame, value);
            }
        }

        /// <summary>
        /// The confirmPassword
        /// </summary>
        private string _confirmPassword;

        /// <summary>
        /// Gets or sets the ConfirmPassword.
        /// </summary>
        public string ConfirmPassword
        {
            get
            {
                return this._confirmPassword;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._confirmPassword, value);
            }
        }

        /// <summary>
        /// The newPassword
        /// </summary>
        private string _newPassword;

        /// <summary>
        /// Gets or sets the NewPassword.
        /// </summary>
        public string NewPassword
        {
            get
            {
                return this._newPassword;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._newPassword, value);
            }
        }

        /// <summary>
        /// The currentPassword
        /// </summary>
        private string _currentPassword;

        /// <summary>
        /// Gets or sets the CurrentPassword.
        /// </summary>
        public string CurrentPassword
        {
            get
            {
                return this._currentPassword;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._currentPassword, value);
            }
        }

        /// <summary>
        /// The PasswordDisclaimerText
        /// </summary>
        private string _PasswordDisclaimerText;

        /// <summary>
        /// Gets or sets the PasswordDisclaimerText.
        /// </summary>
        public string PasswordDisclaimerText
        {
            get
            {
                return this._PasswordDisclaimerText;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._PasswordDisclaimerText, value);
            }
        }

        /// <summary>
        /// The PasswordWrongEntryText
        /// </summary>
        private bool _PasswordWrongEntryText;

        /// <summary>
        /// Gets or sets a value indicating whether PasswordWrongEntryText.
        /// </summary>
        public bool PasswordWrongEntryText
        {
            get
            {
                return this._PasswordWrongEntryText;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._PasswordWrongEntryText, value);
            }
        }

        /// <summary>
        /// The ConfrimPasswordWrongEntryText
        /// </summary>
        private bool _ConfrimPasswordWrongEntryText;

        /// <summary>
        /// Gets or sets a value indicating whether ConfrimPasswordWrongEntryText.
        /// </summary>
        public bool ConfrimPasswordWrongEntryText
        {
            get
            {
                return this._ConfrimPasswordWrongEntryText;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._ConfrimPasswordWrongEntryText, value);
            }
        }

        /// <summary>
        /// The notificationCount
        /// </summary>
        private string _notificationCount;

        /// <summary>
        /// Gets or sets the NotificationCount.
        /// </summary>
        public string NotificationCount
        {
            get
            {
                return this._notificationCount;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._notificationCount, value);
            }
        }

        /// <summary>
        /// The notificationCountVisible
        /// </summary>
        private bool _notificationCountVisible;

        /// <summary>
        /// Gets or sets a value indicating whether NotificationCountVisible.
        /// </summary>
        public bool NotificationCountVisible
        {
            get
            {
                return this._notificationCountVisible;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref this._notificationCountVisible, value);
            }
        }

        /// <summary>
        /// Gets the NotificationCommand
        /// </summary>
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }

        /// <summary>
        /// Gets the HelpSupportCommand
        /// </summary>
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }

        /// <summary>
        /// Gets the BackRedirectCommand
        /// </summary>
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }

        /// <summary>
        /// Gets the UpdatePasswordCommand
        /// </summary>
        public ReactiveCommand<Unit, Unit> UpdatePasswordCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatePasswordViewModel"/> class.
        /// </summary>
        public UpdatePasswordViewModel()
        {
            // Command Execution In The ViewModel
            this.NotificationCommand = ReactiveCommand.Create(() => { this.ExecuteNotificationCommand(); });
            this.HelpSupportCommand = ReactiveCommand.Create(() => { this.ExecuteHelpSupportCommand(); });
            this.BackRedirectCommand = ReactiveCommand.Create(() => { this.ExecuteBackRedirectCommand(); });
            // Create wraps each handler and discards the observable it returns. Each command
            // finishes once its handler has queued its main-thread work, not when that work
            // completes.
            this.UpdatePasswordCommand = ReactiveCommand.Create(() => { this.ExecuteUpdatePasswordCommand(); });

            // Initialise The UI Components
            this.SetUIComponents();
        }

        /// <summary>
        /// The SetUIComponents
        /// </summary>
        private void SetUIComponents()
        {
            // All three frames start with the same hex value that the focus handlers restore when
            // they clear an error. The other hex value used in this class marks an empty or
            // invalid entry.
            this.OTPEntryFrame = Color.FromHex("#307fe2");
            this.NewPasswordEntryFrame = Color.FromHex("#307fe2");
            this.ConfrimPasswordEntryFrame = Color.FromHex("#307fe2");
            this.PasswordWrongEntryText = false;
            this.ConfrimPasswordWrongEntryText = false;
            this.PasswordDisclaimerText = AppResources.PasswordMustContain;

            // Notification Count Visible
            this.NotificationCount = AppConstants.NotificationCount.ToString();
            // The badge text and visibility are read from AppConstants.NotificationCount once,
            // during construction, and nothing here refreshes them. A count of 0 gives the text
            // "0" with the badge hidden.
            this.NotificationCountVisible = AppConstants.NotificationCount > 0;
        }

        /// <summary>
        /// The ExecuteFocusOTP
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        public IObservable<Unit> ExecuteFocusOTP()
        {
            try
            {
                // Only resets the OTP frame to the default color and never sets the error color.
                // It clears a mark left by ExecuteFocusForNewPassword or by the update command.
                this.OTPEntryFrame = Color.FromHex("#307fe2");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Returns an observable that has already completed with one value; the color change
            // above has taken effect before the caller receives it.
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// The ExecuteFocusForChangePassword
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        public IObservable<Unit> ExecuteFocusForChangePassword()
        {
            try
            {
                // The mismatch flag is cleared first, so a mismatch reported by the update command
                // disappears whenever this method runs, whatever happens below.
                this.ConfrimPasswordWrongEntryText = false;
                // A null or empty NewPassword gets the error color and leaves
                // PasswordWrongEntryText as it was; the pattern check runs only on non-empty text.
                if (string.IsNullOrEmpty(this.NewPassword))
                {
                    this.NewPasswordEntryFrame = Color.FromHex("#c30");
                }
                else
                {
                    this.NewPasswordEntryFrame = Color.FromHex("#307fe2");

                    // Defines a regex for 8 to 20 characters, at least one upper/lower letter, number and special character
                    string sRegex = "^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[$@!%*?&]).{8,20}$";

                    // The lookaheads require one uppercase letter, one lowercase letter, one digit
                    // and one of $@!%*?&, and the body allows 8 to 20 characters of any kind. For
                    // example, "Abcdef1!" matches, "abcdef1!" fails for lack of an uppercase
                    // letter, and "Ab1!" fails because it has only four characters.
                    if (!Regex.IsMatch(this.NewPassword, sRegex))
                    {
                        this.PasswordWrongEntryText = true;
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        this.PasswordWrongEntryText = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// The ExecuteFocusForNewPassword
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        public IObservable<Unit> ExecuteFocusForNewPassword()
        {
            try
            {
                // Whether CurrentPassword is empty decides the color of the OTP frame; null or
                // empty shows the error color.
                if (string.IsNullOrEmpty(this.CurrentPassword))
                {
                    this.OTPEntryFrame = Color.FromHex("#c30");
                }
                else
                {
                    // When a current password is present, both the OTP frame and the new-password
                    // frame return to the default color, clearing marks set by the update command.
                    this.OTPEntryFrame = Color.FromHex("#307fe2");
                    this.NewPasswordEntryFrame = Color.FromHex("#307fe2");
                }

                // Runs on both branches, so the pattern-error text is hidden whenever this method
                // is called, even if NewPassword still fails the pattern.
                this.PasswordWrongEntryText = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// The ExecuteUpdatePasswordCommand
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        private IObservable<Unit> ExecuteUpdatePasswordCommand()
        {
            // The whole flow runs in an async main-thread callback, so the command returns before
            // the network call finishes. Exceptions inside are handled by the catch below and
            // never reach the command.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // All three entries must be non-empty. If even one is null or empty, the else
                    // branch marks all three frames with the error color, not just the empty ones.
                    if (!string.IsNullOrEmpty(this.CurrentPassword) && !string.IsNullOrEmpty(this.ConfirmPassword) && !string.IsNullOrEmpty(this.NewPassword))
                    {
                        // Every way out of this block hides this loading indicator again, which is
                        // why HideLoading appears in the pattern-failure, mismatch, non-OK,
                        // null-response, rejection and catch paths.
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait");

                        // Defines a regex for 8 to 20 characters, at least one upper/lower letter, number and special character
                        string sRegex = "^(?=.*?[A-Z])(?=.*?[a-z])(?=.*?[0-9])(?=.*?[$@!%*?&]).{8,20}$";
                        // Both pattern results and the equality of the two entries decide whether
                        // the request is sent.
                        var passwordMatched = Regex.IsMatch(this.NewPassword, sRegex);
                        // Both values are tested against the pattern, and a failure of either one
                        // sets PasswordWrongEntryText. A confirm entry that fails is therefore
                        // reported through the same flag as the new password.
                        var confrimPasswordMatched = Regex.IsMatch(this.ConfirmPassword, sRegex);

                        if (!passwordMatched || !confrimPasswordMatched)
                        {
                            this.PasswordWrongEntryText = true;
                            UserDialogs.Instance.HideLoading();
                        }
                        else if (this.ConfirmPassword == this.NewPassword)
                        {
                            // Reached only when both entries pass the pattern and are equal by
                            // ordinal string comparison. For example, "Abcdef1!" and "abcdef1!"
                            // both pass the pattern but are not equal, so they go to the mismatch
                            // branch.
                            this.ConfrimPasswordWrongEntryText = false;

                            // Passes the confirm, new and current values in that order. The
                            // response exposes a StatusCode and a string Content.
                            var response = await App.loginService.UpdatePassword(this.ConfirmPassword, this.NewPassword, this.CurrentPassword);
                            // A null response, or a status other than OK, only hides the loading
                            // indicator; no alert is shown and no flag or frame changes.
                            if (response != null)
                            {
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    var result = response.Content;

                                    // We have the data, so parse it
                                    var jsondata = JsonConvert.DeserializeObject<forgotPasswordResponse>(result);

                                    // Content is parsed as forgotPasswordResponse, and success
                                    // picks the branch. On success, values is shown as the
                                    // message; on failure, error is shown. If parsing throws or
                                    // yields null, the catch block hides the indicator without an
                                    // alert.
                                    if (jsondata.success)
                                    {
                                        // The stored password is replaced only after the server
                                        // reports success, so a rejected or failed request leaves
                                        // the saved value unchanged.
                                        await SecureStorage.Default.SetAsync("loginUserPassword", this.NewPassword);
                                        UserDialogs.Instance.HideLoading();
                                        Acr.UserDialogs.UserDialogs.Instance.Alert(jsondata.values, AppResources.CheckOutSuccessPageSuccess, AppResources.CheckOutSuccessPageOk);
                                    }
                                    else
                                    {
                                        // On a rejection the alert appears before the loading
                                        // indicator is hidden; the success path does these in the
                                        // opposite order.
                                        Acr.UserDialogs.UserDialogs.Instance.Alert(jsondata.error, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                                        UserDialogs.Instance.HideLoading();
                                    }
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        else
                        {
                            // Entries that both pass the pattern but differ set only the mismatch
                            // flag; the frame colors stay as they were.
                            this.ConfrimPasswordWrongEntryText = true;
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    else
                    {
                        // Hides the indicator even though this path never showed one, then
                        // recolors all three frames and asks for every field.
                        UserDialogs.Instance.HideLoading();
                        this.OTPEntryFrame = Color.FromHex("#c30");
                        this.NewPasswordEntryFrame = Color.FromHex("#c30");
                        this.ConfrimPasswordEntryFrame = Color.FromHex("#c30");
                        Acr.UserDialogs.UserDialogs.Instance.Alert(AppResources.UpdatePasswordAlertEnterAllFields, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the request, the parsing or the storage call ends here:
                    // the indicator is hidden and no message is shown.
                    UserDialogs.Instance.HideLoading();
                }
            });

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Execute Notification Command
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pushes a new NotificationPage onto the navigation stack of
                // Application.Current.MainPage; every run of the command creates a fresh page.
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Execute HelpSupport Command
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pushes a new ContactUsPage onto the same navigation stack used by the
                // notification command.
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Execute BackRedirect Command
        /// </summary>
        /// <returns>The <see cref="IObservable{Unit}"/></returns>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pops the top page of the same navigation stack the other two commands push onto.
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            return Observable.Return(Unit.Default);
        }
    }
}
