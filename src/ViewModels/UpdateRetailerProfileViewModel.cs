/*
 * Loads a retailer's saved profile from App.profileService, shows it in bindable properties and
 * pick lists, checks the edited values and sends them back. The constructor starts SetUIComponents
 * without waiting for it. That method first fetches the saved record into EditUser, then loads the
 * marital status, education, state, ID proof and account type lists one after another, using
 * EditUser to preselect matching entries; GetDistrictList fills districts for a state. EditUser is
 * the shared record: it is read while loading, checked by PANValidation, written by
 * SetUpdatedValues and submitted by ExecuteRetailerProfileUpdateCommand. Field labels and required
 * numbers depend on the country name in AppConstants.Profile.
 */
using System;
using System.IO;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using DormeDex.Models;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;
using System.Linq;
using Microsoft.Maui.Controls;
using DormeDex.DependencyServices;
using DormeDex.Resources.String;
using System.Collections.ObjectModel;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// Field-backed properties notify through RaiseAndSetIfChanged, which stores the value and
    /// raises a change only when the new value differs from the old one. The auto-properties
    /// ProgramCode, UserName, EditUser, AdharMandatory and PanMandatory raise no change
    /// notification when they are assigned.
    /// </summary>
    public class UpdateRetailerProfileViewModel : ReactiveObject
    {
        private string _mobileNo;
        public string MobileNo
        {
            get => _mobileNo;
            set => this.RaiseAndSetIfChanged(ref _mobileNo, value);
        }

        private DateTime _userDOB;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue, which the submit handler treats as
        /// not entered.
        /// </summary>
        public DateTime UserDOB
        {
            get => _userDOB;
            set => this.RaiseAndSetIfChanged(ref _userDOB, value);
        }

        private DateTime? _userDOA;
        /// <summary>
        /// Loading writes default(DateTime) here instead of null when the saved record has no date.
        /// The submit handler rejects that value when the chosen marital status value is "1".
        /// </summary>
        public DateTime? UserDOA
        {
            get => _userDOA;
            set => this.RaiseAndSetIfChanged(ref _userDOA, value);
        }

        private string _userAdharNo;
        public string UserAdharNo
        {
            get => _userAdharNo;
            set => this.RaiseAndSetIfChanged(ref _userAdharNo, value);
        }

        private string _panlabel;
        public string Panlabel
        {
            get => _panlabel;
            set => this.RaiseAndSetIfChanged(ref _panlabel, value);
        }

        private string _adharlabel;
        public string Adharlabel
        {
            get => _adharlabel;
            set => this.RaiseAndSetIfChanged(ref _adharlabel, value);
        }

        private string _panBtn;
        public string PanBtn
        {
            get => _panBtn;
            set => this.RaiseAndSetIfChanged(ref _panBtn, value);
        }

        private string _userPANNo;
        public string UserPANNo
        {
            get => _userPANNo;
            set => this.RaiseAndSetIfChanged(ref _userPANNo, value);
        }

        private ObservableCollection<MaritalStatus> _maritalStatus;
        /// <summary>
        /// Replaced as a whole when the marital status service answers. The preselected entry is
        /// the one whose value string equals EditUser.s2maritalstatus converted to a string.
        /// </summary>
        public ObservableCollection<MaritalStatus> MaritalStatus
        {
            get => _maritalStatus;
            set => this.RaiseAndSetIfChanged(ref _maritalStatus, value);
        }

        private MaritalStatus _selectedmaritalstatus;
        public MaritalStatus Selectedmaritalstatus
        {
            get => _selectedmaritalstatus;
            set => this.RaiseAndSetIfChanged(ref _selectedmaritalstatus, value);
        }

        private int _selectedmaritalstatusIndex;
        /// <summary>
        /// Set from IndexOf on the loaded list, so it is -1 when the saved value has no matching
        /// entry. The same holds for the education, state, account type and district index
        /// properties.
        /// </summary>
        public int SelectedmaritalstatusIndex
        {
            get => _selectedmaritalstatusIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value);
        }
        private bool _mrgAnniversaryVisible;
        /// <summary>
        /// True when the saved marital status equals 1. SetUpdatedValues recomputes it after
        /// copying the chosen status.
        /// </summary>
        public bool MrgAnniversaryVisible
        {
            get => _mrgAnniversaryVisible;
            set => this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value);
        }
        // Education
        public ObservableCollection<Education> _educationStatus;
        /// <summary>
        /// Filled by the education request. Its selection is matched the same way as marital
        /// status, using EditUser.s2education.
        /// </summary>
        public ObservableCollection<Education> EducationStatus
        {
            get => _educationStatus;
            set => this.RaiseAndSetIfChanged(ref _educationStatus, value);
        }
        public Education _selectededucation;
        public Education SelectedEducation
        {
            get => _selectededucation;
            set => this.RaiseAndSetIfChanged(ref _selectededucation, value);
        }

        private int _selectedEducationIndex;
        public int SelectedEducationIndex
        {
            get => _selectedEducationIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedEducationIndex, value);
        }

        public ObservableCollection<State> _state;
        /// <summary>
        /// States are matched against EditUser.s1state as plain strings, and a match also starts
        /// the district load for that state.
        /// </summary>
        public ObservableCollection<State> States
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }
        private State _selectedState;
        public State SelectedState
        {
            get => _selectedState;
            set => this.RaiseAndSetIfChanged(ref _selectedState, value);
        }
        private int _selectedStateIndex;
        public int SelectedStateIndex
        {
            get => _selectedStateIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedStateIndex, value);
        }
        private ObservableCollection<IDProof> _idProof;
        /// <summary>
        /// Loaded from the ID proof service and only stored; nothing in this class selects an entry
        /// or reads it back.
        /// </summary>
        public ObservableCollection<IDProof> IDProof
        {
            get => _idProof;
            set => this.RaiseAndSetIfChanged(ref _idProof, value);
        }
        /// <summary>
        /// Set once by the constructor and sent with the saved-profile request, every district
        /// request and the submission.
        /// </summary>
        public string ProgramCode { get; set; }

        private ObservableCollection<AccountType> _accountType;
        /// <summary>
        /// Preselected only when EditUser.s1accounttype is non-empty. It is copied back on submit
        /// only when an item is selected.
        /// </summary>
        public ObservableCollection<AccountType> AccountType
        {
            get => _accountType;
            set => this.RaiseAndSetIfChanged(ref _accountType, value);
        }
        private AccountType _accountTypeSelectedItem;
        public AccountType AccountTypeSelectedItem
        {
            get => _accountTypeSelectedItem;
            set => this.RaiseAndSetIfChanged(ref _accountTypeSelectedItem, value);
        }
        private int _accountTypeSelectedIndex;
        public int AccountTypeSelectedIndex
        {
            get => _accountTypeSelectedIndex;
            set => this.RaiseAndSetIfChanged(ref _accountTypeSelectedIndex, value);
        }

        private ObservableCollection<District> _districts;
        /// <summary>
        /// Replaced by each GetDistrictList response, so it always reflects the last state whose
        /// request finished.
        /// </summary>
        public ObservableCollection<District> Districts
        {
            get => _districts;
            set => this.RaiseAndSetIfChanged(ref _districts, value);
        }
        private District _selectedDistrict;
        public District SelectedDistrict
        {
            get => _selectedDistrict;
            set => this.RaiseAndSetIfChanged(ref _selectedDistrict, value);
        }
        private int _selectedDistrictIndex;
        public int SelectedDistrictIndex
        {
            get => _selectedDistrictIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedDistrictIndex, value);
        }

        private string _lubricantCount;
        /// <summary>
        /// Kept as text and only checked for being non-empty before submit.
        /// </summary>
        public string LubricantCount
        {
            get => _lubricantCount;
            set => this.RaiseAndSetIfChanged(ref _lubricantCount, value);
        }
        private string _championcode;
        public string Championcode
        {
            get => _championcode;
            set => this.RaiseAndSetIfChanged(ref _championcode, value);
        }
        private string _garageOwnerName;
        public string GarageOwnerName
        {
            get => _garageOwnerName;
            set => this.RaiseAndSetIfChanged(ref _garageOwnerName, value);
        }
        private string _shopOwnerName;
        public string ShopOwnerName
        {
            get => _shopOwnerName;
            set => this.RaiseAndSetIfChanged(ref _shopOwnerName, value);
        }
        private string _retailShopName;
        public string RetailShopName
        {
            get => _retailShopName;
            set => this.RaiseAndSetIfChanged(ref _retailShopName, value);
        }
        private string _addressLine1;
        public string AddressLine1
        {
            get => _addressLine1;
            set => this.RaiseAndSetIfChanged(ref _addressLine1, value);
        }
        private string _addressLine2;
        public string AddressLine2
        {
            get => _addressLine2;
            set => this.RaiseAndSetIfChanged(ref _addressLine2, value);
        }
        private string _shopCity;
        public string ShopCity
        {
            get => _shopCity;
            set => this.RaiseAndSetIfChanged(ref _shopCity, value);
        }
        private string _shopTehsil;
        public string ShopTehsil
        {
            get => _shopTehsil;
            set => this.RaiseAndSetIfChanged(ref _shopTehsil, value);
        }
        private string _shopTaluka;
        public string ShopTaluka
        {
            get => _shopTaluka;
            set => this.RaiseAndSetIfChanged(ref _shopTaluka, value);
        }
        private string _shopPin;
        public string ShopPin
        {
            get => _shopPin;
            set => this.RaiseAndSetIfChanged(ref _shopPin, value);
        }
        private string _dependentYOS;
        public string DependentYOS
        {
            get => _dependentYOS;
            set => this.RaiseAndSetIfChanged(ref _dependentYOS, value);
        }
        /// <summary>
        /// Used only as the key for the saved-profile request in SetUIComponents.
        /// </summary>
        public string UserName { get; set; }
        private string _dependentName;
        public string DependentName
        {
            get => _dependentName;
            set => this.RaiseAndSetIfChanged(ref _dependentName, value);
        }
        private string _dependentGarage;
        public string DependentGarage
        {
            get => _dependentGarage;
            set => this.RaiseAndSetIfChanged(ref _dependentGarage, value);
        }
        private DateTime? _dependentDOB;
        public DateTime? DependentDOB
        {
            get => _dependentDOB;
            set => this.RaiseAndSetIfChanged(ref _dependentDOB, value);
        }
        /// <summary>
        /// Starts as a new, empty EditProfile, so the list-loading sections can read it even when
        /// the profile request fails. After a successful load it is the service's record, and that
        /// same object is filled by SetUpdatedValues and submitted.
        /// </summary>
        public EditProfile EditUser { get; set; }

        // Profile
        private ImageSource _profilePicture;
        /// <summary>
        /// The image properties are for display only. Each holds either a stream source built from
        /// a base64 string on EditUser or the placeholder file. Validation reads the strings on
        /// EditUser, not these sources.
        /// </summary>
        public ImageSource ProfilePicture
        {
            get => _profilePicture;
            set => this.RaiseAndSetIfChanged(ref _profilePicture, value);
        }
        // Aahadar
        private ImageSource _aahadarPicture;
        public ImageSource AadharPicture
        {
            get => _aahadarPicture;
            set => this.RaiseAndSetIfChanged(ref _aahadarPicture, value);
        }
        // PAN
        private ImageSource _pANPicture;
        public ImageSource PANPicture
        {
            get => _pANPicture;
            set => this.RaiseAndSetIfChanged(ref _pANPicture, value);
        }

        private ImageSource _shopPicture;
        public ImageSource ShopPicture
        {
            get => _shopPicture;
            set => this.RaiseAndSetIfChanged(ref _shopPicture, value);
        }

        private ImageSource _withMSRDSRPicture;
        public ImageSource WithMSRDSRPicture
        {
            get => _withMSRDSRPicture;
            set => this.RaiseAndSetIfChanged(ref _withMSRDSRPicture, value);
        }

        // Notification
        private string _notificationCount;
        /// <summary>
        /// Copied once from AppConstants while loading. The badge is visible only when that count
        /// is above zero.
        /// </summary>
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
        /// <summary>
        /// Each command wraps a private method whose returned observable the lambda discards. The
        /// real work is queued on the main thread, so a command completes before its navigation or
        /// submission has run.
        /// </summary>
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        // Submit Button
        public ReactiveCommand<Unit, Unit> RetailerProfileUpdateCommand { get; }
        /// <summary>
        /// AdharMandatory is false only for Nepal, and PANValidation reads it. PanMandatory is true
        /// only for Nepal.
        /// </summary>
        public bool AdharMandatory { get; set; }
        public bool PanMandatory { get; set; }

        /// <summary>
        /// ProgramCode and UserName must be set before SetUIComponents runs, because its first
        /// request uses both. SetUIComponents is async void, so the constructor returns at its
        /// first await and the properties fill in afterwards.
        /// </summary>
        public UpdateRetailerProfileViewModel(string programcode, string userName)
        {
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            RetailerProfileUpdateCommand = ReactiveCommand.Create(() => { ExecuteRetailerProfileUpdateCommand(); });
            ProgramCode = programcode;
            UserName = userName;
            EditUser = new EditProfile();
            SetUIComponents();
        }

        /// <summary>
        /// Runs six sections in a fixed order, each in its own try/catch. A failed request or bad
        /// JSON in one section does not stop the others, and any exception raised there is dropped
        /// without a message. The profile section goes first because the later sections pick their
        /// preselected items from EditUser. The loading dialog opened here is closed in the outer
        /// finally once every section has ended.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                // Taken from the shared AppConstants value rather than requested, so it shows the
                // count known when the screen opened.
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;
                //Profile Components
                try
                {
                    // The country name selects the resource strings. "Bangladesh" changes both ID
                    // labels; "Nepal" changes the scan button text and which of the two numbers is
                    // required.
                    Adharlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? DormeDex.Resources.String.AppResources.InternalCSPageTextNationalID : DormeDex.Resources.String.AppResources.InternalCSPageTextAadharCardNo;
                    Panlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? DormeDex.Resources.String.AppResources.InternalCSPageTextBkashNumber : DormeDex.Resources.String.AppResources.InternalCSPageTextPANCardNo;
                    PanBtn = AppConstants.Profile.values.countryname == "Nepal" ? DormeDex.Resources.String.AppResources.InternalCSPageTextCitizenshipNumberScannedCopy : DormeDex.Resources.String.AppResources.InternalCSPageTextPanCardScanCopy;
                    PanMandatory = AppConstants.Profile.values.countryname == "Nepal" ? true : false;
                    AdharMandatory = (AppConstants.Profile.values.countryname == "Nepal") ? false : true;

                    // A status other than OK skips the whole profile block silently. EditUser then
                    // stays the empty record created in the constructor.
                    ServiceResponse editResponse = await App.profileService.GetEditProfile(UserName, ProgramCode);
                    if (editResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        try
                        {
                            // The success flag decides whether the same content is used as the
                            // profile record or read again as an error payload.
                            EditProfileResponse editresponsedata = JsonSerializer.Deserialize<EditProfileResponse>(editResponse.Content);
                            if (editresponsedata.success)
                            {
                                EditUser = editresponsedata.values;
                                MobileNo = EditUser.s2mobileno ?? EditUser.s2mobileno;
                                UserDOB = EditUser.s2dateofbirth;
                                // A missing date is stored as DateTime.MinValue, not null. That is
                                // the value the submit check for married users compares against.
                                UserDOA = EditUser.anniversarydate != null ? EditUser.anniversarydate : default(DateTime);
                                UserAdharNo = EditUser.adharcardno ?? EditUser.adharcardno;
                                UserPANNo = EditUser.pancardno ?? EditUser.pancardno;
                                // Starts a district load from the saved state, converted to an
                                // int, when a saved district exists. The state section starts it
                                // again later. Each call replaces Districts whenever its response
                                // arrives, and neither call is awaited.
                                if (!string.IsNullOrEmpty(EditUser.s1district))
                                {
                                    GetDistrictList(Convert.ToInt32(EditUser.s1state));
                                }
                                // For example, a saved status of 1 shows the anniversary field;
                                // any other value hides it.
                                MrgAnniversaryVisible = EditUser.s2maritalstatus == 1 ? true:false;
                                LubricantCount = EditUser.permonthcounterpotentialforlubricant ?? EditUser.permonthcounterpotentialforlubricant;
                                Championcode = EditUser.s1championcode ?? EditUser.s1championcode;
                                GarageOwnerName = EditUser.s1garageownername ?? EditUser.s1garageownername;
                                ShopOwnerName = EditUser.s1shopownersname ?? EditUser.s1shopownersname;
                                RetailShopName = EditUser.s1retailshopname ?? EditUser.s1retailshopname;
                                AddressLine1 = EditUser.s1address1 ?? EditUser.s1address1;
                                AddressLine2 = EditUser.s1address2 ?? EditUser.s1address2;
                                ShopCity = EditUser.s1city ?? EditUser.s1city;
                                ShopTehsil = EditUser.ShopTehsil ?? EditUser.ShopTehsil;
                                ShopTaluka = EditUser.ShopTaluka ?? EditUser.ShopTaluka;
                                ShopPin = EditUser.s1pincode ?? EditUser.s1pincode;
                                // Convert.ToDateTime parses with the current culture. A string it
                                // cannot parse throws, and the catch below then skips every later
                                // assignment in this block, including the images.
                                DependentDOB = string.IsNullOrEmpty(EditUser.dependentDateOfBirth) == false ? Convert.ToDateTime(EditUser.dependentDateOfBirth) : (DateTime?)null;
                                DependentYOS = !string.IsNullOrEmpty(EditUser.yearsOfService) ? EditUser.yearsOfService : string.Empty;
                                DependentName = !string.IsNullOrEmpty(EditUser.dependentName) ? EditUser.dependentName : string.Empty;
                                DependentGarage = !string.IsNullOrEmpty(EditUser.dependentInGarage) ? EditUser.dependentInGarage : string.Empty;
                                // An empty string or the text "No Image Data" means no image, so
                                // the placeholder is shown. Otherwise the base64 is decoded once,
                                // and the factory makes a new MemoryStream over the same bytes
                                // each time the source is read, so the image can load more than
                                // once.
                                if (!string.IsNullOrEmpty(EditUser.photo) && EditUser.photo != "No Image Data")
                                {
                                    // Invalid base64 throws FormatException here. The catch then
                                    // leaves this image and all images after it unset.
                                    Byte[] Base64Stream = System.Convert.FromBase64String(EditUser.photo);
                                    ProfilePicture = ImageSource.FromStream(() => { return new MemoryStream(Base64Stream); });
                                }
                                else
                                {
                                    // The string is converted implicitly into a file image source
                                    // for the bundled placeholder.
                                    ProfilePicture = "placeholder.jpg";
                                }
                                if (!string.IsNullOrEmpty(EditUser.adharcardscannedcopy) && EditUser.adharcardscannedcopy != "No Image Data")
                                {
                                    Byte[] Base64aadhar = System.Convert.FromBase64String(EditUser.adharcardscannedcopy);
                                    AadharPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64aadhar); });
                                }
                                else
                                {
                                    AadharPicture = "placeholder.jpg";
                                }
                                if (!string.IsNullOrEmpty(EditUser.pancardscannedcopy) && EditUser.pancardscannedcopy != "No Image Data")
                                {
                                    Byte[] Base64Pan = System.Convert.FromBase64String(EditUser.pancardscannedcopy);
                                    PANPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64Pan); });
                                }
                                else
                                {
                                    PANPicture = "placeholder.jpg";
                                }
                                if (!string.IsNullOrEmpty(EditUser.shopphoto) && EditUser.shopphoto != "No Image Data")
                                {
                                    Byte[] Base64shop = System.Convert.FromBase64String(EditUser.shopphoto);
                                    ShopPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64shop); });
                                }
                                else
                                {
                                    ShopPicture = "placeholder.jpg";
                                }
                                if (!string.IsNullOrEmpty(EditUser.picWithMsrDsr) && EditUser.picWithMsrDsr != "No Image Data")
                                {
                                    Byte[] Base64shop = System.Convert.FromBase64String(EditUser.picWithMsrDsr);
                                    WithMSRDSRPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64shop); });
                                }
                                else
                                {
                                    WithMSRDSRPicture = "placeholder.jpg";
                                }
                            }
                            else
                            {
                                // A failed load is read again from the same content as an error.
                                // If the message contains "Participant not found" or "pending for
                                // approval", this page is popped first. The alert is shown in
                                // every case.
                                ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(editResponse.Content);

                                if (errorcontent.error.Contains("Participant not found") || errorcontent.error.Contains("pending for approval"))
                                {
                                    await App.Current.MainPage.Navigation.PopAsync();
                                }
                                UserDialogs.Instance.Alert(errorcontent.error);
                            }
                        }
                        catch (Exception ex) { }
                    }
                }
                catch (Exception ex) { }
                //Marital Status
                try
                {
                    // Runs even when the profile load failed; the selection below then depends on
                    // whatever EditUser holds.
                    ServiceResponse maritalResponse = await App.profileService.GetMaritalStatus();
                    if (maritalResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        MaritalStatusResponse maritalresponse = JsonSerializer.Deserialize<MaritalStatusResponse>(maritalResponse.Content);
                        if (maritalresponse.success)
                        {
                                MaritalStatus = new ObservableCollection<MaritalStatus>(maritalresponse.values);
                            // For example, a saved status of 2 selects the entry whose value is
                            // "2". With no match, the selection is null and the index is -1, and
                            // submit stops at the marital status alert until the user picks one.
                            if (EditUser.s2maritalstatus > 0)
                            {
                                Selectedmaritalstatus = MaritalStatus.Where(c => c.value == Convert.ToString(EditUser.s2maritalstatus)).FirstOrDefault();
                                SelectedmaritalstatusIndex = MaritalStatus.IndexOf(Selectedmaritalstatus);
                            }
                        }
                        else
                        {
                            ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(maritalResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception ex) { }
                //Education
                try { 
                    ServiceResponse edutionResponse = await App.profileService.GetEducation();
                    if (edutionResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        EducationResponse educationresponse = JsonSerializer.Deserialize<EducationResponse>(edutionResponse.Content);
                        if (educationresponse.success)
                        {
                                EducationStatus = new ObservableCollection<Education>(educationresponse.values);
                            if (EditUser.s2education > 0)
                            {
                                // Matched by string value the same way as marital status. If
                                // nothing matches, SelectedEducation stays null, and
                                // SetUpdatedValues keeps the saved value.
                                SelectedEducation = EducationStatus.Where(c => c.value == Convert.ToString(EditUser.s2education)).FirstOrDefault();
                                SelectedEducationIndex = EducationStatus.IndexOf(SelectedEducation);
                            }
                        }
                        else
                        {
                            ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(edutionResponse.Content);
                            // List errors appear as a toast rather than an alert, and the list
                            // keeps its previous contents.
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception ex) { }
                // States
                try { 
                    ServiceResponse stateResponse = await App.profileService.GetState();
                    if (stateResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        StateRespone stateresponse = JsonSerializer.Deserialize<StateRespone>(stateResponse.Content);
                        if (stateresponse.success)
                        {
                            States = new ObservableCollection<State>(stateresponse.values);
                            if (!string.IsNullOrEmpty(EditUser.s1state))
                            {
                                // Unlike marital status and education, the saved state is already
                                // a string and is compared directly.
                                SelectedState = States.Where(s => s.value == EditUser.s1state).FirstOrDefault();
                                SelectedStateIndex = States.IndexOf(SelectedState);
                                // Convert.ToInt32 throws for a non-numeric state. That exception
                                // is dropped by this section's catch, leaving the districts
                                // unloaded.
                                GetDistrictList(Convert.ToInt32(EditUser.s1state));
                            }
                        }
                        else
                        {
                            ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(stateResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception ex) { }
                // Id proof
                try { 
                    ServiceResponse idproofResponse = await App.profileService.GetIDProof();
                    if (idproofResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        IDProofResponse idproofresponse = JsonSerializer.Deserialize<IDProofResponse>(idproofResponse.Content);
                        if (idproofresponse.success)
                        {
                                // Only stored for binding; no saved value is matched against it.
                                IDProof = new ObservableCollection<IDProof>(idproofresponse.values);
                        }
                        else
                        {
                            ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(idproofResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception ex) { }
                // Account Type
                try { 
                    ServiceResponse accountTypeResponse = await App.profileService.GetAccountType();
                    if (accountTypeResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        AccountTypeResponse accounttyperesponse = JsonSerializer.Deserialize<AccountTypeResponse>(accountTypeResponse.Content);
                        if (accounttyperesponse.success)
                        {
                                AccountType = new ObservableCollection<AccountType>(accounttyperesponse.values);
                                // If the saved account type is empty, nothing is selected, and
                                // SetUpdatedValues keeps the saved value.
                                if (!string.IsNullOrEmpty(EditUser.s1accounttype))
                                {
                                    // With no matching entry, the selection is null and
                                    // SetUpdatedValues keeps the saved account type.
                                    AccountTypeSelectedItem = AccountType.Where(a => a.value == EditUser.s1accounttype).FirstOrDefault();
                                    AccountTypeSelectedIndex = AccountType.IndexOf(AccountTypeSelectedItem);
                                }
                        }
                        else
                        {
                            ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(accountTypeResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception ex) { }
            }
            catch (Exception ex) { }
            finally
            {
                // Runs on every path, so the dialog opened at the start always closes, even when a
                // section threw.
                UserDialogs.Instance.HideLoading();
            }
        }

        // Get District
        public async void GetDistrictList(int stateId)
        {
            try
            {
                // GetDistrictList is async void, so callers cannot await it, and its exceptions
                // are dropped by the catch below. It asks for the districts of stateId under
                // ProgramCode. On success it replaces Districts and reselects EditUser.s1district.
                // When that saved district is empty, the previous SelectedDistrict is left as it
                // was.
                ServiceResponse districtResponse = await App.profileService.GetDistrict(ProgramCode, stateId);

                if (districtResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    DistrictResponse districtresponse = JsonSerializer.Deserialize<DistrictResponse>(districtResponse.Content);
                    if (districtresponse.success)
                    {
                        Districts = new ObservableCollection<District>(districtresponse.values);
                        if (!string.IsNullOrEmpty(EditUser.s1district))
                        {
                            SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
                            // Set to -1 when the saved district is not in the list for this state.
                            SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
                        }
                    }
                    else
                    {
                        ErrorMessageResponse errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(districtResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                    }
                }
            }
            catch (Exception ex) { }

        }
        #region "Edit Profile"
        /// <summary>
        /// Queues validation and submission on the main thread and returns at once. The checks run
        /// in a fixed order; the first failure shows its alert and ends the callback. Only when
        /// every check and PANValidation pass are the fields copied into EditUser and sent.
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteRetailerProfileUpdateCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // An untouched date stays MinValue, which counts as missing.
                if (UserDOB == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertDateofBirth);
                    return;
                }
                if (Selectedmaritalstatus == null)
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertMaritalStatus);
                    return;
                }
                // The anniversary date is required only for status value "1". For example, a
                // record saved without a date loads UserDOA as MinValue, so choosing "1" without
                // picking a date stops here.
                if (Selectedmaritalstatus != null && Selectedmaritalstatus.value == "1")
                {
                    if (UserDOA == default(DateTime))
                    {
                        UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertAnniversaryDate);
                        return;
                    }
                }
                if (string.IsNullOrEmpty(DependentGarage))
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertDependentinGarage);
                    return;
                }
                if (string.IsNullOrEmpty(DependentName))
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertDependentName);
                    return;
                }
                if (string.IsNullOrEmpty(DependentYOS))
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertYearsOfService);
                    return;
                }
                // Both null and MinValue count as no date, because the picker may leave either.
                if (DependentDOB == null || DependentDOB == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertDependentDate);
                    return;
                }
                if (string.IsNullOrEmpty(LubricantCount))
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertPermonth);
                    return;
                }
                if (string.IsNullOrEmpty(RetailShopName))
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertRetailShop);
                    return;
                }
                // State and district must be chosen here, because SetUpdatedValues reads .value
                // from both without checking for null.
                if (SelectedState == null)
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertState);
                    return;
                }
                if (SelectedDistrict == null)
                {
                    UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertDistrict);
                    return;
                }
                if (PANValidation())
                {
                    try
                    {
                        // Shown only once all checks pass, and closed in the finally on every
                        // outcome, including exceptions.
                        UserDialogs.Instance.ShowLoading("Loading");
                        SetUpdatedValues();
                        // The token comes from the logged-in profile in AppConstants. A fresh Guid
                        // is made on each attempt, so two submissions never share a uuid.
                        EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
                        EditUser.uuid = Guid.NewGuid().ToString();
                        EditUser.programcode = ProgramCode;
                        ServiceResponse serviceResponse = await App.profileService.SubmitChampionProfile(EditUser);
                        // A status other than OK ends here with no message; only the loading
                        // dialog closes.
                        if (serviceResponse.StatusCode == HttpStatusCode.OK)
                        {
                            SurveySubmissionResult updateRes = JsonSerializer.Deserialize<SurveySubmissionResult>(serviceResponse.Content);
                            if (updateRes.success)
                            {
                                // The home page is pushed first, then the success popup opens over
                                // it with the text the service returned in values.
                                await App.Current.MainPage.Navigation.PushAsync(new HomePage(ProgramCode));
                                App.Current.MainPage.ShowPopup(new SuccessAlertPopup(updateRes.values));
                            }
                            else
                            {
                                ErrorMessageResponse errorresponse = JsonSerializer.Deserialize<ErrorMessageResponse>(serviceResponse.Content);
                                // A profile still awaiting approval pops this page before the
                                // alert. Other errors keep the user on the form.
                                if (errorresponse.error.Contains("pending for approval"))
                                {
                                    await App.Current.MainPage.Navigation.PopAsync();
                                }
                                UserDialogs.Instance.Alert(errorresponse.error);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions, including JSON that cannot be read, are shown as an alert
                        // with their message.
                        UserDialogs.Instance.Alert(ex.Message);
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                }

            });
            // Returned before the queued callback runs, so it signals nothing about the outcome.
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Copies the screen fields into EditUser just before submit. It assumes the state and
        /// district selections are not null, which are checked beforehand. Education and account
        /// type are copied only when selected, otherwise the loaded values are kept.
        /// </summary>
        private void SetUpdatedValues()
        {
            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            // Copied here in all cases. The block further down assigns the same UserDOA again, so
            // anniversarydate ends up equal to UserDOA, including default(DateTime) when no date
            // was picked.
            EditUser.anniversarydate = UserDOA;
            EditUser.adharcardno = !string.IsNullOrEmpty(UserAdharNo) ? UserAdharNo : string.Empty;
            EditUser.pancardno = !string.IsNullOrEmpty(UserPANNo) ? UserPANNo : string.Empty;
            if (SelectedEducation != null)
            {
                // The selection value is converted with Convert.ToInt32, so a non-numeric value
                // throws. That exception reaches the submit handler's catch and is shown as an
                // alert.
                EditUser.s2education = Convert.ToInt32(SelectedEducation.value);
            }
            if(Selectedmaritalstatus !=null)
            {
                EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value);
            }
            // Recomputed from the copied status; for example, choosing the entry with value "1"
            // sets s2maritalstatus to 1 and makes the field visible.
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1 ? true : false;
            if (MrgAnniversaryVisible)
            {
                if(UserDOA != null && UserDOA != default(DateTime))
                {
                    EditUser.anniversarydate = UserDOA;
                }
            }
            if (AccountTypeSelectedItem != null)
            {
                EditUser.s1accounttype = AccountTypeSelectedItem.value;
            }
            EditUser.permonthcounterpotentialforlubricant = LubricantCount;
            EditUser.s1championcode = Championcode;
            EditUser.s1shopownersname = ShopOwnerName;
            EditUser.s1retailshopname = RetailShopName;
            EditUser.s1address1 = AddressLine1;
            EditUser.s1address2 = AddressLine2;
            EditUser.s1city = ShopCity;
            EditUser.s1district = SelectedDistrict.value;
            EditUser.s1state = SelectedState.value;
            // Null or empty tehsil and taluka are both sent as an empty string, never as null.
            EditUser.ShopTehsil = !string.IsNullOrEmpty(ShopTehsil) ? ShopTehsil : string.Empty;
            EditUser.ShopTaluka = !string.IsNullOrEmpty(ShopTaluka) ? ShopTaluka : string.Empty;
            EditUser.s1pincode = ShopPin;
            // Convert.ToString formats the boxed DateTime with the current culture, time part
            // included. A null date becomes an empty string.
            EditUser.dependentDateOfBirth = DependentDOB != null ? Convert.ToString(DependentDOB) : string.Empty;
            EditUser.yearsOfService = DependentYOS;
            EditUser.dependentName = DependentName;
            EditUser.dependentInGarage = DependentGarage;
        }
        /// <summary>
        /// Checks, in order: the Aadhar number, mobile number, pin, five images, then the PAN or
        /// citizenship number. Each failure shows a toast or alert and returns false at once. It
        /// returns true only when every check passes, so the later checks run only for inputs that
        /// cleared the earlier ones.
        /// </summary>
        private bool PANValidation()
        {
            if (string.IsNullOrEmpty(UserAdharNo) && AdharMandatory)
            {
                DependencyService.Get<IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.UpdateProfileViewToastAadharmandatory);
                return false;
            }
            // Applies whenever a number is entered, even where it is optional. Only the length is
            // tested: a 12-character entry passes.
            if (!string.IsNullOrEmpty(UserAdharNo) && UserAdharNo.Length != 12)
            {
                DependencyService.Get<IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.UpdateProfileViewToastentervalidAadharnumber);
                return false;
            }
            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertMobileNumber);
                return false;
            }
            // Only the length is tested, so any 10-character entry passes this step.
            if (!string.IsNullOrEmpty(MobileNo) && MobileNo.Length != 10)
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertvalidMobilenumber);
                return false;
            }
            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertPinCode);
                return false;
            }
            // Same length-only rule, with 6 characters required.
            if (!string.IsNullOrEmpty(ShopPin) && ShopPin.Length != 6)
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertvalidPinCode);
                return false;
            }
            // These image checks read the strings on EditUser, so an image counts as present only
            // when EditUser holds its data and not the "No Image Data" text.
            if (string.IsNullOrEmpty(EditUser.picWithMsrDsr) || EditUser.picWithMsrDsr == "No Image Data")
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertPicMSRDSR);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.photo) || EditUser.photo == "No Image Data")
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertyourphoto);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.adharcardscannedcopy) || EditUser.adharcardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertAadharCard);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.pancardscannedcopy) || EditUser.pancardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertPanCard);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.shopphoto) || EditUser.shopphoto == "No Image Data")
            {
                UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertGaragePhoto);
                return false;
            }
            //In case of Nepal, the PAN number field holds the citizenship number
            if (AppConstants.Profile.values.countryname == "Nepal")
            {
                if (string.IsNullOrEmpty(UserPANNo))
                {
                    DependencyService.Get<IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.UpdateProfileViewToastPannumbermandatory);
                    return false;
                }
                else
                {
                    // The pattern is unanchored and only needs one digit somewhere. For example,
                    // "AB-12" passes, "ABCDEF" fails for having no digit, and any entry longer
                    // than 15 characters fails.
                    if (UserPANNo.Length <= 15 && Regex.IsMatch(UserPANNo, "[0-9]"))
                        return true;
                    else
                    {
                        DependencyService.Get<IToast>().ShowToastMsg(DormeDex.Resources.String.AppResources.UpdateProfileViewToastvalidCitizenshipnumber);
                        return false;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(UserPANNo))
                {
                    // Optional outside Nepal. If entered, it must contain five letters, four
                    // digits and one letter in a row somewhere: "ABCDE1234F" passes and
                    // "ABCD1234F" fails. Because the pattern is unanchored, extra characters
                    // around a match still pass.
                    bool isPanValid = Regex.IsMatch(UserPANNo, "([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");
                    if (!isPanValid)
                    {
                        UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.UpdateRetailerProfileAlertvalidPANnumber);
                    }
                    return isPanValid;
                }
                else
                    return true;
            }
        }
        #endregion

        #region Common
        /// <summary>
        /// Pushes the notification page from the main thread; the observable returned here
        /// completes before the push happens.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new NotificationPage());    
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Pushes the contact page the same way, without waiting for the push to finish.
        /// </summary>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Pops the current page from the main page's navigation stack. It is queued the same way,
        /// so the command returns before the page closes.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        #endregion
    }
}
