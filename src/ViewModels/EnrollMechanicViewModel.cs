/*
 * Backs a mechanic enrolment form. The constructor stores the program code, creates an empty
 * EditProfile and starts SetUIComponents. That method builds the fixed option lists locally and
 * loads marital status, education, state, ID proof and garage ID lists from App.profileService
 * while a loading dialog is shown. The view binds the notifying properties, and GetDistrictList
 * fills districts for a chosen state. The enroll command checks required choices, then Validation,
 * then SetUpdatedValues copies every field into EditUser, which is stamped with token, program
 * code, a new GUID and location and sent with SubmitGuruEnroll; the back command pops the current
 * page.
 */
using System;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using Microsoft.Maui.Controls;

using ReactiveUI;

using DormeDex.Models;
using DormeDex.Models.ServiceModel;

using Acr.UserDialogs;

using Microsoft.Maui.Graphics;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Resources.String;
using DormeDex.Views;

using Sentry;
using CommunityToolkit.Maui.Views;


namespace DormeDex.ViewModels
{
    /// <summary>
    /// Enrolmechanic view model.
    /// </summary>
    public class EnrollMechanicViewModel : ReactiveObject
    {
        /// <summary>
        /// Each bindable property in this class uses the same pattern: a backing field plus a
        /// setter that calls RaiseAndSetIfChanged. That call writes the field and raises a
        /// property-changed notification only when the new value differs from the old one, so bound
        /// controls refresh only on a real change. Assigning a backing field directly skips the
        /// notification.
        /// </summary>
        string _mobileNo;
        public string MobileNo
        {
            get { return _mobileNo; }
            set { this.RaiseAndSetIfChanged(ref _mobileNo, value); }
        }

        /// <summary>
        /// Optional second number; SetUpdatedValues copies it to s2bkmobileno, and Validation puts
        /// no rule on it.
        /// </summary>
        string _bkmobileNo;
        public string BackupMobileNumber
        {
            get { return _bkmobileNo; }
            set { this.RaiseAndSetIfChanged(ref _bkmobileNo, value); }
        }

        /// <summary>
        /// Sent as EditUser.email exactly as typed, with no format or presence check anywhere in
        /// this class.
        /// </summary>
        string email;
        public string Email
        {
            get { return email; }
            set { this.RaiseAndSetIfChanged(ref email, value); }   
        }

        /// <summary>
        /// Non-nullable, so a date of birth the user never touched stays at DateTime.MinValue, the
        /// type's default. The submit command treats exactly that value as not entered and stops
        /// with an alert.
        /// </summary>
        DateTime _userDOB;
        public DateTime UserDOB
        {
            get { return _userDOB; }
            set { this.RaiseAndSetIfChanged(ref _userDOB, value); }
        }

        /// <summary>
        /// Nullable anniversary date. Both null and DateTime.MinValue count as missing, and a date
        /// is demanded only when the chosen marital status value is "1".
        /// </summary>
        DateTime? _userDOA;
        public DateTime? UserDOA
        {
            get { return _userDOA; }
            set { this.RaiseAndSetIfChanged(ref _userDOA, value); }
        }

        /// <summary>
        /// Aadhar number as typed. Validation requires it to be non-empty and exactly 12 characters
        /// long, counting any character, so length alone decides.
        /// </summary>
        string _userAdharNo;
        public string UserAdharNo
        {
            get { return _userAdharNo; }
            set { this.RaiseAndSetIfChanged(ref _userAdharNo, value); }
        }

        /// <summary>
        /// Validation requires this to be non-empty and, as its very last step, tests it against
        /// the pattern of five letters, four digits and one letter.
        /// </summary>
        string _userPANNo;
        public string UserPANNo
        {
            get { return _userPANNo; }
            set { this.RaiseAndSetIfChanged(ref _userPANNo, value); }
        }


        /// <summary>
        /// Kept as text for the entry control. SetUpdatedValues converts it with Convert.ToInt32,
        /// so "3" becomes 3, while "three" or a number above Int32.MaxValue throws inside the
        /// submit try block and is shown as an alert with the exception message.
        /// </summary>
        string _noOfDependents;
        public string NoOfDependents
        {
            get { return _noOfDependents; }
            set { this.RaiseAndSetIfChanged(ref _noOfDependents, value); }
        }

        /// <summary>
        /// Marital status options come from the server in SetUIComponents. Like the other picker
        /// groups in this class, it is a collection, a selected item and a selected index; the
        /// submit logic reads only the selected item.
        /// </summary>
        ObservableCollection<MaritalStatus> _maritalStatus;
        public ObservableCollection<MaritalStatus> MaritalStatus
        {
            get { return _maritalStatus; }
            set { this.RaiseAndSetIfChanged(ref _maritalStatus, value); }
        }

        /// <summary>
        /// The submit command stops with an alert while this is null, and its value string decides
        /// whether an anniversary date is required.
        /// </summary>
        MaritalStatus _selectedmaritalstatus;
        public MaritalStatus Selectedmaritalstatus
        {
            get { return _selectedmaritalstatus; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatus, value); }
        }

