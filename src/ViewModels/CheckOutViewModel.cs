/*
 * Backs the checkout screen. On construction it loads the state list, the user's redemption
 * profile and any saved alternate address from the redeem service, and copies them into bindable
 * properties. The checkout command reads the cart stored in Preferences and keeps only this user's
 * entries. It builds a shipping record from the profile or, when chosen, from the filled-in
 * alternate fields, and sends a redeem request whose shape depends on the current role. On success
 * it removes the user's items from the stored cart and pushes the success page; the other commands
 * open notifications, open support or go back.
 */
using ReactiveUI;
using System;
using System.Net.Http.Json;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using Acr.UserDialogs;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Views;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using Microsoft.Maui.Storage;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace DormeDex.ViewModels
{
    public class CheckOutViewModel : ReactiveObject
    {
        // Primary Account Details
        private string _firstName;
        /// <summary>
        /// Each property here raises a change notification only when the new value differs from the
        /// stored one, so bound fields refresh once per real change.
        /// </summary>
        public string FirstName
        {
            get => _firstName;
            set => this.RaiseAndSetIfChanged(ref _firstName, value);
        }

        private string _address1;
        public string Address1
        {
            get => _address1;
            set => this.RaiseAndSetIfChanged(ref _address1, value);
        }

        private string _address2;
        public string Address2
        {
            get => _address2;
            set => this.RaiseAndSetIfChanged(ref _address2, value);
        }

        private string _city;
        public string City
        {
            get => _city;
            set => this.RaiseAndSetIfChanged(ref _city, value);
        }

        private string _state;
        public string State
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }

        private string _country;
        public string Country
        {
            get => _country;
            set => this.RaiseAndSetIfChanged(ref _country, value);
        }

        private string _postalCode;
        public string PostalCode
        {
            get => _postalCode;
            set => this.RaiseAndSetIfChanged(ref _postalCode, value);
        }

        /// <summary>
        /// Filled with an "Email :" label prefix for display, not the bare address; the request
        /// uses RedeemUser.email instead.
        /// </summary>
        private string _email;
        public string Email
        {
            get => _email;
            set => this.RaiseAndSetIfChanged(ref _email, value);
        }

        private string _mobile;
        public string Mobile
        {
            get => _mobile;
            set => this.RaiseAndSetIfChanged(ref _mobile, value);
        }


        //Alternate Address

        private string _optfirstname;
        /// <summary>
        /// Typed by the user or prefilled from the saved alternate address. At checkout every
        /// alternate field except OptEmail must be non-empty before it is used.
        /// </summary>
        public string OptFirstName
        {
            get => _optfirstname;
            set => this.RaiseAndSetIfChanged(ref _optfirstname, value);
        }

        private string _optaddress1;
        public string OptAddress1
        {
            get => _optaddress1;
            set => this.RaiseAndSetIfChanged(ref _optaddress1, value);
        }

        private string _optaddress2;
        public string OptAddress2
        {
            get => _optaddress2;
            set => this.RaiseAndSetIfChanged(ref _optaddress2, value);
        }

        private string _optcity;
        public string OptCity
        {
            get => _optcity;
            set => this.RaiseAndSetIfChanged(ref _optcity, value);
        }


        /// <summary>
        /// Loaded before the saved alternate address is read, because that address's state is
        /// matched against these entries by text.
        /// </summary>
        private ObservableCollection<State> _states;
        public ObservableCollection<State> States
        {
            get => _states;
            set => this.RaiseAndSetIfChanged(ref _states, value);
        }

        /// <summary>
        /// Starts as "India" from the constructor and must be non-empty at checkout. The shipping
        /// record is still given the code "IN" rather than this text.
        /// </summary>
        private string _otpcountry;
        public string OptCountry
        {
            get => _otpcountry;
            set => this.RaiseAndSetIfChanged(ref _otpcountry, value);
        }

        private string _optpostalCode;
        public string OptPostalCode
        {
            get => _optpostalCode;
            set => this.RaiseAndSetIfChanged(ref _optpostalCode, value);
        }

        private string _optemail;
        public string OptEmail
        {
            get => _optemail;
            set => this.RaiseAndSetIfChanged(ref _optemail, value);
        }

        private string _optmobile;
        public string OptMobile
        {
            get => _optmobile;
            set => this.RaiseAndSetIfChanged(ref _optmobile, value);
        }

        /// <summary>
        /// Becomes -1 when the saved state text matches no entry, because IndexOf of a null item
        /// finds nothing.
        /// </summary>
        private int _stateSelectedIndex;
        public int StateSelectedIndex
        {
            get => _stateSelectedIndex;
            set => this.RaiseAndSetIfChanged(ref _stateSelectedIndex, value);
        }
        /// <summary>
        /// Its value field is what goes into the shipping record; its text field is what the saved
        /// alternate address is matched on.
        /// </summary>
        private State _selectedState;
        public State SelectedState
        {
            get => _selectedState;
            set => this.RaiseAndSetIfChanged(ref _selectedState, value);
        }

        /// <summary>
        /// When true and the role is not "msrdsr", checkout ships to the alternate fields instead
        /// of the profile address.
        /// </summary>
        private bool _isOptionalAddress;
        public bool IsOptionalAddress
        {
            get => _isOptionalAddress;
            set => this.RaiseAndSetIfChanged(ref _isOptionalAddress, value);
        }

        private bool _isOptionalemailvisible;
        public bool IsOptionalEmailVisible
        {
            get => _isOptionalemailvisible;
            set => this.RaiseAndSetIfChanged(ref _isOptionalemailvisible, value);
        }


        /// <summary>
        /// Copied from AppConstants.NotificationCount once during load; the badge is hidden when
        /// the count is zero or less.
        /// </summary>
        private string _notificationCount;
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }

        private bool _notificationCountVisible;
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckOutCartCommand { get; }
        public string ProgramCode { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// Starts as the same empty object as AlternateUser and is replaced by the profile returned
        /// from the service.
        /// </summary>
        public RedeemUser RedeemUser { get; set; }

        

        /// <summary>
        /// Replaced by the saved alternate address during load. At checkout it is set to RedeemUser
        /// itself, so edits made for shipping also change RedeemUser.
        /// </summary>
        public RedeemUser AlternateUser { get; set; }

        /// <summary>
        /// Guards against a second checkout while one is in progress. It is read and written only
        /// inside the main-thread callback, so a repeat tap during an await sees true and returns.
        /// </summary>
        private bool _isCheckingOut;

        private bool _alternateOptionVisible;

        /// <summary>
        /// False for the "msrdsr" role, matching checkout, which ignores the alternate fields for
        /// that role.
        /// </summary>
        public bool AlternateOptionVisible
        {
            get => _alternateOptionVisible;
            set => this.RaiseAndSetIfChanged(ref _alternateOptionVisible, value);
        }

        /// <summary>
        /// Each command wraps a method that queues its work on the main thread and returns at once.
        /// SetUIComponents is async void, so the constructor returns before any data arrives and
        /// the properties fill in as each call completes.
        /// </summary>
        public CheckOutViewModel(string programCode, string userName)
        {
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            CheckOutCartCommand = ReactiveCommand.Create(() => { ExeccuteCheckOutCartCommand(); });
            ProgramCode = programCode;
            UserName = userName;
            RedeemUser = AlternateUser = new RedeemUser();
            OptCountry = "India";
            IsOptionalAddress = false;
            AlternateOptionVisible = AppConstants.Profile.values.currentrole == "msrdsr" ? false : true;
            SetUIComponents();

        }
        /// <summary>
        /// Runs three service calls in order: states, profile, then saved alternate address, since
        /// the last step looks up its state in States. A non-OK status skips a step silently, and a
        /// success=false body is read again as an error object whose message is shown as a toast.
        /// Parsing exceptions are caught per step so later steps still run; an exception from a
        /// service call itself ends the whole load in the outer catch.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;
                var returnedResult_states = await App.redeemService.GetAllStates();
                if (returnedResult_states.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        var state_object = JsonSerializer.Deserialize<StateRespone>(returnedResult_states.Content);
                        if (state_object.success)
                        {
                            States = new ObservableCollection<State>(state_object.values);
                        }
                        else
                        {
                            var errorobject = JsonSerializer.Deserialize<ErrorMessageResponse>(returnedResult_states.Content);
                            Microsoft.Maui.Controls.DependencyService.Get<IToast>().ShowToastMsg(errorobject.error);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Profile fields are null-coalesced to empty strings, so bound labels never
                // receive null.
                var returnedResult = await App.redeemService.GetProfileforRedemption(ProgramCode, UserName);
                if (returnedResult.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        var userobject = JsonSerializer.Deserialize<ValidateUser>(returnedResult.Content);
                        if (userobject.success)
                        {
                            RedeemUser = userobject.values;
                            FirstName = RedeemUser.firstname ?? string.Empty;
                            Address1 = RedeemUser.address1 ?? string.Empty;
                            Address2 = RedeemUser.address2 ?? string.Empty;
                            City = RedeemUser.city ?? string.Empty;
                            State = RedeemUser.state ?? string.Empty;
                            Country = RedeemUser.country ?? string.Empty;
                            PostalCode = RedeemUser.postalcode ?? string.Empty;
                            // For example, a null mobilenumber gives Mobile the text "Mobile :"
                            // with nothing after it.
                            Email = "Email :" + (RedeemUser.email ?? string.Empty);
                            Mobile = "Mobile :" + (RedeemUser.mobilenumber ?? string.Empty);
                            // Shows the optional email entry only when the profile has no email;
                            // an email of null or "" gives true.
                            IsOptionalEmailVisible = string.IsNullOrEmpty(RedeemUser.email) ? true : false;
                        }
                        else
                        {
                            var errorobject = JsonSerializer.Deserialize<ErrorMessageResponse>(returnedResult.Content);
                            Microsoft.Maui.Controls.DependencyService.Get<IToast>().ShowToastMsg(errorobject.error);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                var returnedAlternateResult = await App.redeemService.GetAlternateAddress(ProgramCode);
                if (returnedAlternateResult.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        var userobject = JsonSerializer.Deserialize<ValidateUser>(returnedAlternateResult.Content);
                        // Needs both success and a non-null values. Otherwise the body is reread
                        // as an error object and its message toasted.
                        if (userobject.success && userobject.values != null)
                        {
                            AlternateUser = userobject.values;
                            OptFirstName = AlternateUser.firstname ?? string.Empty;
                            OptAddress1 = AlternateUser.address1 ?? string.Empty;
                            OptAddress2 = AlternateUser.address2 ?? string.Empty;
                            OptCity = AlternateUser.city ?? string.Empty;
                            OptCountry = AlternateUser.country ?? string.Empty;
                            OptPostalCode = AlternateUser.postalcode ?? string.Empty;
                            OptEmail = AlternateUser.email ?? string.Empty;
                            OptMobile = AlternateUser.mobilenumber ?? string.Empty;
                            // The saved state is display text, matched against States by text. If
                            // no entry's text equals it, SelectedState becomes null and
                            // StateSelectedIndex -1, so checkout with the alternate address fails
                            // validation until a state is picked.
                            var OptState = AlternateUser.state ?? string.Empty;
                            if (!string.IsNullOrEmpty(OptState))
                            {
                                State State = States.Where(x => x.text == OptState).FirstOrDefault();
                                StateSelectedIndex = States.IndexOf(State);
                                SelectedState = State;
                            }
                        }
                        else
                        {
                            var errorobject = JsonSerializer.Deserialize<ErrorMessageResponse>(returnedAlternateResult.Content);
                            Microsoft.Maui.Controls.DependencyService.Get<IToast>().ShowToastMsg(errorobject.error);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Reads the stored account summary list from Preferences and picks this user's
                // entry, falling back to a new empty summary when none matches.
                var AccountSummary = new List<LocalAccountSummary>();
                var AccnSum = new LocalAccountSummary();
                if (Microsoft.Maui.Storage.Preferences.Default.ContainsKey("AccountSummary"))
                {
                    string localaccsummary = Microsoft.Maui.Storage.Preferences.Default.Get("AccountSummary", string.Empty);
                    if (!string.IsNullOrEmpty(localaccsummary) || localaccsummary != "[]")
                    {
                        AccountSummary = JsonSerializer.Deserialize<List<LocalAccountSummary>>(localaccsummary);
                        AccnSum = AccountSummary.Where(x => x.Username == UserName).FirstOrDefault() ?? new LocalAccountSummary();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Navigation is posted to the main thread; the returned observable completes at once and
        /// does not wait for the push.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {     
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());

            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {         
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());

            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Pops back to the page that opened checkout.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {           
                await Application.Current.MainPage.Navigation.PopAsync();

            });
            return Observable.Return(Unit.Default);
        }

        [Obsolete]
        private IObservable<Unit> ExeccuteCheckOutCartCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (_isCheckingOut)
                {
                    return;
                }
                _isCheckingOut = true;
                try
                {
                // Only a profile Status of 1 may redeem; any other value shows the not-authorized
                // alert and stops.
                if (AppConstants.Profile.values.Status != 1)
                {
                    UserDialogs.Instance.Alert(AppResources.CheckOutViewModelAlertYouarenotauthorized, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                }
                else
                {
                    // The cart is one JSON list for all users under "CartItem". Only entries whose
                    // UserName matches this user are sent, each reduced to its product id and
                    // quantity.
                    if (Microsoft.Maui.Storage.Preferences.Default.ContainsKey("CartItem"))
                    {
                            string cartitems = Microsoft.Maui.Storage.Preferences.Default.Get("CartItem", string.Empty);
                            if (!string.IsNullOrEmpty(cartitems) || cartitems != "[]")
                            {
                                List<Cart> CartItem = JsonSerializer.Deserialize<List<Cart>>(cartitems);
                                List<Cart> CartList = CartItem.Where(c => c.UserName == UserName).ToList();
                                List<Models.CartItem> CartItems = new List<Models.CartItem>();
                                foreach (var element in CartList)
                                {
                                    Models.CartItem CartItem1 = new Models.CartItem();
                                    CartItem1.itemid = element.productid;
                                    CartItem1.quantity = element.quantity;
                                    CartItems.Add(CartItem1);
                                }
                                // From here AlternateUser and RedeemUser are the same object, so
                                // the shipping changes below also change RedeemUser. A missing
                                // lastname or email becomes an empty string, and addresstype
                                // starts as "r".
                                AlternateUser = RedeemUser;
                                AlternateUser.lastname = string.IsNullOrEmpty(AlternateUser.lastname) ? string.Empty : AlternateUser.lastname;
                                AlternateUser.email = string.IsNullOrEmpty(AlternateUser.email) ? string.Empty : AlternateUser.email;
                                AlternateUser.addresstype = "r";
                                // Alternate fields are used only when chosen and the role is not
                                // "msrdsr". Every field except OptEmail must be non-empty and a
                                // state with text selected; otherwise an alert shows and checkout
                                // stops with the cart untouched.
                                if (IsOptionalAddress && AppConstants.Profile.values.currentrole != "msrdsr")
                                {
                                    if (!string.IsNullOrEmpty(OptFirstName)
                                        && !string.IsNullOrEmpty(OptAddress1)
                                        && !string.IsNullOrEmpty(OptAddress2)
                                        && !string.IsNullOrEmpty(OptCity)
                                        && !string.IsNullOrEmpty(OptCountry)
                                        && !string.IsNullOrEmpty(OptPostalCode)
                                        && SelectedState != null && !string.IsNullOrEmpty(SelectedState.text)
                                        && !string.IsNullOrEmpty(OptMobile)
                                        )
                                    {
                                        AlternateUser.firstname = OptFirstName;
                                        AlternateUser.address1 = OptAddress1;
                                        AlternateUser.address2 = OptAddress2;
                                        AlternateUser.city = OptCity;
                                        // Country is always sent as "IN", whatever OptCountry
                                        // holds. The state sent is the selected entry's value, not
                                        // its text, and addresstype becomes "o".
                                        AlternateUser.country = "IN";
                                        AlternateUser.postalcode = OptPostalCode;
                                        AlternateUser.state = SelectedState.value;
                                        AlternateUser.email = string.IsNullOrEmpty(OptEmail) ? string.Empty : OptEmail;
                                        AlternateUser.mobilenumber = OptMobile;
                                        AlternateUser.addresstype = "o";

                                    }
                                    else
                                    {
                                        UserDialogs.Instance.Alert(AppResources.CheckOutViewModelAlertAllfieldsmarked, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                                        return;
                                    }
                                }
                                // Any non-empty OptEmail overrides the shipping email, even when
                                // the profile address is the one shipped to.
                                if (!string.IsNullOrEmpty(OptEmail))
                                {
                                    AlternateUser.email = OptEmail;
                                }
                                try
                                {
                                    ServiceResponse? returndata = null;
                                    // The "msrdsr" role sends a request that also carries the user
                                    // name and the OTP stored under "RedeemOtp", which is empty if
                                    // none was saved. Other roles send only the program code,
                                    // token, cart and shipping.
                                    if (AppConstants.Profile.values.currentrole == "msrdsr")
                                    {
                                        var MSRDSRRedeemRequest = new RedeemMSRDSRResponse();
                                        MSRDSRRedeemRequest.username = UserName;
                                        MSRDSRRedeemRequest.programcode = ProgramCode;
                                        MSRDSRRedeemRequest.paxtoken = AppConstants.Profile.values.paxtoken;
                                        MSRDSRRedeemRequest.cart = CartItems;
                                        MSRDSRRedeemRequest.shipping = AlternateUser;
                                        string otpredeem = Microsoft.Maui.Storage.Preferences.Default.Get("RedeemOtp", string.Empty);
                                        MSRDSRRedeemRequest.otp = otpredeem;
                                        returndata = await App.redeemService.GetMSRDSRRedeemItem(MSRDSRRedeemRequest);
                                    }
                                    else
                                    {
                                        var RedeemRequest = new RedeemResponse();
                                        RedeemRequest.programcode = ProgramCode;
                                        RedeemRequest.paxtoken = AppConstants.Profile.values.paxtoken;
                                        RedeemRequest.cart = CartItems;
                                        RedeemRequest.shipping = AlternateUser;
                                        returndata = await App.redeemService.GetRedeemItem(RedeemRequest);
                                    }
                                // A non-OK status ends checkout with no message and leaves the
                                // stored cart unchanged.
                                if (returndata.StatusCode == HttpStatusCode.OK)
                                    {
                                        try
                                        {
                                            // The response is read as a SurveySubmissionResult,
                                            // and its values become the message on the success
                                            // page.
                                            SurveySubmissionResult ssresult = JsonSerializer.Deserialize<SurveySubmissionResult>(returndata.Content);
                                            if (ssresult.success)
                                            {
                                                // Removes this user's entries from the full stored
                                                // list and keeps other users' items. For example,
                                                // with 3 stored entries of which 2 are this user's,
                                                // 1 is saved back; if all 3 were, the key is
                                                // removed.
                                                foreach (var element in CartList)
                                                {
                                                    CartItem.Remove(element);
                                                }
                                                if (CartItem.Count == 0)
                                                {
                                                    Microsoft.Maui.Storage.Preferences.Remove("CartItem");
                                                }
                                                else
                                                {
                                                    var serializedObject2 = JsonSerializer.Serialize(CartItem);
                                                    Microsoft.Maui.Storage.Preferences.Default.Set("CartItem", serializedObject2);
                                                }
                                                // The success page gets the same program code and
                                                // user name, and its command moves on to the rewards
                                                // category page rather than returning here.
                                                await Application.Current.MainPage.Navigation.PushAsync(new CheckOutSuccessPage(ProgramCode, UserName, ssresult.values));
                                            }
                                            else
                                            {
                                                var errorobject = JsonSerializer.Deserialize<ErrorMessageResponse>(returndata.Content);
                                                Microsoft.Maui.Controls.DependencyService.Get<IToast>().ShowToastMsg(errorobject.error);
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                    }
                }
                }
                finally
                {
                    _isCheckingOut = false;
                }
            });
            return Observable.Return(Unit.Default);
        }
    }
}
