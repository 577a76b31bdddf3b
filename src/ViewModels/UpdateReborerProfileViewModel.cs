/*
 * Runs a profile edit screen built on ReactiveUI. The constructor starts SetUIComponents, which
 * fetches the saved profile into EditUser. It then fetches the marital status, education, state,
 * district and garage ID lists, and preselects each picker from the codes stored in EditUser. The
 * update command checks the bound properties on the main thread, copies them back into EditUser
 * through SetUpdatedValues and posts EditUser through App.profileService. EditUser is the shared
 * state: the load fills it, later lookups read it, Validation checks its image strings and submit
 * overwrites it. Each section awaits its service call before the next starts, except the district
 * fetch, and a failure in one section is swallowed so the later sections still run.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using DormeDex.Views;
using DormeDex.DependencyServices;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

using DormeDex.Resources.String;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// Keeps one editable model in EditUser and a flat set of bindable properties that mirror its
    /// fields. Values flow from EditUser into the properties on load and back from the properties
    /// into EditUser on submit.
    /// </summary>
    public class UpdateReborerProfileViewModel : ReactiveObject
    {
        /// <summary>
        /// programcode and userName select the profile to load, and ProgramCode is reused for the
        /// garage ID and district lookups and the submission. SetUIComponents is started without
        /// awaiting. The constructor therefore returns with empty lists, and the screen fills in as
        /// each service call completes.
        /// </summary>
        public UpdateReborerProfileViewModel(string programcode, string userName)
        {
            // Each command wraps a synchronous call that only queues work on the main thread. The
            // command therefore finishes at once, and the alert or navigation happens afterwards.
            // The IObservable returned by each Execute method is dropped inside the lambda.
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            ReborerProfileUpdateCommand = ReactiveCommand.Create(() => { ExecuteReborerProfileUpdateCommand(); });

            // Both values are assigned before SetUIComponents starts, because its first service
            // call reads them.
            ProgramCode = programcode;
            UserName = userName;

            // -1 marks no selection. An index changes only when the load finds a matching item,
            // and IndexOf also yields -1 when the lookup by code returns null. For example, a
            // stored workshop type of "9" leaves SelectedGarageTypeIndex at -1.
            SelectedmaritalstatusIndex = SelectedEducationIndex = SelectedDistrictIndex = SelectedGarageTypeIndex = GarageIDSelectedIndex = SelectedVehicleModelTypeServiceIndex = SelectedTypeofVehiclesAttendedIndex = SelectedStateIndex = -1;
            // An empty profile is created so that every later lookup section has a non-null object
            // to read, even when the profile fetch fails or returns an error.
            EditUser = new ReborerProfile();
            SetUIComponents();
        }

        #region properties

        #region Observe

        /// <summary>
        /// Must be exactly 10 characters to pass Validation; filled from s2mobileno on load and
        /// written back there on submit.
        /// </summary>
        private string _mobileNo;
        public string MobileNo
        {
            get { return _mobileNo; }
            set { this.RaiseAndSetIfChanged(ref _mobileNo, value); }
        }

        /// <summary>
        /// DateTime.MinValue here means no birth date, and the submit handler stops with an alert
        /// in that case.
        /// </summary>
        private DateTime _userDOB;
        public DateTime UserDOB
        {
            get { return _userDOB; }
            set { this.RaiseAndSetIfChanged(ref _userDOB, value); }
        }

        /// <summary>
        /// Nullable, but the load writes DateTime.MinValue when the server sends no anniversary
        /// date. The submit checks treat MinValue as unset.
        /// </summary>
        private DateTime? _userDOA;
        public DateTime? UserDOA
        {
            get { return _userDOA; }
            set { this.RaiseAndSetIfChanged(ref _userDOA, value); }
        }

        /// <summary>
        /// Validation only checks that this is non-empty and exactly 12 characters long; the
        /// characters themselves are not inspected.
        /// </summary>
        private string _userAdharNo;
        public string UserAdharNo
        {
            get { return _userAdharNo; }
            set { this.RaiseAndSetIfChanged(ref _userAdharNo, value); }
        }

        private ObservableCollection<MaritalStatus> _maritalStatus;
        public ObservableCollection<MaritalStatus> MaritalStatus
        {
            get { return _maritalStatus; }
            set { this.RaiseAndSetIfChanged(ref _maritalStatus, value); }
        }

        /// <summary>
        /// Its value text is converted to int and stored as s2maritalstatus on submit. A value of
        /// "1" makes the anniversary date mandatory, both in the submit handler and through
        /// MrgAnniversaryVisible.
        /// </summary>
        private MaritalStatus _selectedmaritalstatus;
        public MaritalStatus Selectedmaritalstatus
        {
            get { return _selectedmaritalstatus; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatus, value); }
        }

        private int _selectedmaritalstatusIndex;
        public int SelectedmaritalstatusIndex
        {
            get { return _selectedmaritalstatusIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value); }
        }
        /// <summary>
        /// True only when the marital status code is 1. It is set on load from the stored code and
        /// again in SetUpdatedValues from the chosen item. Validation reads it to decide whether an
        /// anniversary date is required.
        /// </summary>
        private bool _mrgAnniversaryVisible;

        public bool MrgAnniversaryVisible
        {
            get { return _mrgAnniversaryVisible; }
            set { this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value); }
        }

        public ObservableCollection<Education> _educationStatus;
        public ObservableCollection<Education> EducationStatus
        {
            get { return _educationStatus; }
            set { this.RaiseAndSetIfChanged(ref _educationStatus, value); }
        }

        /// <summary>
        /// Required by the submit handler. Its value is converted with Convert.ToInt32 into
        /// s2education, so non-numeric text throws inside the submit try block and is shown as an
        /// alert.
        /// </summary>
        public Education _selectededucation;
        public Education SelectedEducation
        {
            get { return _selectededucation; }
            set { this.RaiseAndSetIfChanged(ref _selectededucation, value); }
        }

        private int _selectedEducationIndex;
        public int SelectedEducationIndex
        {
            get { return _selectedEducationIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedEducationIndex, value); }
        }

        public ObservableCollection<State> _state;
        public ObservableCollection<State> States
        {
            get { return _state; }
            set { this.RaiseAndSetIfChanged(ref _state, value); }
        }


        /// <summary>
        /// Required by the submit handler. Its value text is compared with EditUser.s1state on load
        /// and written to s1state on submit.
        /// </summary>
        private State _selectedState;
        public State SelectedState
        {
            get { return _selectedState; }
            set { this.RaiseAndSetIfChanged(ref _selectedState, value); }
        }

        private int _selectedStateIndex;
        public int SelectedStateIndex
        {
            get { return _selectedStateIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedStateIndex, value); }
        }


        /// <summary>
        /// Must be non-empty, and it is checked last in Validation against a pattern of five
        /// letters, four digits and one letter in a row, such as ABCDE1234F.
        /// </summary>
        private string _userPANNo;
        public string UserPANNo
        {
            get { return _userPANNo; }
            set { this.RaiseAndSetIfChanged(ref _userPANNo, value); }
        }


        /// <summary>
        /// Held as text for entry binding. SetUpdatedValues converts it with Convert.ToInt32, so an
        /// entry like "two" throws there and the submit handler shows the exception message.
        /// </summary>
        private string _noOfDependents;
        public string NoOfDependents
        {
            get { return _noOfDependents; }
            set { this.RaiseAndSetIfChanged(ref _noOfDependents, value); }
        }

        private string _shopOwnerName;
        public string ShopOwnerName
        {
            get { return _shopOwnerName; }
            set { this.RaiseAndSetIfChanged(ref _shopOwnerName, value); }
        }


        private ObservableCollection<GarageType> _garageTypes;
        public ObservableCollection<GarageType> GarageTypes
        {
            get { return _garageTypes; }
            set { this.RaiseAndSetIfChanged(ref _garageTypes, value); }
        }

        /// <summary>
        /// Its abbr code is written to workshopType on submit. Validation does not require a
        /// selection, so with none chosen the loaded workshopType is sent unchanged.
        /// </summary>
        private GarageType _selectedGarageType;
        public GarageType SelectedGarageType
        {
            get { return _selectedGarageType; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageType, value); }
        }

        private int _selectedGarageTypeindex;
        public int SelectedGarageTypeIndex
        {
            get { return _selectedGarageTypeindex; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageTypeindex, value); }
        }

        /// <summary>
        /// True only when the signed-in profile's currentrole is exactly "msrdsr"; it is set once
        /// during load.
        /// </summary>
        private bool _garageTypeEnable;
        public bool GarageTypeEnable
        {
            get { return _garageTypeEnable; }
            set { this.RaiseAndSetIfChanged(ref _garageTypeEnable, value); }
        }

        private string _garageOwnerName;
        public string GarageOwnerName
        {
            get { return _garageOwnerName; }
            set { this.RaiseAndSetIfChanged(ref _garageOwnerName, value); }
        }

        private ObservableCollection<GarageIDS> _garageIds;
        public ObservableCollection<GarageIDS> GarageIds
        {
            get { return _garageIds; }
            set { this.RaiseAndSetIfChanged(ref _garageIds, value); }
        }

        /// <summary>
        /// Optional. With no selection, the garage ID rule in Validation and the garage copy in
        /// SetUpdatedValues are skipped, and EditUser keeps its loaded GarageId and GarageName.
        /// </summary>
        private GarageIDS _selectedGarageId;
        public GarageIDS SelectedGarageId
        {
            get { return _selectedGarageId; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageId, value); }
        }

        private int _garageIdSelectedIndex;
        public int GarageIDSelectedIndex
        {
            get { return _garageIdSelectedIndex; }
            set { this.RaiseAndSetIfChanged(ref _garageIdSelectedIndex, value); }
        }

        private string _addressLine1;
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { this.RaiseAndSetIfChanged(ref _addressLine1, value); }
        }

        private string _addressLine2;
        public string AddressLine2
        {
            get { return _addressLine2; }
            set { this.RaiseAndSetIfChanged(ref _addressLine2, value); }
        }


        private string _shopCity;
        public string ShopCity
        {
            get { return _shopCity; }
            set { this.RaiseAndSetIfChanged(ref _shopCity, value); }
        }

        private ObservableCollection<District> _districts;
        public ObservableCollection<District> Districts
        {
            get { return _districts; }
            set { this.RaiseAndSetIfChanged(ref _districts, value); }
        }

        /// <summary>
        /// Required by the submit handler; reselected from EditUser.s1district every time a
        /// district list arrives.
        /// </summary>
        private District _selectedDistrict;
        public District SelectedDistrict
        {
            get { return _selectedDistrict; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrict, value); }
        }

        private int _selectedDistrictIndex;
        public int SelectedDistrictIndex
        {
            get { return _selectedDistrictIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrictIndex, value); }
        }

        private string _shopTehsil;
        public string ShopTehsil
        {
            get { return _shopTehsil; }
            set { this.RaiseAndSetIfChanged(ref _shopTehsil, value); }
        }

        private string _shopTaluka;
        public string ShopTaluka
        {
            get { return _shopTaluka; }
            set { this.RaiseAndSetIfChanged(ref _shopTaluka, value); }
        }

        /// <summary>
        /// Must be exactly 6 characters to pass Validation; no digit check is made.
        /// </summary>
        private string _shopPin;
        public string ShopPin
        {
            get { return _shopPin; }
            set { this.RaiseAndSetIfChanged(ref _shopPin, value); }
        }

        /// <summary>
        /// Separate from the UserName constructor value. This one holds EditUser.username for
        /// binding and is written back on submit, while UserName only keys the profile fetch.
        /// </summary>
        private string _username;
        public string Username
        {
            get { return _username; }
            set { this.RaiseAndSetIfChanged(ref _username, value); }
        }

        /// <summary>
        /// Sent as the garage name only when the chosen garage ID has value 0. For any higher
        /// value, SetUpdatedValues takes the name from the chosen list item instead.
        /// </summary>
        private string _garageName;
        public string GarageName
        {
            get { return _garageName; }
            set { this.RaiseAndSetIfChanged(ref _garageName, value); }
        }

        private bool _engineWorkShopNameVisible;
        public bool EngineWorkShopNameVisible
        {
            get { return _engineWorkShopNameVisible; }
            set { this.RaiseAndSetIfChanged(ref _engineWorkShopNameVisible, value); }
        }
        /// <summary>
        /// The seven flags from here to All are copied one to one from and to EditUser. Validation
        /// fails when none of them is true.
        /// </summary>
        private bool _dormedex;
        public bool DormeDex
        {
            get { return _dormedex; }
            set { this.RaiseAndSetIfChanged(ref _dormedex, value); }
        }
        private bool _ashokLeyland;
        public bool AshokLeyland
        {
            get { return _ashokLeyland; }
            set { this.RaiseAndSetIfChanged(ref _ashokLeyland, value); }
        }
        private bool _eicher;
        public bool Eicher
        {
            get { return _eicher; }
            set { this.RaiseAndSetIfChanged(ref _eicher, value); }
        }
        private bool _mahindra;
        public bool Mahindra
        {
            get { return _mahindra; }
            set { this.RaiseAndSetIfChanged(ref _mahindra, value); }
        }
        private bool _amw;
        public bool Amw
        {
            get { return _amw; }
            set { this.RaiseAndSetIfChanged(ref _amw, value); }
        }
        private bool _bharathbenz;
        public bool BharatBenz
        {
            get { return _bharathbenz; }
            set { this.RaiseAndSetIfChanged(ref _bharathbenz, value); }
        }
        private bool _all;
        public bool All
        {
            get { return _all; }
            set { this.RaiseAndSetIfChanged(ref _all, value); }
        }

        /// <summary>
        /// Filled with three fixed items during load. The value code of the chosen item, not its
        /// name, is what goes into EditUser.VehicleModelTypeService.
        /// </summary>
        private ObservableCollection<VehicleModelTypeService> _modeltypeService;
        public ObservableCollection<VehicleModelTypeService> VehicleModelTypeServices
        {
            get { return _modeltypeService; }
            set { this.RaiseAndSetIfChanged(ref _modeltypeService, value); }
        }
        private VehicleModelTypeService _selectedmodeltypeService;
        public VehicleModelTypeService SelectedVehicleModelTypeService
        {
            get { return _selectedmodeltypeService; }
            set { this.RaiseAndSetIfChanged(ref _selectedmodeltypeService, value); }
        }
        private int _selectedmodeltypeServiceIndex;
        public int SelectedVehicleModelTypeServiceIndex
        {
            get { return _selectedmodeltypeServiceIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedmodeltypeServiceIndex, value); }
        }

        /// <summary>
        /// Filled with four fixed items during load. The value code of the chosen item is stored in
        /// EditUser.TypeofVehiclesAttended, and Validation requires a selection.
        /// </summary>
        private ObservableCollection<TypeofVehiclesAttended> _typeofVehiclesAttendeds;
        public ObservableCollection<TypeofVehiclesAttended> TypeofVehiclesAttendeds
        {
            get { return _typeofVehiclesAttendeds; }
            set { this.RaiseAndSetIfChanged(ref _typeofVehiclesAttendeds, value); }
        }

        private TypeofVehiclesAttended _selectedtypeofVehiclesAttended;
        public TypeofVehiclesAttended SelectedTypeofVehiclesAttended
        {
            get { return _selectedtypeofVehiclesAttended; }
            set { this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttended, value); }
        }

        private int _selectedtypeofVehiclesAttendedIndex;
        public int SelectedTypeofVehiclesAttendedIndex
        {
            get { return _selectedtypeofVehiclesAttendedIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttendedIndex, value); }
        }

        /// <summary>
        /// The load writes DateTime.MinValue when the server sends none. Validation rejects a null
        /// value, and SetUpdatedValues copies any non-null value.
        /// </summary>
        private DateTime? _dateofBusinessIncorp;
        public DateTime? DateofBusinessIncorp
        {
            get { return _dateofBusinessIncorp; }
            set { this.RaiseAndSetIfChanged(ref _dateofBusinessIncorp, value); }
        }

        /// <summary>
        /// Set to an empty string, not null, when the server sends none; Validation requires it to
        /// be non-empty.
        /// </summary>
        private string _proofType;
        public string ProofType
        {
            get { return _proofType; }
            set { this.RaiseAndSetIfChanged(ref _proofType, value); }
        }

        /// <summary>
        /// Validation rejects the submission while this is false, so every update that reaches the
        /// service sends EngineStatus true.
        /// </summary>
        private bool _engine;
        public bool Engine
        {
            get { return _engine; }
            set { this.RaiseAndSetIfChanged(ref _engine, value); }
        }
        private string _engineapproxMonth;
        public string EngineApproxMonth
        {
            get { return _engineapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _engineapproxMonth, value); }
        }
        private string _enginebuyfrom;
        public string EngineBuyFrom
        {
            get { return _enginebuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _enginebuyfrom, value); }
        }

        private bool _engineEnabled;
        public bool EngineEnabled
        {
            get { return _engineEnabled; }
            set { this.RaiseAndSetIfChanged(ref _engineEnabled, value); }
        }

        /// <summary>
        /// The six ImageSource properties are display-only. Each is built from a base64 field of
        /// EditUser or falls back to placeholder.jpg, and none is read on submit.
        /// </summary>
        private ImageSource _docProofPicture;
        public ImageSource DocProofPicture
        {
            get { return _docProofPicture; }
            set { this.RaiseAndSetIfChanged(ref _docProofPicture, value); }
        }

        private ImageSource _profilePicture;
        public ImageSource ProfilePicture
        {
            get { return _profilePicture; }
            set { this.RaiseAndSetIfChanged(ref _profilePicture, value); }
        }

        private ImageSource _aahadarPicture;
        public ImageSource AadharPicture
        {
            get { return _aahadarPicture; }
            set { this.RaiseAndSetIfChanged(ref _aahadarPicture, value); }
        }

        private ImageSource _pANPicture;
        public ImageSource PANPicture
        {
            get { return _pANPicture; }
            set { this.RaiseAndSetIfChanged(ref _pANPicture, value); }
        }

        private ImageSource _shopPicture;
        public ImageSource ShopPicture
        {
            get { return _shopPicture; }
            set { this.RaiseAndSetIfChanged(ref _shopPicture, value); }
        }

        private ImageSource _withMSRDSRPicture;
        public ImageSource WithMSRDSRPicture
        {
            get { return _withMSRDSRPicture; }
            set { this.RaiseAndSetIfChanged(ref _withMSRDSRPicture, value); }
        }

        /// <summary>
        /// Caption text for the PAN field. It switches to an alternate resource only when the
        /// profile country is exactly "Bangladesh", and Adharlabel switches the same way.
        /// </summary>
        private string _panlabel;
        public string Panlabel
        {
            get { return _panlabel; }
            set { this.RaiseAndSetIfChanged(ref _panlabel, value); }
        }

        private string _adharlabel;
        public string Adharlabel
        {
            get { return _adharlabel; }
            set { this.RaiseAndSetIfChanged(ref _adharlabel, value); }
        }


        /// <summary>
        /// A text copy of AppConstants.NotificationCount taken once at load. This class does not
        /// refresh it afterwards.
        /// </summary>
        private string _notificationCount;

        public string NotificationCount
        {
            get { return _notificationCount; }
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }

        /// <summary>
        /// True only when the count read at load is above zero.
        /// </summary>
        private bool _notificationCountVisible;

        public bool NotificationCountVisible
        {
            get { return _notificationCountVisible; }
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }

        /// <summary>
        /// Set to 0.5 at load and not changed anywhere in this class.
        /// </summary>
        private double _engineOpacity;

        public double EngineOpacity
        {
            get { return _engineOpacity; }
            set { this.RaiseAndSetIfChanged(ref _engineOpacity, value); }
        }
        #endregion

        #region Commands
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> ReborerProfileUpdateCommand { get; }
        #endregion

        #region Model
        /// <summary>
        /// Sent with the garage ID and district lookups and stamped into EditUser.programcode just
        /// before submission.
        /// </summary>
        public string ProgramCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// The model shared by the whole screen. The server's copy replaces it on load, later
        /// lookup sections read its saved codes, Validation checks its image strings, and
        /// SetUpdatedValues mutates it in place before it is posted.
        /// </summary>
        public ReborerProfile EditUser { get; set; }
        #endregion 
        #endregion

        #region Methods

        /// <summary>
        /// Declared async void so the constructor can start it. It does not throw to its caller,
        /// because each section has its own catch and the outer finally hides the loading dialog.
        /// The sections run in order: profile, marital status, education, state, garage IDs. The
        /// profile must come first because every later section preselects from EditUser.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                EngineOpacity = 0.5;
                NotificationCount = Convert.ToString(AppConstants.NotificationCount);
                NotificationCountVisible = (AppConstants.NotificationCount > 0) ? true : false;

                #region Country check
                // The fixed lists and captions are set before the profile call, so they exist even
                // if that call fails. Any exception in this block, including an invalid base64
                // image, leaves the remaining profile fields unset, and control moves on to the
                // marital status section.
                try
                {
                    // Only the exact text "Bangladesh" switches the captions. Any other country
                    // name, or a different spelling, gets the Aadhar and PAN captions.
                    Adharlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextNationalID : AppResources.InternalCSPageTextAadharCardNo;
                    Panlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextBkashNumber : AppResources.InternalCSPageTextPANCardNo;
                    // abbr is the code stored in EditUser.workshopType. For example, a stored "2"
                    // selects the second item, and SelectedGarageTypeIndex becomes 1.
                    GarageTypes = new ObservableCollection<GarageType>
                    {
                        new GarageType{abbr="1", name="A - Have Own Garage/Workshop"},
                        new GarageType{abbr="2", name="B - Working in someone else’s garage/workshop"},
                        new GarageType{abbr="3", name="C - Do not have a garage/workshop"}
                    };
                    // The value strings are the codes stored in EditUser.VehicleModelTypeService;
                    // the names are only shown to the user.
                    VehicleModelTypeServices = new ObservableCollection<VehicleModelTypeService> {
                        new VehicleModelTypeService{value= "12",name="M&HCV"},
                        new VehicleModelTypeService{value= "13",name="S&LCV"},
                        new VehicleModelTypeService{value= "14",name="Full Range"}
                    };

                    // Each value string is compared as text with EditUser.TypeofVehiclesAttended
                    // to preselect the saved type.
                    TypeofVehiclesAttendeds = new ObservableCollection<TypeofVehiclesAttended> {
                        new TypeofVehiclesAttended {name="SLCV",value="23"},
                        new TypeofVehiclesAttended {name="Trucks-Market load",value="24"},
                        new TypeofVehiclesAttended {name="Tippers",value="25"},
                        new TypeofVehiclesAttended {name="Buses",value="26"}
                    };
                    GarageTypeEnable = (AppConstants.Profile.values.currentrole == "msrdsr")? true: false;
                    #region get rebored details
                    // UserName and ProgramCode select the profile. A non-200 status skips the
                    // whole block silently and leaves EditUser as the empty instance from the
                    // constructor.
                    ServiceResponse rep_profile = await App.profileService.GetReborerEditProfile(UserName, ProgramCode);
                    if (rep_profile.StatusCode.Equals(HttpStatusCode.OK))
                    {

                        // success is checked inside a 200 response. A false value means the body
                        // carries an error, which is read again below as ErrorMessageResponse.
                        ReborerProfileResponse EditUserresponse = JsonSerializer.Deserialize<ReborerProfileResponse>(rep_profile.Content);
                        if (EditUserresponse.success)
                        {
                            EditUser = EditUserresponse.values;
                            MobileNo = EditUser.s2mobileno ?? EditUser.s2mobileno;
                            UserDOB = EditUser.s2dateofbirth;
                            // new DateTime() equals DateTime.MinValue, the value the submit checks
                            // treat as no date.
                            UserDOA = EditUser.anniversarydate != null ? EditUser.anniversarydate : new DateTime();
                            UserAdharNo = EditUser.adharcardno ?? EditUser.adharcardno;
                            UserPANNo = EditUser.pancardno ?? EditUser.pancardno;
                            Username = EditUser.username;
                            // The district list is requested here only when a district is saved,
                            // using the saved state code. The state section below requests it
                            // again when a state is saved, and each reply replaces Districts.
                            // Convert.ToInt32 turns a null state into 0.
                            if (!string.IsNullOrEmpty(EditUser.s1district))
                            {
                                GetDistrictList(Convert.ToInt32(EditUser.s1state));
                            }
                            // Code 1 is the only marital status for which the anniversary field is
                            // shown and required.
                            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1;
                            DateofBusinessIncorp = EditUser.DateofBusinessIncorporation != null ? EditUser.DateofBusinessIncorporation : new DateTime();
                            GarageOwnerName = EditUser.s1garageownername ?? EditUser.s1garageownername;
                            ShopOwnerName = EditUser.s1shopownersname ?? EditUser.s1shopownersname;
                            AddressLine1 = EditUser.s1address1 ?? EditUser.s1address1;
                            AddressLine2 = EditUser.s1address2 ?? EditUser.s1address2;
                            ShopCity = EditUser.s1city ?? EditUser.s1city;
                            ShopTehsil = EditUser.ShopTehsil ?? EditUser.ShopTehsil;
                            ShopTaluka = EditUser.ShopTaluka ?? EditUser.ShopTaluka;
                            ShopPin = EditUser.s1pincode ?? EditUser.s1pincode;

                            // Loaded as sent. On submit it is replaced by the chosen garage item's
                            // text unless that item's value is 0.
                            GarageName = EditUser.GarageName;
                            Engine = EditUser.EngineStatus;
                            // Null-checked before conversion, so a missing count stays null and
                            // the submit handler asks for it.
                            NoOfDependents = EditUser.NoofDependents != null ? Convert.ToString(EditUser.NoofDependents) : null;
                            DormeDex = EditUser.DormeDex;
                            AshokLeyland = EditUser.AshokLeyland;
                            Eicher = EditUser.Eicher;
                            Mahindra = EditUser.Mahindra;
                            Amw = EditUser.AMW;
                            BharatBenz = EditUser.BharatBenz;
                            All = EditUser.All;
                            EngineApproxMonth = EditUser.EngineApproximateMonth;
                            EngineBuyFrom = EditUser.EngineRetailerName;
                            ProofType = !string.IsNullOrEmpty(EditUser.ProofTypeofBusinessIncorporation) ? EditUser.ProofTypeofBusinessIncorporation : string.Empty;

                            // Preselection matches on the stored code. An unknown code gives a
                            // null selection and index -1, so nothing is shown and Validation asks
                            // for a choice.
                            if (!string.IsNullOrEmpty(EditUser.VehicleModelTypeService))
                            {
                                SelectedVehicleModelTypeService = VehicleModelTypeServices.Where(m => m.value == EditUser.VehicleModelTypeService).FirstOrDefault();
                                SelectedVehicleModelTypeServiceIndex = VehicleModelTypeServices.IndexOf(SelectedVehicleModelTypeService);
                            }

                            // Same lookup rule as above, matched on the vehicle type code.
                            if (!string.IsNullOrEmpty(EditUser.TypeofVehiclesAttended))
                            {
                                SelectedTypeofVehiclesAttended = TypeofVehiclesAttendeds.Where(v => v.value == EditUser.TypeofVehiclesAttended).FirstOrDefault();
                                SelectedTypeofVehiclesAttendedIndex = TypeofVehiclesAttendeds.IndexOf(SelectedTypeofVehiclesAttended);
                            }

                            #region set garage type
                            // workshopType is matched against abbr, not against the display name.
                            if (!string.IsNullOrEmpty(EditUser.workshopType))
                            {
                                SelectedGarageType = GarageTypes.Where(g => g.abbr == EditUser.workshopType).FirstOrDefault();
                                SelectedGarageTypeIndex = GarageTypes.IndexOf(SelectedGarageType);
                            }
                            #endregion

                            #region Profile Picture
                            // "No Image Data" is treated like an empty field. The base64 text is
                            // decoded once, and the stream factory wraps those same bytes in a
                            // fresh MemoryStream each time the image source is opened. An invalid
                            // base64 string throws here and ends the profile block.
                            if (!string.IsNullOrEmpty(EditUser.photo) && EditUser.photo != "No Image Data")
                            {

                                var Base64Stream = Convert.FromBase64String(EditUser.photo);
                                ProfilePicture = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                            }
                            else
                            {

                                // A string assigned to an ImageSource converts to a file image
                                // source, so this shows the bundled placeholder.
                                ProfilePicture = "placeholder.jpg";
                            }
                            #endregion

                            #region Aadhar Picture
                            // This block and the four image blocks below follow the same
                            // decode-or-placeholder rule as the profile photo, each reading its
                            // own base64 field of EditUser.
                            if (!string.IsNullOrEmpty(EditUser.adharcardscannedcopy) && EditUser.adharcardscannedcopy != "No Image Data")
                            {

                                var Base64aadhar = Convert.FromBase64String(EditUser.adharcardscannedcopy);
                                AadharPicture = ImageSource.FromStream(() => new MemoryStream(Base64aadhar));
                            }
                            else
                            {

                                AadharPicture = "placeholder.jpg";
                            }
                            #endregion

                            #region PAN Picture
                            if (!string.IsNullOrEmpty(EditUser.pancardscannedcopy) && EditUser.pancardscannedcopy != "No Image Data")
                            {

                                var Base64Pan = Convert.FromBase64String(EditUser.pancardscannedcopy);
                                PANPicture = ImageSource.FromStream(() => new MemoryStream(Base64Pan));
                            }
                            else
                            {

                                PANPicture = "placeholder.jpg";
                            }
                            #endregion

                            #region Shop Picture
                            if (!string.IsNullOrEmpty(EditUser.workshopPhoto) && EditUser.workshopPhoto != "No Image Data")
                            {

                                var Base64shop = Convert.FromBase64String(EditUser.workshopPhoto);
                                ShopPicture = ImageSource.FromStream(() => new MemoryStream(Base64shop));
                            }
                            else
                            {
                                ShopPicture = "placeholder.jpg";
                            }
                            #endregion

                            #region WithMSRDSRPicture
                            if (!string.IsNullOrEmpty(EditUser.picWithMsrDsr) && EditUser.picWithMsrDsr != "No Image Data")
                            {

                                var Base64shop = Convert.FromBase64String(EditUser.picWithMsrDsr);
                                WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(Base64shop));
                            }
                            else
                            {
                                WithMSRDSRPicture = "placeholder.jpg";
                            }
                            #endregion

                            #region DocProof
                            if (!string.IsNullOrEmpty(EditUser.DocumentProof) && EditUser.DocumentProof != "No Image Data")
                            {

                                var Base64shop = Convert.FromBase64String(EditUser.DocumentProof);
                                DocProofPicture = ImageSource.FromStream(() => new MemoryStream(Base64shop));
                            }
                            else
                            {
                                DocProofPicture = "placeholder.jpg";
                            }
                            #endregion
                        }
                        else
                        {
                            // A 200 response with success false carries error text. For the two
                            // matched messages this page is popped first, and the alert is then
                            // shown.
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(rep_profile.Content);
                            if (errorcontent.error.Contains("Participant not found") || errorcontent.error.Contains("pending for approval"))
                            {
                                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopAsync();
                            }
                            UserDialogs.Instance.Alert(errorcontent.error);
                        }
                    }
                    #endregion 

                }
                catch (Exception e)
                {

                }
                #endregion

                #region Martial Status
                // Runs whatever the profile section did. The saved code is compared as text; for
                // example, s2maritalstatus 2 selects the item whose value is "2".
                try
                {

                    ServiceResponse resmaritalstatus = await App.profileService.GetMaritalStatus();

                    if (resmaritalstatus.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var maritalstatusresponse = JsonSerializer.Deserialize<MaritalStatusResponse>(resmaritalstatus.Content);
                        if (maritalstatusresponse.success)
                        {
                            // Replacing the whole collection, rather than adding items, raises a
                            // single property change for the bound list.
                            MaritalStatus = new ObservableCollection<MaritalStatus>(maritalstatusresponse.values);
                            #region set marital status
                            // A code of 0 or less means nothing is saved, so the index stays at
                            // -1.
                            if (EditUser.s2maritalstatus > 0)
                            {
                                Selectedmaritalstatus = MaritalStatus.Where(c => c.value == Convert.ToString(EditUser.s2maritalstatus)).FirstOrDefault();
                                SelectedmaritalstatusIndex = MaritalStatus.IndexOf(Selectedmaritalstatus);
                            }
                            #endregion
                        }
                        else
                        {
                            var maritalerrorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(resmaritalstatus.Content);
                            // Lookup failures show a toast through the IToast dependency service
                            // rather than a blocking alert.
                            DependencyService.Get<IToast>().ShowToastMsg(maritalerrorcontent.error);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                #endregion

                #region Education
                try
                {
                    // Same pattern as the marital status section, matching s2education as text
                    // against each item's value.
                    ServiceResponse restdeducation = await App.profileService.GetEducation();
                    if (restdeducation.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var educationresponse = JsonSerializer.Deserialize<EducationResponse>(restdeducation.Content);
                        if (educationresponse.success)
                        {
                            EducationStatus = new ObservableCollection<Education>(educationresponse.values);
                            #region set education
                            if (EditUser.s2education > 0)
                            {
                                SelectedEducation = EducationStatus.Where(c => c.value == Convert.ToString(EditUser.s2education)).FirstOrDefault();
                                SelectedEducationIndex = EducationStatus.IndexOf(SelectedEducation);
                            }
                            #endregion
                        }
                        else
                        {
                            var educationerrorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(restdeducation.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(educationerrorcontent.error);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                #endregion

                #region State
                try
                {
                    // Once the saved state is selected, a district fetch for that state starts, so
                    // the district picker can be preselected too.
                    ServiceResponse restate = await App.profileService.GetState();
                    if (restate.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var stateresponse = JsonSerializer.Deserialize<StateRespone>(restate.Content);
                        if (stateresponse.success)
                        {
                            States = new ObservableCollection<State>(stateresponse.values);
                            #region select state based on edit
                            if (!string.IsNullOrEmpty(EditUser.s1state))
                            {
                                SelectedState = States.Where(s => s.value == EditUser.s1state).FirstOrDefault();
                                SelectedStateIndex = States.IndexOf(SelectedState);
                                // Not awaited. The district reply can arrive after the garage ID
                                // section has started, or even after the loading dialog is hidden.
                                GetDistrictList(Convert.ToInt32(EditUser.s1state));
                            }
                            #endregion
                        }
                        else
                        {
                            var staterrorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(restate.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(staterrorcontent.error);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                #endregion

                #region Garage IDS
                try
                {
                    // The lookup is keyed by ProgramCode. Only a saved GarageId above 0 is looked
                    // up; for example, GarageId 15 selects the item whose value is "15".
                    ServiceResponse resultResponse = await App.profileService.GetGarageIDs(ProgramCode);

                    if (resultResponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var outletIdResponse = JsonSerializer.Deserialize<GarageIDResponse>(resultResponse.Content);
                        if (outletIdResponse.success)
                        {
                            GarageIds = new ObservableCollection<GarageIDS>(outletIdResponse.values);
                            #region selected id
                            if (Convert.ToInt32(EditUser.GarageId) > 0)
                            {
                                SelectedGarageId = GarageIds.Where(a => a.value == Convert.ToString(EditUser.GarageId)).FirstOrDefault();
                                GarageIDSelectedIndex = GarageIds.IndexOf(SelectedGarageId);
                            }
                            #endregion
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(resultResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }

                }
                catch (Exception e)
                {

                }
                #endregion
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Runs on every path out of the method, so the loading dialog closes when this
                // chain ends. A district fetch started above may still be in flight at that point.
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Public and async void, so callers cannot await it. It replaces Districts with the reply
        /// for stateId and reselects the district saved in EditUser when one exists. Exceptions are
        /// swallowed, and a success-false reply shows a toast.
        /// </summary>
        public async void GetDistrictList(int stateId)
        {
            try
            {
                ServiceResponse resultResponse = await App.profileService.GetDistrict(ProgramCode, stateId);

                if (resultResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    var districtresponse = JsonSerializer.Deserialize<DistrictResponse>(resultResponse.Content);

                    if (districtresponse.success)
                    {
                        Districts = new ObservableCollection<District>(districtresponse.values);
                        #region select district based on edit
                        // Matches against the district saved in EditUser. SetUpdatedValues only
                        // overwrites that value on submit, so every fetch before then reselects
                        // the saved district.
                        if (!string.IsNullOrEmpty(EditUser.s1district))
                        {
                            SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
                            SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
                        }
                        #endregion
                    }
                    else
                    {
                        var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(resultResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Queues the whole submit on the main thread and returns at once. The inline checks run
        /// first, then Validation, then SetUpdatedValues, then the post. The first failing check
        /// shows its alert and stops, so each attempt shows at most one validation message.
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteReborerProfileUpdateCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // MinValue is the value the load leaves when no birth date was sent.
                if (UserDOB == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertDateofBirth);
                    return;
                }
                if (Selectedmaritalstatus == null)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertMaritalStatus);
                    return;
                }
                // A status value of "1" needs an anniversary date. A null UserDOA is not equal to
                // DateTime.MinValue, so only the MinValue placeholder stops here, and null is left
                // to Validation.
                if (Selectedmaritalstatus != null && Selectedmaritalstatus.value == "1" && UserDOA == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertAnniversaryDate);
                    return;
                }
                if (string.IsNullOrEmpty(NoOfDependents))
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertNumberofDependents);
                    return;
                }
                if (SelectedEducation == null)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertEducation);
                    return;
                }
                if (SelectedState == null)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertState);
                    return;
                }
                if (SelectedDistrict == null)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertDistrict);
                    return;
                }

                // Validation shows its own alert and returns false at the first rule that fails.
                if (Validation())
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading("Loading");
                        // Must run before the stamps below and before the post, because it
                        // overwrites EditUser fields from the screen. A non-numeric dependents
                        // count or code throws here, and the catch shows the exception message.
                        SetUpdatedValues();
                        EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
                        // A new uuid is generated on each attempt, so two submissions never send
                        // the same value.
                        EditUser.uuid = Guid.NewGuid().ToString();
                        EditUser.programcode = ProgramCode;
                        ServiceResponse result = await App.profileService.SubmitReborerProfile(EditUser);
                        // A non-200 status takes neither branch, so nothing is shown beyond
                        // closing the loading dialog.
                        if (result.StatusCode == HttpStatusCode.OK)
                        {
                            SurveySubmissionResult updateRes = JsonSerializer.Deserialize<SurveySubmissionResult>(result.Content);
                            if (updateRes.success)
                            {
                                // The home page is pushed first. The success popup is then shown
                                // on the main page with the text from the response's values.
                                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new HomePage(ProgramCode));
                                Microsoft.Maui.Controls.Application.Current.MainPage.ShowPopup(new SuccessAlertPopup(updateRes.values));
                            }
                            else
                            {
                                var errorresponse = JsonSerializer.Deserialize<ErrorMessageResponse>(result.Content);
                                // Same pending-approval rule as on load: the page is popped before
                                // the error is shown.
                                if (errorresponse.error.Contains("pending for approval"))
                                {
                                    await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopAsync();
                                }
                                UserDialogs.Instance.Alert(errorresponse.error);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        UserDialogs.Instance.Alert(e.Message);
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }

                }
            });
            // The command ignores this value. The queued work has not run yet when the method
            // returns.
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Copies the bound properties back into EditUser field by field. Plain text and flag
        /// fields are copied unconditionally, even when empty. Picker-backed codes are copied only
        /// when a selection exists, so a null selection keeps the code from the loaded profile.
        /// </summary>
        private void SetUpdatedValues()
        {
            EditUser.username = Username;
            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            EditUser.anniversarydate = UserDOA;
            EditUser.adharcardno = UserAdharNo;
            EditUser.pancardno = UserPANNo;
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on text such
            // as "two".
            EditUser.NoofDependents = Convert.ToInt32(NoOfDependents);
            if (SelectedDistrict != null)
            {
                EditUser.s1district = SelectedDistrict.value;
            }
            if (SelectedState != null)
            {
                EditUser.s1state = SelectedState.value;
            }
            if (Selectedmaritalstatus != null)
            {
                EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value);
            }
            // Recomputed from the code just stored. For example, a chosen status with value "1"
            // gives s2maritalstatus 1 and sets MrgAnniversaryVisible to true.
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1;
            if (MrgAnniversaryVisible)
            {
                if (UserDOA != null && UserDOA != DateTime.MinValue)
                {
                    EditUser.anniversarydate = UserDOA;
                }
            }

            EditUser.s1garageownername = GarageOwnerName;
            EditUser.s1shopownersname = ShopOwnerName;
            EditUser.s1address1 = AddressLine1;
            EditUser.s1address2 = AddressLine2;
            EditUser.s1city = ShopCity;
            EditUser.ShopTehsil = ShopTehsil;
            EditUser.ShopTaluka = ShopTaluka;
            EditUser.s1pincode = ShopPin;
            EditUser.DormeDex = DormeDex;
            EditUser.AshokLeyland = AshokLeyland;
            EditUser.Eicher = Eicher;
            EditUser.Mahindra = Mahindra;
            EditUser.AMW = Amw;
            EditUser.BharatBenz = BharatBenz;
            EditUser.All = All;
            // A null date leaves the loaded incorporation date in EditUser unchanged.
            if (DateofBusinessIncorp != null)
            {
                EditUser.DateofBusinessIncorporation = DateofBusinessIncorp;
            }
            EditUser.ProofTypeofBusinessIncorporation = ProofType;
            EditUser.EngineStatus = Engine;
            EditUser.EngineApproximateMonth = EngineApproxMonth;
            EditUser.EngineRetailerName = EngineBuyFrom;
            if (SelectedGarageType != null)
            {
                EditUser.workshopType = SelectedGarageType.abbr;
            }

            // For value 0, GarageId becomes 0 and the typed GarageName is sent, which Validation
            // requires in that case. For a value above 0, the item's text is used; value "15"
            // stores GarageId 15 and that item's text as GarageName.
            if (SelectedGarageId != null)
            {
                EditUser.GarageId = Convert.ToInt32(SelectedGarageId.value);
                EditUser.GarageName = Convert.ToInt32(SelectedGarageId.value) > 0 ? SelectedGarageId.text : GarageName;
            }
            if (SelectedVehicleModelTypeService != null)
            {
                EditUser.VehicleModelTypeService = SelectedVehicleModelTypeService.value;
            }
            if (SelectedTypeofVehiclesAttended != null)
            {
                EditUser.TypeofVehiclesAttended = SelectedTypeofVehiclesAttended.value;
            }
            if (SelectedEducation != null)
            {
                EditUser.s2education = Convert.ToInt32(SelectedEducation.value);
            }
        }

        /// <summary>
        /// Rules run in a fixed order and stop at the first failure, which shows its alert; true
        /// means every rule passed. The length checks count characters only: 12 for the Aadhar
        /// number, 10 for the mobile number, 6 for the PIN. The image rules read the base64 fields
        /// on EditUser, not the ImageSource properties, and treat "No Image Data" as missing.
        /// </summary>
        private bool Validation()
        {
            if (string.IsNullOrEmpty(UserPANNo))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertPANNumber);
                return false;
            }

            if (string.IsNullOrEmpty(UserAdharNo))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertAadharNumber);
                return false;
            }
            if (!string.IsNullOrEmpty(UserAdharNo) && UserAdharNo.Length != 12)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertvalidAadharnumber);
                return false;
            }
            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertMobileNumber);
                return false;
            }
            if (!string.IsNullOrEmpty(MobileNo) && MobileNo.Length != 10)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertvalidMobilenumber);
                return false;
            }
            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertPinCode);
                return false;
            }
            if (!string.IsNullOrEmpty(ShopPin) && ShopPin.Length != 6)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertvalidPinCode);
                return false;
            }
            if (SelectedVehicleModelTypeService == null)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertVehicleModel);
                return false;
            }
            if (SelectedTypeofVehiclesAttended == null)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertTypeofVehicle);
                return false;
            }
            if (DateofBusinessIncorp == null)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertDateofBusiness);
                return false;
            }
            if (string.IsNullOrEmpty(ProofType))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertProoftype);
                return false;
            }
            // GarageName must be filled only when a garage ID is chosen and its value converts to
            // 0. With no selection, this rule is skipped.
            if (SelectedGarageId != null && Convert.ToInt32(SelectedGarageId.value) == 0 && string.IsNullOrEmpty(GarageName))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertEngineWorkshop);
                return false;
            }
            // A false engine status always fails here, so the later Engine test depends only on
            // the two engine text fields.
            if (!Engine)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertEngineis);
                return false;
            }
            // This variable is true when none of the seven flags is set, which is the failing
            // case.
            var isVehicleOverhaulChecked = (!(DormeDex || AshokLeyland || Eicher || Mahindra || Amw || BharatBenz || All));
            if (isVehicleOverhaulChecked)
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertVehicleOverhauled);
                return false;
            }
            if (MrgAnniversaryVisible && (UserDOA == null || UserDOA == DateTime.MinValue))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertAnniversaryDate);
                return false;
            }

            // Fails only when both the engine month and the retailer name are empty; filling one
            // of them is enough.
            if (Engine && string.IsNullOrEmpty(EngineApproxMonth) && string.IsNullOrEmpty(EngineBuyFrom))
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertPleasefillthe);
                return false;
            }

            // Within this class, these fields are filled only from the loaded profile. The
            // pictures shown on screen are not consulted.
            if (string.IsNullOrEmpty(EditUser.picWithMsrDsr) || EditUser.picWithMsrDsr == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertPicwithMSRDSR);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.DocumentProof) || EditUser.DocumentProof == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertProofofDocument);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.photo) || EditUser.photo == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertyourphoto);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.adharcardscannedcopy) || EditUser.adharcardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertAadharCardScan);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.pancardscannedcopy) || EditUser.pancardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertPanCardScan);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.workshopPhoto) || EditUser.workshopPhoto == "No Image Data")
            {
                UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertGaragePhoto);
                return false;
            }
            // Runs after every other rule. ABCDE1234F passes, while ABCD12345F fails because only
            // four letters come before the digits.
            if (!string.IsNullOrEmpty(UserPANNo))
            {
                var validpanresult = System.Text.RegularExpressions.Regex.IsMatch(UserPANNo, "([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");
                if (!validpanresult)
                {
                    UserDialogs.Instance.Alert(@AppResources.UpdateReborerProfileAlertvalidPANnumber);
                }
                // The match result is returned directly, so a matching PAN makes the whole
                // validation succeed.
                return validpanresult;
            }
            return true;
        }
        /// <summary>
        /// Pushes the notification page on top of this one, from the main thread.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Pushes the contact page on top of this one. Like the other commands, it only queues the
        /// navigation.
        /// </summary>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Pops this page from the navigation stack without saving anything typed into the form.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        #endregion
    }
}