        /// <summary>
        /// Reset to -1 once the list loads, so no status is chosen at first.
        /// </summary>
        int _selectedmaritalstatusIndex;
        public int SelectedmaritalstatusIndex
        {
            get { return _selectedmaritalstatusIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value); }
        }

        /// <summary>
        /// Assigned only in SetUpdatedValues: true when the stored marital status equals 1.
        /// Validation reads it for its own anniversary date rule.
        /// </summary>
        bool _mrgAnniversaryVisible;
        public bool MrgAnniversaryVisible
        {
            get { return _mrgAnniversaryVisible; }
            set { this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value); }
        }

        /// <summary>
        /// This backing field is public, so code that writes it directly bypasses the change
        /// notification the property setter raises.
        /// </summary>
        public ObservableCollection<Education> _educationStatus;
        public ObservableCollection<Education> EducationStatus
        {
            get { return _educationStatus; }
            set { this.RaiseAndSetIfChanged(ref _educationStatus, value); }
        }

        /// <summary>
        /// Public backing field; a direct write does not notify bound controls. Submit stops with
        /// an alert while the selection is null.
        /// </summary>
        public Education _selectededucation;
        public Education SelectedEducation
        {
            get { return _selectededucation; }
            set { this.RaiseAndSetIfChanged(ref _selectededucation, value); }
        }

        /// <summary>
        /// Reset to -1 after the education list loads so nothing is preselected.
        /// </summary>
        int _selectedEducationIndex;
        public int SelectedEducationIndex
        {
            get { return _selectedEducationIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedEducationIndex, value); }
        }

        /// <summary>
        /// Public backing field; a direct write does not notify bound controls, while the property
        /// replaces the whole list after the state lookup succeeds.
        /// </summary>
        public ObservableCollection<State> _state;
        public ObservableCollection<State> States
        {
            get { return _state; }
            set { this.RaiseAndSetIfChanged(ref _state, value); }
        }

        /// <summary>
        /// Chosen state. The submit command refuses to continue while it is null, and its value is
        /// sent as s1state.
        /// </summary>
        State _selectedState;
        public State SelectedState
        {
            get { return _selectedState; }
            set { this.RaiseAndSetIfChanged(ref _selectedState, value); }
        }

        /// <summary>
        /// Reset to -1 after the state list loads.
        /// </summary>
        int _selectedStateIndex;
        public int SelectedStateIndex
        {
            get { return _selectedStateIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedStateIndex, value); }
        }

        /// <summary>
        /// Filled from GetIDProof; unlike the other lists it has no matching selected-item or index
        /// property here.
        /// </summary>
        ObservableCollection<IDProof> _idProof;
        public ObservableCollection<IDProof> IDProof
        {
            get { return _idProof; }
            set { this.RaiseAndSetIfChanged(ref _idProof, value); }
        }

        /// <summary>
        /// Three account types built locally in SetUIComponents. A null selection fails Validation,
        /// and the chosen item's value becomes EditUser.MechanicAccountType.
        /// </summary>
        ObservableCollection<AccountType> _accountType;
        public ObservableCollection<AccountType> AccountType
        {
            get { return _accountType; }
            set { this.RaiseAndSetIfChanged(ref _accountType, value); }
        }

        /// <summary>
        /// May be preselected in SetUIComponents when EditUser already holds an account type value.
        /// </summary>
        AccountType _accountTypeSelectedItem;
        public AccountType AccountTypeSelectedItem
        {
            get { return _accountTypeSelectedItem; }
            set { this.RaiseAndSetIfChanged(ref _accountTypeSelectedItem,
                                            value); }
        }

        int _accountTypeSelectedIndex;
        public int AccountTypeSelectedIndex
        {
            get { return _accountTypeSelectedIndex; }
            set { this.RaiseAndSetIfChanged(ref _accountTypeSelectedIndex, value); }
        }

        /// <summary>
        /// Replaced as a whole on each successful GetDistrictList call, so switching state swaps in
        /// a new list; the previous SelectedDistrict object belongs to the old list.
        /// </summary>
        ObservableCollection<District> _districts;
        public ObservableCollection<District> Districts
        {
            get { return _districts; }
            set { this.RaiseAndSetIfChanged(ref _districts, value); }
        }

        /// <summary>
        /// Required before submit; its value is sent as s1district and is also the key used to
        /// preselect when districts load.
        /// </summary>
        District _selectedDistrict;
        public District SelectedDistrict
        {
            get { return _selectedDistrict; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrict, value); }
        }

        int _selectedDistrictIndex;
        public int SelectedDistrictIndex
        {
            get { return _selectedDistrictIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedDistrictIndex, value); }
        }

        /// <summary>
        /// Plain auto-properties with no change notification. ProgramCode is set by the constructor
        /// and passed to GetGarageIDs, GetDistrict, the submitted profile and the home page pushed
        /// after success.
        /// </summary>
        public string ProgramCode { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// GarageOwnerName and ShopOwnerName are both required by Validation and are sent as
        /// s1garageownername and s1shopownersname.
        /// </summary>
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

        /// <summary>
        /// Address lines, city and pin are all required by Validation; tehsil and taluka are sent
        /// as typed, even when empty.
        /// </summary>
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
        /// Pin as text. Validation requires exactly 6 characters, so "123456" passes and "12345" is
        /// rejected.
        /// </summary>
        string _shopPin;
        public string ShopPin
        {
            get { return _shopPin; }
            set { this.RaiseAndSetIfChanged(ref _shopPin, value); }
        }




        /// <summary>
        /// Image sources shown for the photo slots. SetUIComponents points each at the placeholder
        /// image file through ImageSource's implicit conversion from a string.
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
        /// Garage IDs loaded per program code. An item whose value converts to 0 means the user
        /// types the garage name into GarageName; any positive value uses the item's own text as
        /// the name.
        /// </summary>
        ObservableCollection<GarageIDS> _garageIds;
        public ObservableCollection<GarageIDS> GarageIds
        {
            get { return _garageIds; }
            set { this.RaiseAndSetIfChanged(ref _garageIds, value); }
        }

        /// <summary>
        /// Optional for Validation, but when chosen its value must convert to an int, or
        /// SetUpdatedValues throws into the submit catch.
        /// </summary>
        GarageIDS _selectedGarageId;
        public GarageIDS SelectedGarageId
        {
            get { return _selectedGarageId; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageId, value); }
        }

        int _garageIdSelectedIndex;
        public int GarageIDSelectedIndex
        {
            get { return _garageIdSelectedIndex; }
            set { this.RaiseAndSetIfChanged(ref _garageIdSelectedIndex, value); }
        }


        /// <summary>
        /// Speciality flags: Validation requires at least one of Mechanical, Electrical and
        /// BodyWork.
        /// </summary>
        bool _mechanical;
        public bool Mechanical
        {
            get { return _mechanical; }
            set { this.RaiseAndSetIfChanged(ref _mechanical, value); }
        }


        bool _electrical;
        public bool Electrical
        {
            get { return _electrical; }
            set { this.RaiseAndSetIfChanged(ref _electrical, value); }
        }


        bool _bodyWork;
        public bool BodyWork
        {
            get { return _bodyWork; }
            set { this.RaiseAndSetIfChanged(ref _bodyWork, value); }
        }

        /// <summary>
        /// Garage types built locally with abbr values "1" to "3". The chosen abbr is sent as
        /// garageType, and unlike most pickers no selection is required by Validation.
        /// </summary>
        ObservableCollection<GarageType> _garageTypes;
        public ObservableCollection<GarageType> GarageTypes
        {
            get { return _garageTypes; }
            set { this.RaiseAndSetIfChanged(ref _garageTypes, value); }
        }

        /// <summary>
        /// Read only in SetUpdatedValues, where a null selection leaves garageType as it was.
        /// </summary>
        GarageType _selectedGarageType;
        public GarageType SelectedGarageType
        {
            get { return _selectedGarageType; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageType, value); }
        }

        int _selectedGarageTypeindex;
        public int SelectedGarageTypeIndex
        {
            get { return _selectedGarageTypeindex; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageTypeindex, value); }
        }

        /// <summary>
        /// Owned or leased choice; required by Validation and sent as its value string.
        /// </summary>
        ObservableCollection<GarageOwnLease> _garageOwnLeases;
        public ObservableCollection<GarageOwnLease> GarageOwnLeases
        {
            get { return _garageOwnLeases; }
            set { this.RaiseAndSetIfChanged(ref _garageOwnLeases, value); }
        }

        /// <summary>
        /// Null fails Validation with the owned-or-leased alert.
        /// </summary>
        GarageOwnLease _selectedGarageOwnLease;
        public GarageOwnLease SelectedGarageOwnLeases
        {
            get { return _selectedGarageOwnLease; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageOwnLease, value); }
        }

        int _selectedGarageOwnLeaseIndex;
        public int SelectedGarageOwnLeasesIndex
        {
            get { return _selectedGarageOwnLeaseIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedGarageOwnLeaseIndex, value); }
        }

        /// <summary>
        /// Free text sent as TotalGarageAreainSqft, with no validation.
        /// </summary>
        string _garageAreaSQFT;
        public string GarageAreaSQFT
        {
            get { return _garageAreaSQFT; }
            set { this.RaiseAndSetIfChanged(ref _garageAreaSQFT, value); }
        }

        /// <summary>
        /// Diagnostic tool flags: Validation requires at least one of InSite, TDSLite and Others.
        /// </summary>
        bool _insite;
        public bool InSite
        {
            get { return _insite; }
            set { this.RaiseAndSetIfChanged(ref _insite, value); }
        }

        bool _tdsLite;
        public bool TDSLite
        {
            get { return _tdsLite; }
            set { this.RaiseAndSetIfChanged(ref _tdsLite, value); }
        }

        bool _others;
        public bool Others
        {
            get { return _others; }
            set { this.RaiseAndSetIfChanged(ref _others, value); }
        }

        /// <summary>
        /// Mirrors Others, but only once SetUpdatedValues runs. It gates both copying
        /// AvailabilityofDiagnosticToolsOthers and the Validation rule that this text be filled.
        /// </summary>
        bool _othersEnabled;
        public bool OthersEnabled
        {
            get { return _othersEnabled; }
            set { this.RaiseAndSetIfChanged(ref _othersEnabled, value); }
        }

        /// <summary>
        /// Free-text tool description; copied into EditUser only while OthersEnabled is true and
        /// the text is not empty.
        /// </summary>
        string _diagnosticothers;
        public string AvailabilityofDiagnosticToolsOthers
        {
            get { return _diagnosticothers; }
            set { this.RaiseAndSetIfChanged(ref _diagnosticothers, value); }
        }


        string _username;
        public string Username
        {
            get { return _username; }
            set { this.RaiseAndSetIfChanged(ref _username, value); }
        }

        /// <summary>
        /// The seven make flags, of which Validation requires at least one; each is copied to the
        /// matching EditUser flag.
        /// </summary>
        bool _dormedex;
        public bool DormeDex
        {
            get { return _dormedex; }
            set { this.RaiseAndSetIfChanged(ref _dormedex, value); }
        }

        bool _ashokLeyland;
        public bool AshokLeyland
        {
            get { return _ashokLeyland; }
            set { this.RaiseAndSetIfChanged(ref _ashokLeyland, value); }
        }

        bool _eicher;
        public bool Eicher
        {
            get { return _eicher; }
            set { this.RaiseAndSetIfChanged(ref _eicher, value); }
        }

        bool _mahindra;
        public bool Mahindra
        {
            get { return _mahindra; }
            set { this.RaiseAndSetIfChanged(ref _mahindra, value); }
        }

        bool _amw;
        public bool Amw
        {
            get { return _amw; }
            set { this.RaiseAndSetIfChanged(ref _amw, value); }
        }

        bool _bharathbenz;
        public bool BharatBenz
        {
            get { return _bharathbenz; }
            set { this.RaiseAndSetIfChanged(ref _bharathbenz, value); }
        }

        bool _all;
        public bool All
        {
            get { return _all; }
            set { this.RaiseAndSetIfChanged(ref _all, value); }
        }

        /// <summary>
        /// Vehicle model type choices, built locally with three items; a selection is required.
        /// </summary>
        ObservableCollection<VehicleModelTypeService> _modeltypeService;
        public ObservableCollection<VehicleModelTypeService> VehicleModelTypeServices
        {
            get { return _modeltypeService; }
            set { this.RaiseAndSetIfChanged(ref _modeltypeService, value); }
        }

        /// <summary>
        /// Null fails Validation; otherwise its value string is sent as VehicleModelTypeService.
        /// </summary>
        VehicleModelTypeService _selectedmodeltypeService;
        public VehicleModelTypeService SelectedVehicleModelTypeService
        {
            get { return _selectedmodeltypeService; }
            set { this.RaiseAndSetIfChanged(ref _selectedmodeltypeService, value); }
        }

        int _selectedmodeltypeServiceIndex;
        public int SelectedVehicleModelTypeServiceIndex
        {
            get { return _selectedmodeltypeServiceIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedmodeltypeServiceIndex, value); }
        }

        /// <summary>
        /// Four local choices for the type of vehicles attended; a selection is required.
        /// </summary>
        ObservableCollection<TypeofVehiclesAttended> _typeofVehiclesAttendeds;
        public ObservableCollection<TypeofVehiclesAttended> TypeofVehiclesAttendeds
        {
            get { return _typeofVehiclesAttendeds; }
            set { this.RaiseAndSetIfChanged(ref _typeofVehiclesAttendeds, value); }
        }

        /// <summary>
        /// Null fails Validation; otherwise its value string is sent as TypeofVehiclesAttended.
        /// </summary>
        TypeofVehiclesAttended _selectedtypeofVehiclesAttended;
        public TypeofVehiclesAttended SelectedTypeofVehiclesAttended
        {
            get { return _selectedtypeofVehiclesAttended; }
            set { this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttended, value); }
        }

        int _selectedtypeofVehiclesAttendedIndex;
        public int SelectedTypeofVehiclesAttendedIndex
        {
            get { return _selectedtypeofVehiclesAttendedIndex; }
            set { this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttendedIndex, value); }
        }

        /// <summary>
        /// Required by Validation; sent as DateofBusinessIncorporation only when not null.
        /// </summary>
        DateTime? _dateofBusinessIncorp;
        public DateTime? DateofBusinessIncorp
        {
            get { return _dateofBusinessIncorp; }
            set { this.RaiseAndSetIfChanged(ref _dateofBusinessIncorp, value); }
        }

        /// <summary>
        /// Proof type for business incorporation as free text, required non-empty.
        /// </summary>
        string _proofType;
        public string ProofType
        {
            get { return _proofType; }
            set { this.RaiseAndSetIfChanged(ref _proofType, value); }
        }

        /// <summary>
        /// Placeholder image at start, like the other photo slots; the document upload itself is
        /// checked through EditUser.DocumentProof.
        /// </summary>
        ImageSource _docProofPicture;
        public ImageSource DocProofPicture
        {
            get { return _docProofPicture; }
            set { this.RaiseAndSetIfChanged(ref _docProofPicture, value); }
        }

        /// <summary>
        /// SpareParts, Lubricants and DEFs are each a two-item Yes/No list built locally. Each
        /// needs a selection, and the chosen item's value string is sent rather than its name.
        /// </summary>
        ObservableCollection<SparePart> _spareParts;
        public ObservableCollection<SparePart> SpareParts
        {
            get { return _spareParts; }
            set { this.RaiseAndSetIfChanged(ref _spareParts, value); }
        }

        /// <summary>
        /// Null fails Validation with the spare parts alert.
        /// </summary>
        SparePart _selectedSparePart;
        public SparePart SelectedSparePart
        {
            get { return _selectedSparePart; }
            set { this.RaiseAndSetIfChanged(ref _selectedSparePart, value); }
        }

        int _selectedSparePartindex;
        public int SelectedSparePartIndex
        {
            get { return _selectedSparePartindex; }
            set { this.RaiseAndSetIfChanged(ref _selectedSparePartindex, value); }
        }


        ObservableCollection<Lubricant> _lubricants;
        public ObservableCollection<Lubricant> Lubricants
        {
            get { return _lubricants; }
            set { this.RaiseAndSetIfChanged(ref _lubricants, value); }
        }

        Lubricant _selectedLubricant;
        public Lubricant SelectedLubricant
        {
            get { return _selectedLubricant; }
            set { this.RaiseAndSetIfChanged(ref _selectedLubricant, value); }
        }

        int _selectedLubricantindex;
        public int SelectedLubricantIndex
        {
            get { return _selectedLubricantindex; }
            set { this.RaiseAndSetIfChanged(ref _selectedLubricantindex, value); }
        }

        ObservableCollection<DEF> _defs;
        public ObservableCollection<DEF> DEFs
        {
            get { return _defs; }
            set { this.RaiseAndSetIfChanged(ref _defs, value); }
        }

        DEF _selectedDEF;
        public DEF SelectedDEF
        {
            get { return _selectedDEF; }
            set { this.RaiseAndSetIfChanged(ref _selectedDEF, value); }
        }

        int _selectedDEFindex;
        public int SelectedDEFIndex
        {
            get { return _selectedDEFindex; }
            set { this.RaiseAndSetIfChanged(ref _selectedDEFindex, value); }
        }

        /// <summary>
        /// Each major-area group below has a status flag, detail text, an Enabled flag and an
        /// Opacity. For the first six areas the details are an approximate month and a buys-from
        /// text. Validation accepts either one and rejects a checked area only when both are empty.
        /// </summary>
        bool _engine;
        public bool Engine
        {
            get { return _engine; }
            set { this.RaiseAndSetIfChanged(ref _engine, value); }
        }

        string _engineapproxMonth;
        public string EngineApproxMonth
        {
            get { return _engineapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _engineapproxMonth, value); }
        }

        string _enginebuyfrom;
        public string EngineBuyFrom
        {
            get { return _enginebuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _enginebuyfrom, value); }
        }

        /// <summary>
        /// The Enabled flags of the major areas are bindable only; no code in this class reads or
        /// sets them.
        /// </summary>
        bool _engineEnabled;
        public bool EngineEnabled
        {
            get { return _engineEnabled; }
            set { this.RaiseAndSetIfChanged(ref _engineEnabled, value); }
        }

        /// <summary>
        /// Each area opacity starts at 0.5 in SetUIComponents.
        /// </summary>
        double _engineOpacity;
        public double EngineOpacity
        {
            get { return _engineOpacity; }
            set { this.RaiseAndSetIfChanged(ref _engineOpacity, value); }
        }

        bool _gears;
        public bool Gears
        {
            get { return _gears; }
            set { this.RaiseAndSetIfChanged(ref _gears, value); }
        }

        string _gearapproxMonth;
        public string GearApproxMonth
        {
            get { return _gearapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _gearapproxMonth, value); }
        }

        string _gearbuyfrom;
        public string GearBuyFrom
        {
            get { return _gearbuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _gearbuyfrom, value); }
        }

        bool _gearEnabled;
        public bool GearEnabled
        {
            get { return _gearEnabled; }
            set { this.RaiseAndSetIfChanged(ref _gearEnabled, value); }
        }

        double _gearOpacity;
        public double GearOpacity
        {
            get { return _gearOpacity; }
            set { this.RaiseAndSetIfChanged(ref _gearOpacity, value); }
        }

        bool _brakeparts;
        public bool BrakeParts
        {
            get { return _brakeparts; }
            set { this.RaiseAndSetIfChanged(ref _brakeparts, value); }
        }

        string _brakeapproxMonth;
        public string BrakeApproxMonth
        {
            get { return _brakeapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _brakeapproxMonth, value); }
        }

        string _brakebuyfrom;
        public string BrakeBuyFrom
        {
            get { return _brakebuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _brakebuyfrom, value); }
        }

        bool _brakeEnabled;
        public bool BrakeEnabled
        {
            get { return _brakeEnabled; }
            set { this.RaiseAndSetIfChanged(ref _brakeEnabled, value); }
        }

        double _brakePartsOpacity;
        public double BrakePartsOpacity
        {
            get { return _brakePartsOpacity; }
            set { this.RaiseAndSetIfChanged(ref _brakePartsOpacity, value); }
        }

        bool _clutches;
        public bool Clutches
        {
            get { return _clutches; }
            set { this.RaiseAndSetIfChanged(ref _clutches, value); }
        }

        string _clutchapproxMonth;
        public string ClutchApproxMonth
        {
            get { return _clutchapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _clutchapproxMonth, value); }
        }

        string _clutchbuyfrom;
        public string ClutchBuyFrom
        {
            get { return _clutchbuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _clutchbuyfrom, value); }
        }

        bool _clutchEnabled;
        public bool ClutchEnabled
        {
            get { return _clutchEnabled; }
            set { this.RaiseAndSetIfChanged(ref _clutchEnabled, value); }
        }

        double _clutchOpacity;
        public double ClutchOpacity
        {
            get { return _clutchOpacity; }
            set { this.RaiseAndSetIfChanged(ref _clutchOpacity, value); }
        }

        bool _radiator;
        public bool Radiator
        {
            get { return _radiator; }
            set { this.RaiseAndSetIfChanged(ref _radiator, value); }
        }

        string _radiatorapproxMonth;
        public string RadiatorApproxMonth
        {
            get { return _radiatorapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _radiatorapproxMonth, value); }
        }

        string _radiatorbuyfrom;
        public string RadiatorBuyFrom
        {
            get { return _radiatorbuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _radiatorbuyfrom, value); }
        }

        bool _radiatorEnabled;
        public bool RadiatorEnabled
        {
            get { return _radiatorEnabled; }
            set { this.RaiseAndSetIfChanged(ref _radiatorEnabled, value); }
        }

        double _radiatorOpacity;
        public double RadiatorOpacity
        {
            get { return _radiatorOpacity; }
            set { this.RaiseAndSetIfChanged(ref _radiatorOpacity, value); }
        }

        bool _electricwork;
        public bool ElectricWork
        {
            get { return _electricwork; }
            set { this.RaiseAndSetIfChanged(ref _electricwork, value); }
        }

        string _electricapproxMonth;
        public string ElectricApproxMonth
        {
            get { return _electricapproxMonth; }
            set { this.RaiseAndSetIfChanged(ref _electricapproxMonth, value); }
        }

        string _electricbuyfrom;
        public string ElectricBuyFrom
        {
            get { return _electricbuyfrom; }
            set { this.RaiseAndSetIfChanged(ref _electricbuyfrom, value); }
        }

        bool _electricEnabled;
        public bool ElectricEnabled
        {
            get { return _electricEnabled; }
            set { this.RaiseAndSetIfChanged(ref _electricEnabled, value); }
        }

        double _electricWorkOpacity;
        public double ElectricWorkOpacity
        {
            get { return _electricWorkOpacity; }
            set { this.RaiseAndSetIfChanged(ref _electricWorkOpacity, value); }
        }

        /// <summary>
        /// From suspension onward, each area has a single detail string that must be non-empty
        /// whenever its status flag is set.
        /// </summary>
        bool _suspensionStatus;
        public bool SuspensionStatus
        {
            get { return _suspensionStatus; }
            set { this.RaiseAndSetIfChanged(ref _suspensionStatus, value); }
        }

        string _suspension;
        public string Suspension
        {
            get { return _suspension; }
            set { this.RaiseAndSetIfChanged(ref _suspension, value); }
        }

        bool _suspensionEnabled;
        public bool SuspensionEnabled
        {
            get { return _suspensionEnabled; }
            set { this.RaiseAndSetIfChanged(ref _suspensionEnabled, value); }
        }

        double _suspensionOpacity;
        public double SuspensionOpacity
        {
            get { return _suspensionOpacity; }
            set { this.RaiseAndSetIfChanged(ref _suspensionOpacity, value); }
        }

        bool _bodyPartStatus;
        public bool BodyPartStatus
        {
            get { return _bodyPartStatus; }
            set { this.RaiseAndSetIfChanged(ref _bodyPartStatus, value); }
        }

        string _bodyPart;
        public string BodyPart
        {
            get { return _bodyPart; }
            set { this.RaiseAndSetIfChanged(ref _bodyPart, value); }
        }

        bool _bodyPartEnabled;
        public bool BodyPartEnabled
        {
            get { return _bodyPartEnabled; }
            set { this.RaiseAndSetIfChanged(ref _bodyPartEnabled, value); }
        }

        double _bodyPartsOpacity;
        public double BodyPartsOpacity
        {
            get { return _bodyPartsOpacity; }
            set { this.RaiseAndSetIfChanged(ref _bodyPartsOpacity, value); }
        }

        bool _generalServiceStatus;
        public bool GeneralServiceStatus
        {
            get { return _generalServiceStatus; }
            set { this.RaiseAndSetIfChanged(ref _generalServiceStatus, value); }
        }

        string _generalService;
        public string GeneralService
        {
            get { return _generalService; }
            set { this.RaiseAndSetIfChanged(ref _generalService, value); }
        }

        bool _generalServiceEnabled;
        public bool GeneralServiceEnabled
        {
            get { return _generalServiceEnabled; }
            set { this.RaiseAndSetIfChanged(ref _generalServiceEnabled, value); }
        }

        double _generalServiceOpacity;
        public double GeneralServiceOpacity
        {
            get { return _generalServiceOpacity; }
            set { this.RaiseAndSetIfChanged(ref _generalServiceOpacity, value); }
        }

        bool _oilFilterServiceStatus;
        public bool OilFilterServiceStatus
        {
            get { return _oilFilterServiceStatus; }
            set { this.RaiseAndSetIfChanged(ref _oilFilterServiceStatus, value); }
        }

        string _oilFilterService;
        public string OilFilterService
        {
            get { return _oilFilterService; }
            set { this.RaiseAndSetIfChanged(ref _oilFilterService, value); }
        }

        bool _oilFilterServiceEnabled;
        public bool OilFilterServiceEnabled
        {
            get { return _oilFilterServiceEnabled; }
            set { this.RaiseAndSetIfChanged(ref _oilFilterServiceEnabled, value); }
        }

        double _oilFilterServiceOpacity;
        public double OilFilterServiceOpacity
        {
            get { return _oilFilterServiceOpacity; }
            set { this.RaiseAndSetIfChanged(ref _oilFilterServiceOpacity, value); }
        }

        bool _rearAxleRepairStatus;
        public bool RearAxleRepairStatus
        {
            get { return _rearAxleRepairStatus; }
            set { this.RaiseAndSetIfChanged(ref _rearAxleRepairStatus, value); }
        }

        string _rearAxleRepair;
        public string RearAxleRepair
        {
            get { return _rearAxleRepair; }
            set { this.RaiseAndSetIfChanged(ref _rearAxleRepair, value); }
        }

        bool _rearAxleRepairEnabled;
        public bool RearAxleRepairEnabled
        {
            get { return _rearAxleRepairEnabled; }
            set { this.RaiseAndSetIfChanged(ref _rearAxleRepairEnabled, value); }
        }

        double _rearAxleRepairOpacity;
        public double RearAxleRepairOpacity
        {
            get { return _rearAxleRepairOpacity; }
            set { this.RaiseAndSetIfChanged(ref _rearAxleRepairOpacity, value); }
        }

        bool _propellerShaftRepairsStatus;
        public bool PropellerShaftRepairsStatus
        {
            get { return _propellerShaftRepairsStatus; }
            set { this.RaiseAndSetIfChanged(ref _propellerShaftRepairsStatus, value); }
        }

        string _propellerShaftRepairs;
        public string PropellerShaftRepairs
        {
            get { return _propellerShaftRepairs; }
            set { this.RaiseAndSetIfChanged(ref _propellerShaftRepairs, value); }
        }

        bool _propellerShaftRepairsEnabled;
        public bool PropellerShaftRepairsEnabled
        {
            get { return _propellerShaftRepairsEnabled; }
            set { this.RaiseAndSetIfChanged(ref _propellerShaftRepairsEnabled, value); }
        }

        double _propellerShaftRepairOpacity;
        public double PropellerShaftRepairOpacity
        {
            get { return _propellerShaftRepairOpacity; }
            set { this.RaiseAndSetIfChanged(ref _propellerShaftRepairOpacity, value); }
        }

        /// <summary>
        /// Labels for the two ID fields; SetUIComponents picks different resource strings when the
        /// profile's country name is Bangladesh.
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

        /// <summary>
        /// Count text and badge visibility come from AppConstants.NotificationCount at
        /// initialisation; the badge shows only when the count is above zero.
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

        /// <summary>
        /// Typed garage name, used and required only when the selected garage ID converts to 0.
        /// </summary>
        string _garageName;
        public string GarageName
        {
            get { return _garageName; }
            set { this.RaiseAndSetIfChanged(ref _garageName, value); }
        }

        /// <summary>
        /// Set false at initialisation and not changed elsewhere in this class.
        /// </summary>
        bool _garageNameVisible;
        public bool GarageNameVisible
        {
            get { return _garageNameVisible; }
            set { this.RaiseAndSetIfChanged(ref _garageNameVisible, value); }
        }

        double _otherOpacity;
        public double OtherOpacity
        {
            get { return _otherOpacity; }
            set { this.RaiseAndSetIfChanged(ref _otherOpacity, value); }
        }


        /// <summary>
        /// Profile object that collects every value sent to the server. It is created empty in the
        /// constructor and is public, so its fields, such as the image strings Validation requires,
        /// can also be set from outside this class.
        /// </summary>
        public EditProfile EditUser { get; set; }


        #region Commands

        /// <summary>
        /// Both commands wrap a lambda that discards the returned observable, so each command
        /// finishes at once while the real work runs later on the main thread.
        /// </summary>
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> EnrollMechanicCommand { get; }


        #endregion

        /// <summary>
        /// Order matters: EditUser must exist before SetUIComponents, whose account type step reads
        /// EditUser.MechanicAccountType. SetUIComponents is async void, so the constructor returns
        /// while the server lists are still loading.
        /// </summary>
        public EnrollMechanicViewModel(string programcode)
        {
            BackRedirectCommand = ReactiveCommand.Create(() => { _ = ExecuteBackRedirectCommand(); });
            EnrollMechanicCommand = ReactiveCommand.Create(() => { _ = ExecuteEnrollMechanicCommand(); });

            this.ProgramCode = programcode;
            EditUser = new EditProfile();
            this.SetUIComponents();
        }

        #region UI Initialization

        /// <summary>
        /// Runs once from the constructor. It shows one loading dialog, sets defaults and builds
        /// the fixed option lists synchronously, then awaits five server lookups one after another.
        /// Each lookup has its own try block, so a failure in one still lets the later ones run,
        /// and the finally block hides the dialog after the last.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");

                // All thirteen opacities start at half, OtherOpacity included.
                EngineOpacity = 0.5;
                GearOpacity = 0.5;
                BrakePartsOpacity = 0.5;
                ClutchOpacity = 0.5;
                OtherOpacity = 0.5;
                RadiatorOpacity = 0.5;
                ElectricWorkOpacity = 0.5;
                SuspensionOpacity = 0.5;
                BodyPartsOpacity = 0.5;
                GeneralServiceOpacity = 0.5;
                OilFilterServiceOpacity = 0.5;
                RearAxleRepairOpacity = 0.5;
                PropellerShaftRepairOpacity = 0.5;

                GarageNameVisible = false;


                // Reads the shared count once; later changes to AppConstants.NotificationCount do
                // not show until a new view model is created.
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;

                // AppConstants.Profile.values must be loaded before this view model is built. If
                // it is null, this access throws and the outer catch skips every remaining step,
                // including all server lookups, before the dialog is hidden.
                Adharlabel = (AppConstants.Profile.values.countryname == "Bangladesh") ? AppResources.InternalCSPageTextNationalID
                                                                                        : AppResources.InternalCSPageTextAadharCardNo;
                Panlabel = (AppConstants.Profile.values.countryname == "Bangladesh") ? AppResources.InternalCSPageTextBkashNumber :
                                                                                                  AppResources.InternalCSPageTextPANCardNo;

                #region Type Of Garage

                // Fixed garage types; abbr is the value later sent, and name is only for display.
                GarageTypes = new ObservableCollection<GarageType>();

                GarageType garagetype = new GarageType();
                garagetype.abbr = "1";
                garagetype.name = "A - Have Own Garage/Workshop";
                GarageTypes.Add(garagetype);

                GarageType garagetype1 = new GarageType();
                garagetype1.abbr = "2";
                garagetype1.name = "B - Working in someone else’s garage/workshop";
                GarageTypes.Add(garagetype1);

                GarageType garagetype2 = new GarageType();
                garagetype2.abbr = "3";
                garagetype2.name = "C - Do not have a garage/workshop";
                GarageTypes.Add(garagetype2);

                #endregion

                #region Garage OwnLease


                // The value strings here and in the lists below are the codes sent to the server
                // for the chosen item; the names are only for display.
                GarageOwnLeases = new ObservableCollection<GarageOwnLease>();

                GarageOwnLease garageownLease = new GarageOwnLease();
                garageownLease.value = "21";
                garageownLease.name = "Owned";
                GarageOwnLeases.Add(garageownLease);

                GarageOwnLease garageownLease1 = new GarageOwnLease();
                garageownLease1.value = "22";
                garageownLease1.name = "Leased";
                GarageOwnLeases.Add(garageownLease1);

                #endregion


                #region Vehicle ModelType

                // Three model type choices in display order.
                VehicleModelTypeServices = new ObservableCollection<VehicleModelTypeService>();

                VehicleModelTypeService vehiclemodelservice = new VehicleModelTypeService();
                vehiclemodelservice.value = "12";
                vehiclemodelservice.name = "M&HCV";
                VehicleModelTypeServices.Add(vehiclemodelservice);

                VehicleModelTypeService vehiclemodelservice1 = new VehicleModelTypeService();
                vehiclemodelservice1.value = "13";
                vehiclemodelservice1.name = "S&LCV";
                VehicleModelTypeServices.Add(vehiclemodelservice1);

                VehicleModelTypeService vehiclemodelservice2 = new VehicleModelTypeService();
                vehiclemodelservice2.value = "14";
                vehiclemodelservice2.name = "Full Range";
                VehicleModelTypeServices.Add(vehiclemodelservice2);

                #endregion

                #region Type of Vehicle attended
                // Four vehicle types; unlike the lists above, name is set before value, which has
                // no effect on the result.
                TypeofVehiclesAttendeds = new ObservableCollection<TypeofVehiclesAttended>();

                TypeofVehiclesAttended type = new TypeofVehiclesAttended();
                type.name = "SLCV";
                type.value = "23";
                TypeofVehiclesAttendeds.Add(type);

                TypeofVehiclesAttended type1 = new TypeofVehiclesAttended();
                type1.name = "Trucks-Market load";
                type1.value = "24";
                TypeofVehiclesAttendeds.Add(type1);

                TypeofVehiclesAttended type2 = new TypeofVehiclesAttended();
                type2.name = "Tippers";
                type2.value = "25";
                TypeofVehiclesAttendeds.Add(type2);

                TypeofVehiclesAttended type3 = new TypeofVehiclesAttended();
                type3.name = "Buses";
                type3.value = "26";
                TypeofVehiclesAttendeds.Add(type3);

                #endregion

                #region SpareParts
                // Yes is added first, so index 0 is Yes and index 1 is No in each of the three
                // Yes/No lists.
                SpareParts = new ObservableCollection<SparePart>();

                SparePart spareparts = new SparePart();
                spareparts.name = "Yes";
                spareparts.value = "30";
                SpareParts.Add(spareparts);

                SparePart spareparts1 = new SparePart();
                spareparts1.name = "No";
                spareparts1.value = "31";
                SpareParts.Add(spareparts1);

                #endregion

                #region Lubricants
                Lubricants = new ObservableCollection<Lubricant>();

                Lubricant lubricants = new Lubricant();
                lubricants.name = "Yes";
                lubricants.value = "32";
                Lubricants.Add(lubricants);

                Lubricant lubricants1 = new Lubricant();
                lubricants1.name = "No";
                lubricants1.value = "33";
                Lubricants.Add(lubricants1);

                #endregion

                #region DEF
                DEFs = new ObservableCollection<DEF>();

                DEF defs = new DEF();
                defs.name = "Yes";
                defs.value = "34";
                DEFs.Add(defs);

                DEF def1 = new DEF();
                def1.name = "No";
                def1.value = "35";
                DEFs.Add(def1);

                #endregion

                // Each string converts implicitly to a file ImageSource, so every photo slot shows
                // the placeholder until replaced.
                ProfilePicture = "placeholder.jpg";
                AadharPicture = "placeholder.jpg";
                PANPicture = "placeholder.jpg";
                ShopPicture = "placeholder.jpg";
                WithMSRDSRPicture = "placeholder.jpg";
                DocProofPicture = "placeholder.jpg";

                // -1 means no item is chosen, so the locally built pickers start empty and their
                // Selected properties stay null until the user picks.
                SelectedGarageTypeIndex = -1;
                SelectedGarageOwnLeasesIndex = -1;
                SelectedVehicleModelTypeServiceIndex = -1;
                SelectedTypeofVehiclesAttendedIndex = -1;
                SelectedSparePartIndex = -1;
                SelectedLubricantIndex = -1;
                SelectedDEFIndex = -1;


                #region Marital Status



                // Server lookup pattern used for each list: only an HTTP 200 is parsed, and any
                // other status leaves the list unset with no message. A 200 body is read as the
                // typed response; if its success flag is false, the same body is read again as
                // ErrorMessageResponse and its error shown as a toast. Exceptions, including bad
                // JSON, are caught and ignored.
                try
                {
                    ServiceResponse response = await App.profileService.GetMaritalStatus();

                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        MaritalStatusResponse marResponse = JsonSerializer.Deserialize<MaritalStatusResponse>(response.Content);

                        if (marResponse.success)
                        {
                            // Copies the returned values into a new collection, replacing any
                            // previous one and notifying the picker.
                            MaritalStatus = new ObservableCollection<MaritalStatus>(marResponse.values);

                            // The reset comes after the list is set, so the new list starts with
                            // no choice.
                            SelectedmaritalstatusIndex = -1;

                        }
                        else
                        {
                            ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                            // The toast service is resolved through DependencyService at each use;
                            // the error text comes straight from the server body.
                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                {

                }



                #endregion


                #region Education

                try
                {
                    // Education follows the same pattern as marital status, with the index reset
                    // after loading.
                    ServiceResponse response = await App.profileService.GetEducation();

                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        EducationResponse eduResponse = JsonSerializer.Deserialize<EducationResponse>(response.Content);

                        if (eduResponse.success)
                        {
                            EducationStatus = new ObservableCollection<Education>(eduResponse.values);

                            SelectedEducationIndex = -1;

                        }
                        else
                        {
                            ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                {

                }


                #endregion

                #region State

                try
                {
                    // States load without a program code, unlike districts and garage IDs.
                    ServiceResponse response = await App.profileService.GetState();

                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        StateRespone stateResponse = JsonSerializer.Deserialize<StateRespone>(response.Content);

                        if (stateResponse.success)
                        {
                            States = new ObservableCollection<State>(stateResponse.values);

                            SelectedStateIndex = -1;

                        }
                        else
                        {
                            ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                {

                }


                #endregion

                #region ID Proof

                try
                {
                    // ID proofs are loaded, but no index is reset and no selection is tracked.
                    ServiceResponse response = await App.profileService.GetIDProof();

                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        IDProofResponse iDProofResponse = JsonSerializer.Deserialize<IDProofResponse>(response.Content);

                        if (iDProofResponse.success)
                        {
                            IDProof = new ObservableCollection<IDProof>(iDProofResponse.values);

                        }
                        else
                        {
                            ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                {

                }


                #endregion

                #region Account Type


                try
                {
                    // Account types are local and need no network; this try guards only the
                    // preselection lookup below.
                    AccountType = new ObservableCollection<Models.AccountType>();

                    AccountType mechanic = new AccountType();
                    mechanic.text = "Mechanic";
                    mechanic.value = "15";
                    AccountType.Add(mechanic);

                    AccountType electrician = new AccountType();
                    electrician.text = "Electrician";
                    electrician.value = "16";
                    AccountType.Add(electrician);

                    AccountType tgmneev = new AccountType();
                    tgmneev.text = "TGM NEEV";
                    tgmneev.value = "17";
                    AccountType.Add(tgmneev);

                    // Preselects only when EditUser already has an account type value.
                    // FirstOrDefault returns null when no item has that value, and IndexOf(null)
                    // then gives -1, so an unknown value leaves nothing chosen.
                    if (!string.IsNullOrEmpty(EditUser.MechanicAccountType))
                    {
                        AccountTypeSelectedItem = AccountType.Where(a => a.value == EditUser.MechanicAccountType).FirstOrDefault();
                        AccountTypeSelectedIndex = AccountType.IndexOf(AccountTypeSelectedItem);
                    }
                }
                catch (Exception ex)
                {

                }
                #endregion

               


                #region Garage IDS

                try
                {
                    // Garage IDs are requested with this view model's program code, set before
                    // SetUIComponents runs.
                    ServiceResponse response = await App.profileService.GetGarageIDs(this.ProgramCode);

                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        GarageIDResponse garageIDResponse = JsonSerializer.Deserialize<GarageIDResponse>(response.Content);
                        if (garageIDResponse.success)
                        {
                            GarageIds = new ObservableCollection<GarageIDS>(garageIDResponse.values);

                            // No preselection from EditUser here, unlike account type and
                            // district.
                            GarageIDSelectedIndex = -1;
                        }
                        else
                        {
                            ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                #endregion            

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs even when a step throws, so the loading dialog shown at the start is always
                // hidden.
                UserDialogs.Instance.HideLoading();
            }
        }


        /// <summary>
        /// Loads the districts for one state and preselects the one matching EditUser.s1district.
        /// As async void it cannot be awaited; a non-200 response or an exception leaves Districts
        /// as it was, and a false success flag shows the server error as a toast. Submit needs
        /// SelectedDistrict, so this must complete for the chosen state first.
        /// </summary>
        public async void GetDistrictList(int stateId)
        {
            try
            {

                // Sends both the program code and the state id, so ProgramCode must already be
                // set, which the constructor does.
                ServiceResponse response = await App.profileService.GetDistrict(ProgramCode, stateId);

                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    DistrictResponse districtResponse = JsonSerializer.Deserialize<DistrictResponse>(response.Content);

                    if (districtResponse.success)
                    {
                        Districts = new ObservableCollection<District>(districtResponse.values);

                        // With no stored district, the new list has no choice made, and the user
                        // must pick.
                        if (!string.IsNullOrEmpty(EditUser.s1district))
                        {
                            // Same match rule as account type: no matching value gives a null item
                            // and index -1.
                            SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
                            SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
                        }
                    }
                    else
                    {
                        ErrorMessageResponse errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                        DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }


        #endregion


        #region EnrollMechanic
        /// <summary>
        /// Posts the whole submission to the main thread and returns a completed observable at
        /// once, so the command's result does not wait for the server. Inside, simple
        /// required-choice checks run first, each showing its own alert and stopping at the first
        /// failure; then Validation runs, then the request.
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteEnrollMechanicCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                // DateTime.MinValue is the default of the non-nullable UserDOB, so a date of birth
                // that was never set fails here.
                if (UserDOB == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertDateofBirth);
                    return;
                }

                if(Selectedmaritalstatus == null)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertMaritalStatus);
                    return;
                }

                // Only marital status value "1" demands an anniversary date; other values skip
                // this block.
                if(Selectedmaritalstatus != null && Selectedmaritalstatus.value == "1")
                {
                    if(UserDOA == null || UserDOA == DateTime.MinValue)
                    {
                        UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAnniversaryDate);
                        return;
                    }
                }

                // Only emptiness is checked here; whether the text is numeric is found later by
                // Convert.ToInt32 in SetUpdatedValues.
                if(string.IsNullOrEmpty(NoOfDependents))
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertNumberofDependents);
                    return;
                }

                if(SelectedEducation == null)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertEducation);
                    return;
                }

                if(SelectedState == null)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertState);
                    return;
                }

                // A district can be chosen only after GetDistrictList has loaded the list for the
                // chosen state.
                if(SelectedDistrict == null)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertDistrict);
                    return;
                }



                // Validation shows its own alert before returning false, so nothing is sent and no
                // loading dialog appears.
                if (Validation())
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading("Loading");

                        // Copies the form into EditUser before the request fields below are added;
                        // a conversion error here jumps to the catch and shows ex.Message.
                        SetUpdatedValues();

                        // Reads the session token from the shared profile, which must be loaded.
                        EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
                        EditUser.programcode = ProgramCode;
                        // A fresh GUID for every submission attempt, so two taps that both pass
                        // validation send two different identifiers.
                        EditUser.uuid = Guid.NewGuid().ToString();
                        // Convert.ToString formats the doubles with the current culture, so the
                        // decimal separator follows device settings.
                        EditUser.Latitude = Convert.ToString(App.latitude);
                        EditUser.Longitude = Convert.ToString(App.longitude);



                        ServiceResponse response = await App.profileService.SubmitGuruEnroll(EditUser);

                        // A non-200 status falls through with no message; the finally still hides
                        // the loading dialog.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            SurveySubmissionResult surveyRes = JsonSerializer.Deserialize<SurveySubmissionResult>(response.Content);

                            if (surveyRes.success)
                            {
                                // The popup receives the server's values string and is shown
                                // without waiting; the home page for the same program code is then
                                // pushed on top of the current page.
                                Application.Current.MainPage.ShowPopup(new SuccessAlertPopup(surveyRes.values));

                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(ProgramCode));
                            }
                            else
                            {
                                // On a false success flag, the same body is read again as an error
                                // response and its text is shown.
                                ErrorMessageResponse error = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);

                                UserDialogs.Instance.Alert(error.error);
                            }
                        } 
                    }
                    catch (Exception ex)
                    {
                        // Network, JSON and conversion failures all end here as an alert with the
                        // exception text.
                        UserDialogs.Instance.Alert(ex.Message);
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                }

            });
            // Returned before the posted work runs, so subscribers see completion immediately.
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Copies every form value into EditUser. Picker values are copied only when an item is
        /// selected, so an unselected picker leaves the earlier EditUser value, while text and flag
        /// fields always overwrite, even with null. It also updates OthersEnabled and
        /// MrgAnniversaryVisible, which Validation reads.
        /// </summary>
        private void SetUpdatedValues()
        {

            // Username, the notifying property, is what gets sent here, not the UserName
            // auto-property.
            EditUser.username = Username;

            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            EditUser.anniversarydate = UserDOA;

            EditUser.adharcardno = UserAdharNo;
            EditUser.pancardno = UserPANNo;
            // For example "2" becomes 2, while "2.5" throws a FormatException that the submit
            // catch turns into an alert.
            EditUser.NoofDependents = Convert.ToInt32(NoOfDependents);

            EditUser.Mechanical = Mechanical;
            EditUser.Electrical = Electrical;
            EditUser.BodyWork = BodyWork;
            EditUser.TotalGarageAreainSqft = GarageAreaSQFT;


            if (SelectedDistrict != null)
            {
                EditUser.s1district = SelectedDistrict.value;
            }


            if (SelectedState != null)
            {
                EditUser.s1state = SelectedState.value;
            }

            EditUser.Insite = InSite;
            EditUser.TDSlite = TDSLite;
            EditUser.Others = Others;

            // From here on OthersEnabled follows the Others flag, and the other-tools text is
            // copied only while it is set and non-empty.
            OthersEnabled = EditUser.Others;

            if (OthersEnabled && !string.IsNullOrEmpty(AvailabilityofDiagnosticToolsOthers))
            {
                EditUser.AvailabilityofDiagnosticToolsOthers = AvailabilityofDiagnosticToolsOthers;
            }

            if (Selectedmaritalstatus != null)
            {
                // The value string is converted to an int, so "1" becomes 1; a non-numeric value
                // throws into the submit catch.
                EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value);
            }

            // True only for marital status 1; this flag then gates the anniversary copy below and
            // the anniversary rule in Validation.
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1 ? true : false;

            if (MrgAnniversaryVisible)
            {
                // anniversarydate was already set from UserDOA above; this only assigns it again
                // when a real date exists.
                if (UserDOA != null && UserDOA != DateTime.MinValue)
                {
                    EditUser.anniversarydate = UserDOA;
                }
            }

           

            if (SelectedEducation != null)
            {
                EditUser.s2education = Convert.ToInt32(SelectedEducation.value);
            }

            // A null selection leaves MechanicAccountType as it was, though Validation has already
            // required one.
            if (AccountTypeSelectedItem != null)
            {
                EditUser.MechanicAccountType = AccountTypeSelectedItem.value;
            }


            if (SelectedGarageType != null)
            {
                EditUser.garageType = SelectedGarageType.abbr;
            }

            if (SelectedGarageId != null)
            {
                // For value "0" the name comes from the typed GarageName; for a positive value
                // such as "57" it comes from the item's text. A non-numeric value throws into the
                // submit catch.
                EditUser.GarageId = Convert.ToInt32(SelectedGarageId.value);
                EditUser.GarageName = Convert.ToInt32(SelectedGarageId.value) > 0 ? SelectedGarageId.text : GarageName;
            }

            if (SelectedGarageOwnLeases != null)
            {
                EditUser.GarageOwnedLeased = SelectedGarageOwnLeases.value;
            }

            if (SelectedState != null)
            {
                EditUser.s1state = SelectedState.value;
            }

            if (SelectedDistrict != null)
            {
                EditUser.s1district = SelectedDistrict.value;
            }

            if (SelectedVehicleModelTypeService != null)
            {
                EditUser.VehicleModelTypeService = SelectedVehicleModelTypeService.value;
            }


            if (SelectedTypeofVehiclesAttended != null)
            {
                EditUser.TypeofVehiclesAttended = SelectedTypeofVehiclesAttended.value;
            }

            if (SelectedSparePart != null)
            {
                EditUser.SpareParts = SelectedSparePart.value;
            }

            if (SelectedLubricant != null)
            {
                EditUser.Lubricants = SelectedLubricant.value;
            }

            if (SelectedDEF != null)
            {
                EditUser.DEF = SelectedDEF.value;
            }

            // Owner names, address, city, tehsil, taluka and pin copy straight across as text.
            EditUser.s1garageownername = GarageOwnerName;
            EditUser.s1shopownersname = ShopOwnerName;

            EditUser.s1address1 = AddressLine1;
            EditUser.s1address2 = AddressLine2;

            EditUser.s1city = ShopCity;
            EditUser.ShopTehsil = ShopTehsil;
            EditUser.ShopTaluka = ShopTaluka;
            EditUser.s1pincode = ShopPin;


            // The make flags copy straight across; Amw maps to AMW.
            EditUser.DormeDex = DormeDex;
            EditUser.AshokLeyland = AshokLeyland;
            EditUser.Eicher = Eicher;
            EditUser.Mahindra = Mahindra;
            EditUser.AMW = Amw;
            EditUser.BharatBenz = BharatBenz;
            EditUser.All = All;

            // Null leaves any earlier incorporation date in EditUser untouched.
            if (DateofBusinessIncorp != null)
            {
                EditUser.DateofBusinessIncorporation = DateofBusinessIncorp;
            }

            EditUser.ProofTypeofBusinessIncorporation = ProofType;

            // Major-area flags and details copy straight across, including details typed for areas
            // whose flag is off.
            EditUser.EngineStatus = Engine;
            EditUser.EngineApproximateMonth = EngineApproxMonth;
            EditUser.EngineBuysFrom = EngineBuyFrom;
            EditUser.GearsStatus = Gears;
            EditUser.GearsApproximateMonth = GearApproxMonth;
            EditUser.GearsBuysFrom = GearBuyFrom;
            EditUser.BrakePartsStatus = BrakeParts;
            EditUser.BrakePartsApproximateMonth = BrakeApproxMonth;
            EditUser.BrakePartsBuysFrom = BrakeBuyFrom;
            EditUser.ClutchesStatus = Clutches;
            EditUser.ClutchesApproximateMonth = ClutchApproxMonth;
            EditUser.ClutchesBuysFrom = ClutchBuyFrom;
            EditUser.RadiatorStatus = Radiator;
            EditUser.RadiatorApproximateMonth = RadiatorApproxMonth;
            EditUser.RadiatorBuysFrom = RadiatorBuyFrom;
            EditUser.ElectricalWorkStatus = ElectricWork;
            EditUser.ElectricalWorkApproximateMonth = ElectricApproxMonth;
            EditUser.ElectricalWorkBuysFrom = ElectricBuyFrom;
            EditUser.SuspensionStatus = SuspensionStatus;
            EditUser.Suspension = Suspension;
            EditUser.BodyPartsStatus = BodyPartStatus;
            EditUser.BodyParts = BodyPart;
            EditUser.GeneralServiceStatus = GeneralServiceStatus;
            EditUser.GeneralService = GeneralService;
            EditUser.OilFilterChangeServicesStatus = OilFilterServiceStatus;
            EditUser.OilFilterChangeServices = OilFilterService;
            EditUser.RearAxleRepairStatus = RearAxleRepairStatus;
            EditUser.RearAxleRepair = RearAxleRepair;
            EditUser.PropellerShaftRepairsStatus = PropellerShaftRepairsStatus;
            EditUser.PropellerShaftRepairs = PropellerShaftRepairs;

            // Backup number and email are sent with no checks.
            EditUser.s2bkmobileno = BackupMobileNumber;
            EditUser.email = Email;


            if (SelectedGarageType != null)
            {
                EditUser.garageType = SelectedGarageType.abbr;
            }



            if (SelectedGarageOwnLeases != null)
            {
                EditUser.GarageOwnedLeased = SelectedGarageOwnLeases.value;
            }

            if (SelectedVehicleModelTypeService != null)
            {
                EditUser.VehicleModelTypeService = SelectedVehicleModelTypeService.value;
            }


            if (SelectedTypeofVehiclesAttended != null)
            {
                EditUser.TypeofVehiclesAttended = SelectedTypeofVehiclesAttended.value;
            }

            if (SelectedSparePart != null)
            {
                EditUser.SpareParts = SelectedSparePart.value;
            }

            if (SelectedLubricant != null)
            {
                EditUser.Lubricants = SelectedLubricant.value;
            }

            if (SelectedDEF != null)
            {
                EditUser.DEF = SelectedDEF.value;
            }
        }

        /// <summary>
        /// Checks the remaining form rules in a fixed order, shows the alert for the first rule
        /// that fails and returns false; true means every rule passed. The order decides which
        /// single message the user sees when several fields are wrong.
        /// </summary>
        private bool Validation()
        {
            // Shop owner name is the first rule, so it is reported before any other field.
            if (string.IsNullOrEmpty(ShopOwnerName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertMechanic);
                return false;
            }
            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertMobileNumber);
                return false;
            }
            // Length only: "0123456789" passes, while "01234" and a 13-character number with a
            // country prefix fail; the characters are not checked to be digits.
            if (!string.IsNullOrEmpty(MobileNo) && MobileNo.Length != 10)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertvalidMobilenumber);
                return false;
            }

            if(string.IsNullOrEmpty(UserAdharNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAadharNumber);
                return false;
            }

            // The same length rule for Aadhar: exactly 12 characters.
            if (!string.IsNullOrEmpty(UserAdharNo) && UserAdharNo.Length != 12)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertvalidAadharnumber);
                return false;
            }

            // These checks read the bindable ImageSource properties; the uploaded images
            // themselves are checked later through EditUser's string fields.
            if (AadharPicture == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAadharCardCopy);
                return false;
            }

            if(string.IsNullOrEmpty(UserPANNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPANNumber);
                return false;
            }

            if (PANPicture == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPANCard);
                return false;
            }



            if (string.IsNullOrEmpty(GarageOwnerName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertGarageOwnerName);
                return false;
            }

            if (ShopPicture == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertGaragephoto);
                return false;
            }

            // Pin presence is checked before its length, so an empty pin gets the mandatory
            // message rather than the invalid one.
            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPinCode);
                return false;
            }

            if (!string.IsNullOrEmpty(ShopPin) && ShopPin.Length != 6)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertvalidPinCode);
                return false;
            }

            if (string.IsNullOrEmpty(ShopCity))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertCitymandatory);
                return false;
            }

            if (string.IsNullOrEmpty(AddressLine1))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAddress1);
                return false;
            }

            if (string.IsNullOrEmpty(AddressLine2))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAddress2);
                return false;
            }

            // From here the picker selections are checked in the order the alerts should appear.
            if (AccountTypeSelectedItem == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertMechanicAccount);
                return false;
            }


            if (SelectedGarageOwnLeases == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertGarageOwnedLeased);
                return false;
            }

            if (SelectedVehicleModelTypeService == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertVehicleModel);
                return false;
            }

            if (SelectedTypeofVehiclesAttended == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertTypeofVehicle);
                return false;
            }

            if (DateofBusinessIncorp == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertDateofBusiness);
                return false;
            }


            if (string.IsNullOrEmpty(ProofType))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertProoftypeforbusiness);
                return false;
            }

            if (SelectedSparePart == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertSpareParts);
                return false;
            }

            if (SelectedLubricant == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertLubricantsismandatory);
                return false;
            }

            if (SelectedDEF == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertDEFismandatory);
                return false;
            }

            // Only a selected garage ID whose value converts to 0 demands a typed name; with no
            // garage ID selected, this rule does not apply.
            if(SelectedGarageId != null && Convert.ToInt32(SelectedGarageId.value) == 0 && string.IsNullOrEmpty(GarageName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertGarageNameismandatory);
                return false;
            }


            // At least one of the twelve major-area flags must be set.
            if (!Engine && !Gears && !BrakeParts && !Clutches && !Radiator && !ElectricWork && !SuspensionStatus && !BodyPartStatus && !GeneralServiceStatus && !OilFilterServiceStatus && !RearAxleRepairStatus && !PropellerShaftRepairsStatus)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAtleastoneMajorArea);
                return false;
            }

            // At least one speciality must be set.
            if(!Mechanical && !Electrical && !BodyWork)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertSpecialityofWorkDone);
                return false;
            }

            // At least one diagnostic tool option must be set.
            if(!InSite && !TDSLite && !Others)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAvailabilityofDiagnostic);
                return false;
            }

            // All seven make flags false fails here. Because that branch returns, the else-if that
            // follows is reached only when at least one make flag is set, and it then requires the
            // other-tools text while OthersEnabled is true.
            if(!DormeDex && !AshokLeyland && !Eicher && !Mahindra && !Amw && !BharatBenz && !All)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertVehicleOverhauled);
                return false;
            }

            else if(OthersEnabled && string.IsNullOrEmpty(AvailabilityofDiagnosticToolsOthers))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAvailabilityofOthers);
                return false;
            }


            // MrgAnniversaryVisible is set in SetUpdatedValues, so this rule uses the flag as last
            // set there; the submit command separately checks the anniversary date for status "1"
            // before calling Validation.
            if (MrgAnniversaryVisible)
            {
                if (UserDOA == null || UserDOA == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAnniversaryDate);
                    return false;
                }
            }


            // For the first six areas, a checked flag passes when either the month or the
            // buys-from text is filled; only both empty fails. For example, Engine with month "3"
            // and no supplier passes.
            if(Engine && string.IsNullOrEmpty(EngineApproxMonth) && string.IsNullOrEmpty(EngineBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheEngine);
                return false;
            }

            if (Gears && string.IsNullOrEmpty(GearApproxMonth) && string.IsNullOrEmpty(GearBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheGear);
                return false;
            }
            if (BrakeParts && string.IsNullOrEmpty(BrakeApproxMonth) && string.IsNullOrEmpty(BrakeBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheBrake);
                return false;
            }
            if (Clutches && string.IsNullOrEmpty(ClutchApproxMonth) && string.IsNullOrEmpty(ClutchBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheClutches);
                return false;
            }

            if (Radiator && string.IsNullOrEmpty(RadiatorApproxMonth) && string.IsNullOrEmpty(RadiatorBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheRadiator);
                return false;
            }

            if (ElectricWork && string.IsNullOrEmpty(ElectricApproxMonth) && string.IsNullOrEmpty(ElectricBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheElectrical);
                return false;
            }

            // The later six areas each have one detail text, which must be non-empty when the flag
            // is set.
            if (SuspensionStatus && string.IsNullOrEmpty(Suspension))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheSuspension);
                return false;
            }

            if (BodyPartStatus && string.IsNullOrEmpty(BodyPart))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheBody);
                return false;
            }

            if (GeneralServiceStatus && string.IsNullOrEmpty(GeneralService))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheGeneral);
                return false;
            }

            if (OilFilterServiceStatus && string.IsNullOrEmpty(OilFilterService))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheOil);
                return false;
            }

            if (RearAxleRepairStatus && string.IsNullOrEmpty(RearAxleRepair))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefilltheRear);
                return false;
            }

            if (PropellerShaftRepairsStatus && string.IsNullOrEmpty(PropellerShaftRepairs))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPleasefillthePropeller);
                return false;
            }

            // The image uploads are checked as strings on EditUser, which this class does not
            // assign, so they must already be set on EditUser before submitting.
            if(string.IsNullOrEmpty(EditUser.picWithMsrDsr))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPicwithMSRDSR);
                return false;
            }

            if(string.IsNullOrEmpty(EditUser.DocumentProof))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertProofofDocument);
                return false;
            }

            if(string.IsNullOrEmpty(EditUser.photo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertyourphotoismandatory);
                return false;
            }

            if(string.IsNullOrEmpty(EditUser.adharcardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertAadharCardScan);
                return false;
            }

            if(string.IsNullOrEmpty(EditUser.pancardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertPanCardScan);
                return false;
            }

            if(string.IsNullOrEmpty(EditUser.garagePhoto))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertGaragephoto);
                return false;
            }

            // The PAN check runs last and decides the result. UserPANNo is non-empty here because
            // of the earlier check, and IsMatch searches for five letters, four digits and one
            // letter, so "ABCDE1234F" passes and "ABCD12345F" fails with an alert.
            if (!string.IsNullOrEmpty(UserPANNo))
            {
                Regex reg = new Regex("([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");

                bool isPan = reg.IsMatch(UserPANNo);
                if (!isPan)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollMechanicAlertvalidPANnumber);
                }
                // Returning the match result directly means a failed pattern gives false after the
                // alert, and a match gives true.
                return isPan;
            }
            return true;
        }

        #endregion

        #region Back Redirect
        /// <summary>
        /// Pops the current page on the main thread and returns a completed observable immediately,
        /// without waiting for the navigation.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();         
            });
            return Observable.Return(Unit.Default);
        }

        #endregion

    }
}
