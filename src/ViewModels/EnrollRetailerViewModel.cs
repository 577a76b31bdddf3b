/*
 * Runs a retailer enrollment form: it loads picker lists from the profile service, holds each
 * entered value as a bindable property, and on the enroll command checks the values, copies them
 * into one EditProfile object and submits it. The constructor wires the back and enroll commands,
 * stores the program code, creates the EditProfile and starts SetUIComponents. SetUIComponents
 * fills the marital status, education, state, ID proof and account type lists one after another
 * behind a loading dialog. GetDistrictList fetches districts for one state. Submission runs on the
 * main thread in this order: Validation, SetUpdatedValues, stamping session and location data,
 * then the service call and, on success, navigation to the home page.
 */
using Acr.UserDialogs;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// The ReactiveObject base supplies RaiseAndSetIfChanged, so each property setter below
    /// notifies bound views only when the value actually changes.
    /// </summary>
    public class EnrollRetailerViewModel : ReactiveObject
    {
        public EnrollRetailerViewModel(string programcode)
        {
            // Each command wraps a method that queues its work on the main thread and returns at
            // once, so the command completes before any navigation or submission has happened.
            BackRedirectCommand = ReactiveCommand.Create(() => { this.ExecuteBackRedirectCommand(); });
            EnrollRetailerCommand = ReactiveCommand.Create(() => { this.ExecuteEnrollRetailerCommand(); });

            ProgramCode = programcode;
            // EditUser must exist before SetUIComponents or GetDistrictList runs: GetDistrictList
            // reads EditUser.s1district to preselect a district, and the enroll path writes every
            // form value into this object.
            EditUser = new EditProfile();
            // SetUIComponents is async void, so it runs synchronously only up to its first awaited
            // service call. The labels, -1 indexes and placeholder images are therefore set before
            // the constructor returns, while the lists arrive later and any failure stays inside
            // its own catch blocks.
            SetUIComponents();

        }

        #region [Properties]
        /// <summary>
        /// Validation requires exactly 10 characters, e.g. "98765" alerts and "9876543210" passes.
        /// </summary>
        string _mobileNo;
        public string MobileNo
        {
            get { return _mobileNo; }
            set { this.RaiseAndSetIfChanged(ref _mobileNo, value); }
        }
        /// <summary>
        /// Non-nullable, so a date the user never picks stays DateTime.MinValue, which Validation
        /// treats as not chosen.
        /// </summary>
        DateTime _userDOB;
        public DateTime UserDOB
        {
            get { return _userDOB; }
            set { this.RaiseAndSetIfChanged(ref _userDOB, value); }
        }
        /// <summary>
        /// Copied into EditUser.anniversarydate; Validation looks at it only when the selected
        /// marital status value is "1".
        /// </summary>
        DateTime? _userDOA;
        public DateTime? UserDOA
        {
            get { return _userDOA; }
            set { this.RaiseAndSetIfChanged(ref _userDOA, value); }
        }
        /// <summary>
        /// Validation requires exactly 12 characters.
        /// </summary>
        string _userAdharNo;
        public string UserAdharNo
        {
            get { return _userAdharNo; }
            set { this.RaiseAndSetIfChanged(ref _userAdharNo, value); }
        }
        /// <summary>
        /// Panlabel and Adharlabel are set in SetUIComponents from the profile's country name,
        /// choosing between the national ID and bkash number resource texts and the Aadhar and PAN
        /// card texts.
        /// </summary>
        string _panlabel;
        public string Panlabel
        {
            get { return _panlabel; }
            set { this.RaiseAndSetIfChanged(ref _panlabel, value); }
        }
        string _adharlabel;
        public string Adharlabel
        {
            get { return _adharlabel; }
            set { this.RaiseAndSetIfChanged(ref _adharlabel, value); }
        }
        string _panBtn;
        public string PanBtn
        {
            get { return _panBtn; }
            set { this.RaiseAndSetIfChanged(ref _panBtn, value); }
        }
        /// <summary>
        /// Must be non-empty and match the PAN pattern, which is the last check in Validation, e.g.
        /// "ABCDE1234F".
        /// </summary>
        string _userPANNo;
        public string UserPANNo
        {
            get { return _userPANNo; }
            set { this.RaiseAndSetIfChanged(ref _userPANNo, value); }
        }
        /// <summary>
        /// Replaced with a new collection by SetUIComponents when its lookup succeeds; otherwise it
        /// keeps its previous value, null at first.
        /// </summary>
        ObservableCollection<MaritalStatus> _maritalStatus;
        public ObservableCollection<MaritalStatus> MaritalStatus
        {
            get { return _maritalStatus; }
            set { this.RaiseAndSetIfChanged(ref _maritalStatus, value); }
        }
        /// <summary>
        /// Its string value is turned into a number with Convert.ToInt32 in SetUpdatedValues, and
        /// the value "1" makes the anniversary date required.
        /// </summary>
        MaritalStatus _selectedmaritalstatus;
        public MaritalStatus Selectedmaritalstatus
        {
            get { return _selectedmaritalstatus; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatus, value); }
        }
        /// <summary>
        /// This and the other picker indexes are set to -1 in SetUIComponents, meaning no item is
        /// selected.
        /// </summary>
        int _selectedmaritalstatusIndex;
        public int SelectedmaritalstatusIndex
        {
            get { return _selectedmaritalstatusIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value); }
        }
        /// <summary>
        /// Public backing field of EducationStatus; assigning it directly skips the change
        /// notification that the property setter raises.
        /// </summary>
        public ObservableCollection<Education> _educationStatus;
        public Education _selectededucation;
        public Education SelectedEducation
        {
            get { return _selectededucation; }
            set { this.RaiseAndSetIfChanged(ref _selectededucation, value); }
        }
        /// <summary>
        /// Recomputed in SetUpdatedValues from EditUser.s2maritalstatus: true only when that value
        /// is 1.
        /// </summary>
        bool _mrgAnniversaryVisible;
        public bool MrgAnniversaryVisible
        {
            get { return _mrgAnniversaryVisible; }
            set { this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value); }
        }
        int _selectedEducationIndex;
        public int SelectedEducationIndex
        {
            get { return _selectedEducationIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedEducationIndex, value); }
        }
        public ObservableCollection<Education> EducationStatus
        {
            get { return _educationStatus; }
            set { this.RaiseAndSetIfChanged(ref _educationStatus, value); }
        }
        public ObservableCollection<State> _state;
        public ObservableCollection<State> States
        {
            get { return _state; }
            set { this.RaiseAndSetIfChanged(ref _state, value); }
        }
        /// <summary>
        /// Validation requires a state, and its value is copied to EditUser.s1state.
        /// </summary>
        State _selectedState;
        public State SelectedState
        {
            get { return _selectedState; }
            set { this.RaiseAndSetIfChanged(ref _selectedState, value); }
        }
        int _selectedStateIndex;
        public int SelectedStateIndex
        {
            get { return _selectedStateIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedStateIndex, value); }
        }
        ObservableCollection<IDProof> _idProof;
        public ObservableCollection<IDProof> IDProof
        {
            get { return _idProof; }
            set { this.RaiseAndSetIfChanged(ref _idProof, value); }
        }
        ObservableCollection<AccountType> _accountType;
        public ObservableCollection<AccountType> AccountType
        {
            get { return _accountType; }
            set { this.RaiseAndSetIfChanged(ref _accountType, value); }
        }
        AccountType _accountTypeSelectedItem;
        public AccountType AccountTypeSelectedItem
        {
            get { return _accountTypeSelectedItem; }
            set { this.RaiseAndSetIfChanged(ref _accountTypeSelectedItem, value); }
        }
        int _accountTypeSelectedIndex;
        public int AccountTypeSelectedIndex
        {
            get { return _accountTypeSelectedIndex; }
            set { this.RaiseAndSetIfChanged(ref _accountTypeSelectedIndex, value); }
        }
        ObservableCollection<District> _districts;
        public ObservableCollection<District> Districts
        {
            get { return _districts; }
            set { this.RaiseAndSetIfChanged(ref _districts, value); }
        }
        /// <summary>
        /// Set by the picker or by GetDistrictList when EditUser already holds a district value;
        /// Validation requires it before submission.
        /// </summary>
        District _selectedDistrict;
        public District SelectedDistrict
        {
            get { return _selectedDistrict; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrict, value); }
        }
        /// <summary>
        /// GetDistrictList sets this to the position of SelectedDistrict, or to -1 when no district
        /// value matches.
        /// </summary>
        int _selectedDistrictIndex;
        public int SelectedDistrictIndex
        {
            get { return _selectedDistrictIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrictIndex, value); }
        }
        /// <summary>
        /// Kept as text and copied unparsed into permonthcounterpotentialforlubricant; Validation
        /// only checks that it is non-empty.
        /// </summary>
        string _lubricantCount;
        public string LubricantCount
        {
            get { return _lubricantCount; }
            set { this.RaiseAndSetIfChanged(ref _lubricantCount, value); }
        }
        string _championcode;
        public string Championcode
        {
            get { return _championcode; }
            set { this.RaiseAndSetIfChanged(ref _championcode, value); }
        }
        string _garageOwnerName;
        public string GarageOwnerName
        {

            get { return _garageOwnerName; }
            set { this.RaiseAndSetIfChanged(ref _garageOwnerName, value); }
        }
        string _shopOwnerName;
        public string ShopOwnerName
        {

            get { return _shopOwnerName; }
            set { this.RaiseAndSetIfChanged(ref _shopOwnerName, value); }
        }
        string _retailShopName;
        public string RetailShopName
        {

            get { return _retailShopName; }
            set { this.RaiseAndSetIfChanged(ref _retailShopName, value); }
        }
        string _addressLine1;
        public string AddressLine1
        {

            get { return _addressLine1; }
            set { this.RaiseAndSetIfChanged(ref _addressLine1, value); }
        }
        string _addressLine2;
        public string AddressLine2
        {

            get { return _addressLine2; }
            set { this.RaiseAndSetIfChanged(ref _addressLine2, value); }
        }
        string _shopCity;
        public string ShopCity
        {

            get { return _shopCity; }
            set { this.RaiseAndSetIfChanged(ref _shopCity, value); }
        }
        /// <summary>
        /// Tehsil and taluka are optional; SetUpdatedValues sends an empty string in place of null.
        /// </summary>
        string _shopTehsil;
        public string ShopTehsil
        {

            get { return _shopTehsil; }
            set { this.RaiseAndSetIfChanged(ref _shopTehsil, value); }
        }
        string _shopTaluka;
        public string ShopTaluka
        {

            get { return _shopTaluka; }
            set { this.RaiseAndSetIfChanged(ref _shopTaluka, value); }
        }
        /// <summary>
        /// Validation requires exactly six characters, e.g. "123456".
        /// </summary>
        string _shopPin;
        public string ShopPin
        {

            get { return _shopPin; }
            set { this.RaiseAndSetIfChanged(ref _shopPin, value); }
        }
        /// <summary>
        /// All four dependent fields are required by Validation; DependentDOB is sent as text
        /// through Convert.ToString.
        /// </summary>
        string _dependentYOS;
        public string DependentYOS
        {

            get { return _dependentYOS; }
            set { this.RaiseAndSetIfChanged(ref _dependentYOS, value); }
        }
        string _dependentName;
        public string DependentName
        {

            get { return _dependentName; }
            set { this.RaiseAndSetIfChanged(ref _dependentName, value); }
        }
        string _dependentGarage;
        public string DependentGarage
        {

            get { return _dependentGarage; }
            set { this.RaiseAndSetIfChanged(ref _dependentGarage, value); }
        }
        DateTime? _dependentDOB;
        public DateTime? DependentDOB
        {
            get { return _dependentDOB; }
            set { this.RaiseAndSetIfChanged(ref _dependentDOB, value); }
        }
        /// <summary>
        /// Each image property starts as "placeholder.jpg", which the implicit string conversion
        /// turns into a file image source. The image data that is actually submitted lives in
        /// string fields on EditUser, which Validation checks separately.
        /// </summary>
        ImageSource _profilePicture;
        public ImageSource ProfilePicture
        {
            get { return _profilePicture; }
            set { this.RaiseAndSetIfChanged(ref _profilePicture, value); }
        }
        ImageSource _aahadarPicture;
        public ImageSource AadharPicture
        {
            get { return _aahadarPicture; }
            set { this.RaiseAndSetIfChanged(ref _aahadarPicture, value); }
        }
        ImageSource _pANPicture;
        public ImageSource PANPicture
        {
            get { return _pANPicture; }
            set { this.RaiseAndSetIfChanged(ref _pANPicture, value); }
        }
        ImageSource _shopPicture;
        public ImageSource ShopPicture
        {
            get { return _shopPicture; }
            set { this.RaiseAndSetIfChanged(ref _shopPicture, value); }
        }
        ImageSource _withMSRDSRPicture;
        public ImageSource WithMSRDSRPicture
        {
            get { return _withMSRDSRPicture; }
            set { this.RaiseAndSetIfChanged(ref _withMSRDSRPicture, value); }
        }

        /// <summary>
        /// Copied from AppConstants.NotificationCount when the view model is built; the badge shows
        /// only for counts above zero, e.g. 0 hides it and 3 shows "3".
        /// </summary>
        string _notificationCount;
        public string NotificationCount
        {
            get { return _notificationCount; }
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }

        bool _notificationCountVisible;
        public bool NotificationCountVisible
        {
            get { return _notificationCountVisible; }
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }
        #endregion

        #region [Commands]
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> EnrollRetailerCommand { get; }
        #endregion

        #region [Feilds]
        /// <summary>
        /// Passed to GetDistrict, stamped onto EditUser.programcode and handed to HomePage after a
        /// successful enrollment.
        /// </summary>
        public string ProgramCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Collects all submitted data: form values from SetUpdatedValues, plus the session token,
        /// uuid and location stamped in ExecuteEnrollRetailerCommand.
        /// </summary>
        public EditProfile EditUser { get; set; }
        #endregion

        /// <summary>
        /// Prepares the form once, behind a loading dialog that the finally block removes. Each of
        /// the five lookups sits in its own try block, so one failing call still lets the later
        /// ones run. The calls are awaited in sequence, not in parallel.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;
                // Only the exact text "Bangladesh" switches the labels, since string equality here
                // is case-sensitive.
                Adharlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextNationalID : AppResources.InternalCSPageTextAadharCardNo;
                Panlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextBkashNumber : AppResources.InternalCSPageTextPANCardNo;

                // A value of -1 leaves each picker empty until the user chooses.
                SelectedEducationIndex = -1;
                SelectedmaritalstatusIndex = -1;
                SelectedStateIndex = -1;
                SelectedDistrictIndex = -1;
                AccountTypeSelectedIndex = -1;

                ProfilePicture = "placeholder.jpg";
                AadharPicture = "placeholder.jpg";
                PANPicture = "placeholder.jpg";
                ShopPicture = "placeholder.jpg";
                WithMSRDSRPicture = "placeholder.jpg";
                try
                {
                    // Lookup pattern used for all five lists. On HTTP 200 the body is parsed as a
                    // typed response: success fills the collection, otherwise the same body is
                    // parsed again as an error and shown as a toast. Any other status code shows
                    // nothing, and exceptions are swallowed by the empty catch.
                    ServiceResponse response = await App.profileService.GetMaritalStatus();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var statuesResult = JsonSerializer.Deserialize<MaritalStatusResponse>(response.Content);
                        if (statuesResult.success)
                        {
                            MaritalStatus = new ObservableCollection<MaritalStatus>(statuesResult.values);
                        }
                        else
                        {
                            var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Same pattern as above, for education levels.
                try
                {
                    ServiceResponse response = await App.profileService.GetEducation();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var statuesResult = JsonSerializer.Deserialize<EducationResponse>(response.Content);
                        if (statuesResult.success)
                        {
                            EducationStatus = new ObservableCollection<Education>(statuesResult.values);
                        }
                        else
                        {
                            var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Fills States only; districts are loaded per state through GetDistrictList, not
                // here.
                try
                {
                    ServiceResponse response = await App.profileService.GetState();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var statusResult = JsonSerializer.Deserialize<StateRespone>(response.Content);
                        if (statusResult.success)
                        {
                            States = new ObservableCollection<State>(statusResult.values);
                        }
                        else
                        {
                            var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Same pattern, for ID proof types.
                try
                {
                    ServiceResponse response = await App.profileService.GetIDProof();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var statuesResult = JsonSerializer.Deserialize<IDProofResponse>(response.Content);
                        if (statuesResult.success)
                        {
                            IDProof = new ObservableCollection<IDProof>(statuesResult.values);
                        }
                        else
                        {
                            var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Account types; the chosen item's value becomes EditUser.s1accounttype in
                // SetUpdatedValues.
                try
                {
                    ServiceResponse response = await App.profileService.GetAccountType();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var statuesResult = JsonSerializer.Deserialize<AccountTypeResponse>(response.Content);
                        if (statuesResult.success)
                        {
                            AccountType = new ObservableCollection<AccountType>(statuesResult.values);
                        }
                        else
                        {
                            var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when reading the profile or a service call throws, so the loading
                // overlay is removed on every path.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Loads the districts of one state and, if EditUser already carries a district value,
        /// selects it again. It is public and async void, so callers cannot await it. Errors are
        /// swallowed, and a failed call leaves the previous Districts list in place.
        /// </summary>
        public async void GetDistrictList(int stateId)
        {
            try
            {
                ServiceResponse response = await App.profileService.GetDistrict(ProgramCode, stateId);
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var districtResult = JsonSerializer.Deserialize<DistrictResponse>(response.Content);
                    if (districtResult.success)
                    {
                        Districts = new ObservableCollection<District>(districtResult.values);
                        if (!string.IsNullOrEmpty(EditUser.s1district))
                        {
                            // Example: s1district "12" with a matching item at position 3 gives
                            // index 3. With no match, FirstOrDefault yields null and IndexOf(null)
                            // returns -1, which clears the picker.
                            SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
                            SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
                        }
                    }
                    else
                    {
                        var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorResult.error);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the form into EditUser just before submission. It must run only after Validation
        /// has passed, which ensures SelectedState and SelectedDistrict are set when they are read
        /// further down.
        /// </summary>
        void SetUpdatedValues()
        {
            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            EditUser.anniversarydate = UserDOA;
            // A null or empty Aadhar or PAN number is sent as an empty string, not null.
            EditUser.adharcardno = !string.IsNullOrEmpty(UserAdharNo) ? UserAdharNo : string.Empty;
            EditUser.pancardno = !string.IsNullOrEmpty(UserPANNo) ? UserPANNo : string.Empty;
            if (SelectedEducation != null)
            {
                // Convert.ToInt32 turns the picker's string value into a number, e.g. "2" becomes
                // 2. A non-numeric value throws FormatException, which the caller's catch shows as
                // an alert. With nothing selected, the previous s2education stays.
                EditUser.s2education = Convert.ToInt32(SelectedEducation.value);
            }
            if (Selectedmaritalstatus != null)
            {
                EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value);
            }
            if (SelectedState != null)
            {
                EditUser.s1state = SelectedState.value;
            }
            if (SelectedDistrict != null)
            {
                EditUser.s1district = SelectedDistrict.value;
            }
            if (AccountTypeSelectedItem != null)
            {
                EditUser.s1accounttype = AccountTypeSelectedItem.value;
            }
            // Text fields are copied as they are, so null entries stay null here; Validation has
            // already required most of them.
            EditUser.permonthcounterpotentialforlubricant = LubricantCount;
            EditUser.s1championcode = Championcode;
            EditUser.s1shopownersname = ShopOwnerName;
            EditUser.s1retailshopname = RetailShopName;
            EditUser.s1address1 = AddressLine1;
            EditUser.s1address2 = AddressLine2;
            EditUser.s1city = ShopCity;
            EditUser.s1district = SelectedDistrict.value;
            EditUser.s1state = SelectedState.value;
            EditUser.ShopTehsil = !string.IsNullOrEmpty(ShopTehsil) ? ShopTehsil : string.Empty;
            EditUser.ShopTaluka = !string.IsNullOrEmpty(ShopTaluka) ? ShopTaluka : string.Empty;
            EditUser.s1pincode = ShopPin;
            // Convert.ToString formats the date in the current culture; a null date would become
            // an empty string.
            EditUser.dependentDateOfBirth = Convert.ToString(DependentDOB);
            EditUser.yearsOfService = DependentYOS;
            EditUser.dependentName = DependentName;
            EditUser.dependentInGarage = DependentGarage;
            // The anniversary field applies only to marital status 1. The block below reapplies
            // UserDOA only when it is set and is not DateTime.MinValue.
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1 ? true : false;
            if (MrgAnniversaryVisible)
            {
                if (UserDOA != null)
                    if (!(this.UserDOA == DateTime.MinValue))
                    {
                        EditUser.anniversarydate = UserDOA;
                    }
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure: it shows one alert for
        /// that field and returns false, so the user fixes one problem per tap. Image checks look
        /// at the bound ImageSource properties and at the string fields on EditUser. The PAN
        /// pattern check runs last and decides the result.
        /// </summary>
        bool Validation()
        {

            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertMobileNumber);
                return false;
            }
            if (!string.IsNullOrEmpty(MobileNo) && MobileNo.Length != 10)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPleaseenter);
                return false;
            }
            // DateTime.MinValue is the untouched default of the non-nullable date, so it means no
            // birth date was picked.
            if (UserDOB == DateTime.MinValue)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertDateofBirth);
                return false;
            }
            if (Selectedmaritalstatus == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertMaritalStatus);
                return false;
            }
            // Marital status value "1" makes the anniversary date mandatory, the same value that
            // makes SetUpdatedValues show the anniversary field.
            if (Selectedmaritalstatus != null && Selectedmaritalstatus.value == "1")
            {
                if (UserDOA == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertAnniversaryDate);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(ShopCity))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertCity);
                return false;
            }
            if (string.IsNullOrEmpty(AddressLine1))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertShopAddress1);
                return false;
            }
            if (string.IsNullOrEmpty(AddressLine2))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertShopAddress2);
                return false;
            }
            if (SelectedEducation == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertEducation);
                return false;
            }
            if (string.IsNullOrEmpty(DependentGarage))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertDependentin);
                return false;
            }
            if (string.IsNullOrEmpty(DependentName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertDependentName);
                return false;
            }
            if (string.IsNullOrEmpty(DependentYOS))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertYearsOf);
                return false;
            }
            // The dependent's date is nullable, so both null and DateTime.MinValue count as not
            // picked.
            if (DependentDOB == null || DependentDOB == DateTime.MinValue)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertDependentDate);
                return false;
            }
            if (string.IsNullOrEmpty(LubricantCount))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPermonth);
                return false;
            }
            if (string.IsNullOrEmpty(RetailShopName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertRetailShop);
                return false;
            }
            if (SelectedState == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertStateis);
                return false;
            }
            if (SelectedDistrict == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertDistrict);
                return false;
            }
            if (string.IsNullOrEmpty(UserAdharNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertAadharnumber);
                return false;
            }
            // Example: a 12-character value passes, while an 11-character one shows the
            // valid-Aadhar alert.
            if (!string.IsNullOrEmpty(UserAdharNo) && UserAdharNo.Length != 12)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertvalidAadhar);
                return false;
            }
            if (string.IsNullOrEmpty(UserPANNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPannumber);
                return false;
            }
            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPinCode);
                return false;
            }
            if (!string.IsNullOrEmpty(ShopPin) && ShopPin.Length != 6)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertvalidPinCode);
                return false;
            }
            // Validation for image
            if (ProfilePicture == ImageSource.FromFile("placeholder.jpg"))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertYourphoto);
                return false;
            }
            if (AadharPicture == ImageSource.FromFile("placeholder.jpg"))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertAadharphoto);
                return false;
            }
            if (PANPicture == ImageSource.FromFile("placeholder.jpg"))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPanphoto);
                return false;
            }
            if (ShopPicture == ImageSource.FromFile("placeholder.jpg"))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertShopphoto);
                return false;
            }
            // These image strings on EditUser are not assigned anywhere in this class, so the code
            // that collects the pictures must store them before Validation can pass.
            if (string.IsNullOrEmpty(EditUser.picWithMsrDsr))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPicMSRDSR);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.photo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertYourphoto);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.adharcardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertAadharCard);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.pancardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertPanCard);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.shopphoto))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertGaragePhoto);
                return false;
            }
            if (!string.IsNullOrEmpty(UserPANNo))
            {
                // Example: "ABCDE1234F" matches five letters, four digits and a letter;
                // "ABCD1234F" does not match and shows the invalid-PAN alert.
                bool isValid = Regex.IsMatch(UserPANNo, "([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");
                if (!isValid)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollRetailerViewModelAlertvalidPAN);
                }
                // As the final check, the pattern result becomes the result of Validation.
                return isValid;
            }
            return true;
        }

        /// <summary>
        /// Handles the enroll command. All work is queued on the main thread, and the method
        /// returns an already completed observable at once, so that return value says nothing about
        /// whether enrollment succeeded.
        /// </summary>
        [Obsolete]
        IObservable<Unit> ExecuteEnrollRetailerCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // A failed Validation has already shown its alert, so nothing else happens and the
                // loading dialog is never shown.
                if (Validation())
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading("Loading");
                        // Must run after Validation and before the stamps below, so the form
                        // values are in EditUser when it is sent.
                        SetUpdatedValues();

                        EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
                        // A new GUID on each submit, so repeated taps send different uuid values.
                        EditUser.uuid = Guid.NewGuid().ToString();
                        EditUser.programcode = ProgramCode;
                        // App.latitude and App.longitude are sent as text in the current culture's
                        // number format.
                        EditUser.Latitude = Convert.ToString(App.latitude);
                        EditUser.Longitude = Convert.ToString(App.longitude);
                        var result = await App.profileService.SubmitRetailerEnroll(EditUser);
                        // A non-200 response falls through with no message; only the loading
                        // dialog is hidden.
                        if (result.StatusCode == HttpStatusCode.OK)
                        {
                            var enrollRes = JsonSerializer.Deserialize<SurveySubmissionResult>(result.Content);
                            if (enrollRes.success)
                            {
                                // Pushes HomePage onto the navigation stack, leaving this page
                                // beneath it, then shows the success popup with the text from
                                // enrollRes.values.
                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(this.ProgramCode));
                                Application.Current.MainPage.ShowPopup(new SuccessAlertPopup(enrollRes.values));
                            }
                            else
                            {
                                // When success is false, the same body is parsed again as an error
                                // object and its text is shown in an alert, not a toast.
                                var errorResult = JsonSerializer.Deserialize<ErrorMessageResponse>(result.Content);
                                UserDialogs.Instance.Alert(errorResult.error);

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a parse failure in SetUpdatedValues or in the
                        // response, is shown as an alert with its message.
                        UserDialogs.Instance.Alert(ex.Message);
                    }
                    finally
                    {
                        // Runs on every path inside the validated branch, so the dialog shown
                        // before SetUpdatedValues is always removed.
                        UserDialogs.Instance.HideLoading();

                    }
                }
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Pops this page with animation on the main thread, and returns before the pop completes.
        /// </summary>
        IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync(true);
            });
            return Observable.Return(Unit.Default);
        }
    }
}
