/*
 * Loads a mechanic's stored profile into a bindable edit form, checks what the user entered and
 * sends the edited profile back to the profile service. The constructor creates four commands and
 * starts SetUIComponents. That method builds the fixed picker lists in code, awaits the stored
 * profile into EditUser and copies its fields into the properties, then fetches the server lists
 * and selects the entry that matches each stored value. GetDistrictList loads the districts for
 * one state in the same way. On submit, ExecuteMechanicProfileUpdateCommand runs a few checks and
 * then Validation; SetUpdatedValues copies the properties back into the same EditUser object
 * before it is sent. EditUser is the shared state: loading fills it, the later list blocks and
 * Validation read it, and submission writes into it.
 */
using CommunityToolkit.Maui.Views;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

using DormeDex.Resources.String;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// A ReactiveUI view model, so each public property raises change notifications through
    /// RaiseAndSetIfChanged. Picker selections are kept both as an item and as an index, and the
    /// two are set together from the same lookup.
    /// </summary>
    public class UpdateMechanicProfileViewModel : ReactiveObject
    {
        #region Property 
        /// <summary>
        /// Backing field for MobileNo, filled from the profile's s2mobileno. Validation accepts it
        /// only when it is exactly 10 characters long.
        /// </summary>
        private string _mobileNo;
        /// <summary>
        /// Backing field for UserDOB. The submit checks treat DateTime.MinValue as a birth date
        /// that was never set.
        /// </summary>
        private DateTime _userDOB;
        /// <summary>
        /// Nullable anniversary date. Loading turns a null from the profile into DateTime.MinValue,
        /// and the checks treat both null and MinValue as missing.
        /// </summary>
        private DateTime? _userDOA;
        /// <summary>
        /// Aadhar number as text. Validation requires it to be non-empty and exactly 12 characters
        /// long.
        /// </summary>
        private string _userAdharNo;
        /// <summary>
        /// Label and button texts for the two ID fields. SetUIComponents picks them from
        /// AppResources by the country name in the logged-in profile.
        /// </summary>
        private string _panlabel;
        private string _adharlabel;
        private string _panBtn;
        private string _userPANNo;
        /// <summary>
        /// Kept as text for the entry field. SetUpdatedValues converts it with Convert.ToInt32 when
        /// the form is submitted.
        /// </summary>
        private string _noOfDependents;

        /// <summary>
        /// Marital status options fetched from the server. Each item's value string is compared
        /// with the profile's numeric status converted to a string.
        /// </summary>
        private ObservableCollection<MaritalStatus> _maritalStatus;
        private MaritalStatus _selectedmaritalstatus;
        /// <summary>
        /// Picker index for the marital status. It stays -1 until a matching item is found.
        /// </summary>
        private int _selectedmaritalstatusIndex;
        /// <summary>
        /// True when the stored marital status is 1, which is also the value whose anniversary date
        /// the submit checks require.
        /// </summary>
        private bool _mrgAnniversaryVisible;
        /// <summary>
        /// Education options from the server. Writing this public field directly raises no change
        /// notification; assigning through EducationStatus does.
        /// </summary>
        public ObservableCollection<Education> _educationStatus;
        public Education _selectededucation;
        private int _selectedEducationIndex;

        /// <summary>
        /// States fetched from the server. As with _educationStatus, only assignment through the
        /// States property notifies bindings.
        /// </summary>
        public ObservableCollection<State> _state;
        private State _selectedState;
        private int _selectedStateIndex;

        /// <summary>
        /// ID proof options loaded from the server. No item is selected from the profile for this
        /// list.
        /// </summary>
        private ObservableCollection<IDProof> _idProof;

        /// <summary>
        /// Three account types built in code by SetUIComponents. The stored MechanicAccountType
        /// selects among them by value.
        /// </summary>
        private ObservableCollection<AccountType> _accountType;
        private AccountType _accountTypeSelectedItem;
        private int _accountTypeSelectedIndex;

        /// <summary>
        /// Districts for one state. The list is replaced as a whole by each GetDistrictList call.
        /// </summary>
        private ObservableCollection<District> _districts;
        private District _selectedDistrict;
        private int _selectedDistrictIndex;

        /// <summary>
        /// Owner, shop and address texts loaded from the profile's s1 fields. Of these, only
        /// ShopPin is validated, and it must be exactly 6 characters long.
        /// </summary>
        private string _garageOwnerName;
        private string _shopOwnerName;
        private string _retailShopName;
        private string _addressLine1;
        private string _addressLine2;
        private string _shopCity;
        private string _shopTehsil;
        private string _shopTaluka;
        private string _shopPin;

        /// <summary>
        /// Decoded images from the profile, or the placeholder file when the profile has none. They
        /// are for display only; Validation checks the base64 strings held in EditUser instead.
        /// </summary>
        private ImageSource _profilePicture;
        private ImageSource _aahadarPicture;
        private ImageSource _pANPicture;
        private ImageSource _shopPicture;
        private ImageSource _withMSRDSRPicture;
        #region new additions
        /// <summary>
        /// Garage entries fetched for the program code. A selected entry whose value converts to 0
        /// makes the typed GarageName required.
        /// </summary>
        private ObservableCollection<GarageIDS> _garageIds;
        private GarageIDS _selectedGarageId;
        /// <summary>
        /// Typed garage name. SetUpdatedValues sends it only when the selected garage id value
        /// converts to 0 or less; otherwise it sends the selected item's text.
        /// </summary>
        private string _garageName;
        private int _garageIdSelectedIndex;

        /// <summary>
        /// The three speciality-of-work flags. Validation needs at least one of them set.
        /// </summary>
        private bool _mechanical;
        private bool _electrical;
        private bool _bodyWork;

        /// <summary>
        /// Garage type options built in code, keyed by abbr "1" to "3". The profile's garageType
        /// string selects among them.
        /// </summary>
        private ObservableCollection<GarageType> _garageTypes;
        private GarageType _selectedGarageType;
        private int _selectedGarageTypeindex;
        /// <summary>
        /// Enables the garage type picker only when the logged-in role is exactly "msrdsr".
        /// </summary>
        private bool _garageTypeEnable;

        /// <summary>
        /// Owned or leased options built in code. They are matched against the profile's
        /// GarageOwnedLeased by value.
        /// </summary>
        private ObservableCollection<GarageOwnLease> _garageOwnLeases;
        private GarageOwnLease _selectedGarageOwnLease;
        private int _selectedGarageOwnLeaseIndex;

        /// <summary>
        /// Garage area as free text. Validation checks only that it is not empty.
        /// </summary>
        private string _garageAreaSQFT;

        /// <summary>
        /// Diagnostic tool flags. Validation needs at least one of the three set.
        /// </summary>
        private bool _insite;
        private bool _tdsLite;
        private bool _others;
        /// <summary>
        /// Gates the free-text field for other diagnostic tools. It is loaded from the profile's
        /// Others flag and copied from Others again in SetUpdatedValues.
        /// </summary>
        private bool _othersEnabled;
        private string _diagnosticothers;
        /// <summary>
        /// Profile username read from the loaded profile and written back on submit. It is separate
        /// from the UserName property, which is the constructor argument used to fetch the profile.
        /// </summary>
        private string _username;
        /// <summary>
        /// The seven vehicle make flags, including All. Validation needs at least one of them set.
        /// </summary>
        private bool _dormedex;
        private bool _ashokLeyland;
        private bool _eicher;
        private bool _mahindra;
        private bool _amw;
        private bool _bharathbenz;
        private bool _all;

        /// <summary>
        /// Vehicle model type options built in code, each with a value string that the profile's
        /// VehicleModelTypeService selects.
        /// </summary>
        private ObservableCollection<VehicleModelTypeService> _modeltypeService;
        private VehicleModelTypeService _selectedmodeltypeService;
        private int _selectedmodeltypeServiceIndex;

        /// <summary>
        /// Types of vehicles attended, built in code. The profile's TypeofVehiclesAttended value
        /// selects among them.
        /// </summary>
        private ObservableCollection<TypeofVehiclesAttended> _typeofVehiclesAttendeds;
        private TypeofVehiclesAttended _selectedtypeofVehiclesAttended;
        private int _selectedtypeofVehiclesAttendedIndex;
        /// <summary>
        /// Business incorporation date. A missing date in the profile becomes new DateTime() rather
        /// than staying null.
        /// </summary>
        private DateTime? _dateofBusinessIncorp;
        /// <summary>
        /// Proof type for the business incorporation. Validation requires it to be non-empty.
        /// </summary>
        private string _proofType;
        /// <summary>
        /// Display image decoded from EditUser.DocumentProof.
        /// </summary>
        private ImageSource _docProofPicture;
        /// <summary>
        /// Yes/No option lists for spare parts, lubricants and DEF. Each pair has its own value
        /// codes, so the three lists are not interchangeable.
        /// </summary>
        private ObservableCollection<SparePart> _spareParts;
        private SparePart _selectedSparePart;
        private int _selectedSparePartindex;
        private ObservableCollection<Lubricant> _lubricants;
        private Lubricant _selectedLubricant;
        private int _selectedLubricantindex;
        private ObservableCollection<DEF> _defs;
        private DEF _selectedDEF;
        private int _selectedDEFindex;
        /// <summary>
        /// Engine, gears, brakes, clutches, radiator and electrical work each have a status flag,
        /// an approximate-month text, a buy-from text and an Enabled flag. SetUIComponents sets the
        /// Enabled flag to the same value as the status flag.
        /// </summary>
        private bool _engine;
        private string _engineapproxMonth;
        private string _enginebuyfrom;
        private bool _engineEnabled;
        private bool _gears;
        private string _gearapproxMonth;
        private string _gearbuyfrom;
        private bool _gearEnabled;
        private bool _brakeparts;
        private string _brakeapproxMonth;
        private string _brakebuyfrom;
        private bool _brakeEnabled;
        private bool _clutches;
        private string _clutchapproxMonth;
        private string _clutchbuyfrom;
        private bool _clutchEnabled;
        private bool _radiator;
        private string _radiatorapproxMonth;
        private string _radiatorbuyfrom;
        private bool _radiatorEnabled;
        private bool _electricwork;
        private string _electricapproxMonth;
        private string _electricbuyfrom;
        private bool _electricEnabled;
        /// <summary>
        /// Suspension and the jobs after it have a status flag, a single detail text and an Enabled
        /// flag, loaded the same way as the jobs above.
        /// </summary>
        private bool _suspensionStatus;
        private string _suspension;
        private bool _suspensionEnabled;
        private bool _bodyPartStatus;
        private string _bodyPart;
        private bool _bodyPartEnabled;
        private bool _generalServiceStatus;
        private string _generalService;
        private bool _generalServiceEnabled;
        private bool _oilFilterServiceStatus;
        private string _oilFilterService;
        private bool _oilFilterServiceEnabled;
        private bool _rearAxleRepairStatus;
        private string _rearAxleRepair;
        private bool _rearAxleRepairEnabled;
        private bool _propellerShaftRepairsStatus;
        private string _propellerShaftRepairs;
        private bool _propellerShaftRepairsEnabled;
        /// <summary>
        /// Badge text and visibility. Both are taken from AppConstants.NotificationCount when the
        /// page loads.
        /// </summary>
        private string _notificationCount;
        private bool _notificationCountVisible;
        /// <summary>
        /// One opacity per job section. SetUIComponents starts all thirteen at 0.5, and no other
        /// code in this class changes them.
        /// </summary>
        private double _engineOpacity;
        private double _gearOpacity;
        private double _brakePartsOpacity;
        private double _clutchOpacity;
        private double _radiatorOpacity;
        private double _electricWorkOpacity;
        private double _suspensionOpacity;
        private double _bodyPartsOpacity;
        private double _generalServiceOpacity;
        private double _oilFilterServiceOpacity;
        private double _rearAxleRepairOpacity;
        private double _propellerShaftRepairOpacity;
        private double _otherOpacity;

        #endregion
        #endregion
        #region Public Properties


        /// <summary>
        /// RaiseAndSetIfChanged stores the value and raises PropertyChanged only when it differs
        /// from the current one, so bindings refresh only on real changes.
        /// </summary>
        public string MobileNo
        {
            get => _mobileNo;
            set => this.RaiseAndSetIfChanged(ref _mobileNo, value);
        }

        public DateTime UserDOB
        {
            get => _userDOB;
            // The discard of RaiseAndSetIfChanged's return value changes nothing; this setter
            // behaves like the others.
            set => _= this.RaiseAndSetIfChanged(ref _userDOB, value);
        }
        public DateTime? UserDOA
        {
            get => _userDOA;
            set => _= this.RaiseAndSetIfChanged(ref _userDOA, value);
        }
        public string UserAdharNo
        {
            get => _userAdharNo;
            set => this.RaiseAndSetIfChanged(ref _userAdharNo, value);
        }
        public string Panlabel
        {
            get => _panlabel;
            set => this.RaiseAndSetIfChanged(ref _panlabel, value);
        }
        public string Adharlabel
        {
            get => _adharlabel;
            set => this.RaiseAndSetIfChanged(ref _adharlabel, value);
        }

        public string PanBtn
        {
            get => _panBtn;
            set => this.RaiseAndSetIfChanged(ref _panBtn, value);
        }
        public string UserPANNo
        {
            get => _userPANNo;
            set => this.RaiseAndSetIfChanged(ref _userPANNo, value);
        }
        public string NoOfDependents
        {
            get => _noOfDependents;
            set => this.RaiseAndSetIfChanged(ref _noOfDependents, value);
        }

        /// <summary>
        /// Replacing the whole collection raises a change, so the picker rebinds to the new list.
        /// </summary>
        public ObservableCollection<MaritalStatus> MaritalStatus
        {
            get => _maritalStatus;
            set => this.RaiseAndSetIfChanged(ref _maritalStatus, value);
        }

        public MaritalStatus Selectedmaritalstatus
        {
            get => _selectedmaritalstatus;
            set => this.RaiseAndSetIfChanged(ref _selectedmaritalstatus, value);
        }

        /// <summary>
        /// The constructor starts this index at -1, the picker value for no selection. A lookup
        /// that finds no match also yields -1.
        /// </summary>
        public int SelectedmaritalstatusIndex
        {
            get => _selectedmaritalstatusIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value);
        }
        /// <summary>
        /// Set when the profile loads and again in SetUpdatedValues, in both cases from whether the
        /// numeric marital status equals 1.
        /// </summary>
        public bool MrgAnniversaryVisible
        {
            get => _mrgAnniversaryVisible;
            set => this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value);
        }
        /// <summary>
        /// Wraps the public _educationStatus field, so assignments through this property notify
        /// bindings.
        /// </summary>
        public ObservableCollection<Education> EducationStatus
        {
            get { return this._educationStatus; }
            set { this.RaiseAndSetIfChanged(ref _educationStatus, value); }
        }

        public Education SelectedEducation
        {
            get => _selectededucation;
            set => this.RaiseAndSetIfChanged(ref _selectededucation, value);
        }

        public int SelectedEducationIndex
        {
            get => _selectedEducationIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedEducationIndex, value);
        }

        /// <summary>
        /// Setting States does not set SelectedState; SetUIComponents assigns both the item and the
        /// index itself after the list arrives.
        /// </summary>
        public ObservableCollection<State> States
        {
            get { return this._state; }
            set { this.RaiseAndSetIfChanged(ref _state, value); }
        }

        public State SelectedState
        {
            get => _selectedState;
            set => this.RaiseAndSetIfChanged(ref _selectedState, value);
        }

        public int SelectedStateIndex
        {
            get => _selectedStateIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedStateIndex, value);
        }
        public ObservableCollection<IDProof> IDProof
        {
            get { return this._idProof; }
            set { this.RaiseAndSetIfChanged(ref _idProof, value); }
        }

        /// <summary>
        /// The account type list is built in code in SetUIComponents, not fetched from the server.
        /// </summary>
        public ObservableCollection<AccountType> AccountType
        {
            get { return this._accountType; }
            set { this.RaiseAndSetIfChanged(ref _accountType, value); }
        }

        public AccountType AccountTypeSelectedItem
        {
            get => _accountTypeSelectedItem;
            set => this.RaiseAndSetIfChanged(ref _accountTypeSelectedItem, value);
        }

        public int AccountTypeSelectedIndex
        {
            get => _accountTypeSelectedIndex;
            set => this.RaiseAndSetIfChanged(ref _accountTypeSelectedIndex, value);
        }
        /// <summary>
        /// GetDistrictList assigns this property and then selects the stored district in the new
        /// list.
        /// </summary>
        public ObservableCollection<District> Districts
        {
            get { return this._districts; }
            set { this.RaiseAndSetIfChanged(ref _districts, value); }
        }

        public District SelectedDistrict
        {
            get => _selectedDistrict;
            set => this.RaiseAndSetIfChanged(ref _selectedDistrict, value);
        }

        public int SelectedDistrictIndex
        {
            get => _selectedDistrictIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedDistrictIndex, value);
        }

        public string GarageOwnerName
        {
            get => _garageOwnerName;
            set => this.RaiseAndSetIfChanged(ref _garageOwnerName, value);
        }

        public string ShopOwnerName
        {
            get => _shopOwnerName;
            set => this.RaiseAndSetIfChanged(ref _shopOwnerName, value);
        }

        public string RetailShopName
        {
            get => _retailShopName;
            set => this.RaiseAndSetIfChanged(ref _retailShopName, value);
        }

        public string AddressLine1
        {
            get => _addressLine1;
            set => this.RaiseAndSetIfChanged(ref _addressLine1, value);
        }

        public string AddressLine2
        {
            get => _addressLine2;
            set => this.RaiseAndSetIfChanged(ref _addressLine2, value);
        }

        public string ShopCity
        {
            get => _shopCity;
            set => this.RaiseAndSetIfChanged(ref _shopCity, value);
        }

        public string ShopTehsil
        {
            get => _shopTehsil;
            set => this.RaiseAndSetIfChanged(ref _shopTehsil, value);
        }

        public string ShopTaluka
        {
            get => _shopTaluka;
            set => this.RaiseAndSetIfChanged(ref _shopTaluka, value);
        }

        public string ShopPin
        {
            get => _shopPin;
            set => this.RaiseAndSetIfChanged(ref _shopPin, value);
        }

        /// <summary>
        /// Holds either a stream-backed image decoded from base64 or the placeholder file image.
        /// </summary>
        public ImageSource ProfilePicture
        {
            get => _profilePicture;
            set => this.RaiseAndSetIfChanged(ref _profilePicture, value);
        }

        public ImageSource AadharPicture
        {
            get => _aahadarPicture;
            set => this.RaiseAndSetIfChanged(ref _aahadarPicture, value);
        }

        public ImageSource PANPicture
        {
            get => _pANPicture;
            set => this.RaiseAndSetIfChanged(ref _pANPicture, value);
        }

        public ImageSource ShopPicture
        {
            get => _shopPicture;
            set => this.RaiseAndSetIfChanged(ref _shopPicture, value);
        }
        public ImageSource WithMSRDSRPicture
        {
            get => _withMSRDSRPicture;
            set => this.RaiseAndSetIfChanged(ref _withMSRDSRPicture, value);
        }

        #region additions
        public ObservableCollection<GarageIDS> GarageIds
        {
            get { return this._garageIds; }
            set { this.RaiseAndSetIfChanged(ref _garageIds, value); }
        }

        /// <summary>
        /// A selected entry whose value converts to 0 stands for a garage that is not in the list,
        /// so the typed GarageName is used instead.
        /// </summary>
        public GarageIDS SelectedGarageId
        {
            get => _selectedGarageId;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageId, value);
        }

        /// <summary>
        /// Sent only when the selected garage id converts to 0 or less. Validation requires it when
        /// the id converts to exactly 0.
        /// </summary>
        public string GarageName
        {
            get => _garageName;
            set => this.RaiseAndSetIfChanged(ref _garageName, value);
        }
        /// <summary>
        /// Set together with SelectedGarageId from the stored GarageId once the garage list has
        /// loaded.
        /// </summary>
        public int GarageIDSelectedIndex
        {
            get => _garageIdSelectedIndex;
            set => this.RaiseAndSetIfChanged(ref _garageIdSelectedIndex, value);
        }

        public bool Mechanical
        {
            get => _mechanical;
            set => this.RaiseAndSetIfChanged(ref _mechanical, value);
        }
        public bool Electrical
        {
            get => _electrical;
            set => this.RaiseAndSetIfChanged(ref _electrical, value);
        }
        public bool BodyWork
        {
            get => _bodyWork;
            set => this.RaiseAndSetIfChanged(ref _bodyWork, value);
        }

        public ObservableCollection<GarageType> GarageTypes
        {
            get { return this._garageTypes; }
            set { this.RaiseAndSetIfChanged(ref _garageTypes, value); }
        }

        public GarageType SelectedGarageType
        {
            get => _selectedGarageType;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageType, value);
        }

        public int SelectedGarageTypeIndex
        {
            get => _selectedGarageTypeindex;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageTypeindex, value);
        }
        /// <summary>
        /// True only for the msrdsr role, so other roles see the garage type picker disabled.
        /// </summary>
        public bool GarageTypeEnable
        {
            get => _garageTypeEnable;
            set => this.RaiseAndSetIfChanged(ref _garageTypeEnable, value);
        }

        public ObservableCollection<GarageOwnLease> GarageOwnLeases
        {
            get { return this._garageOwnLeases; }
            set { this.RaiseAndSetIfChanged(ref _garageOwnLeases, value); }
        }

        public GarageOwnLease SelectedGarageOwnLeases
        {
            get => _selectedGarageOwnLease;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageOwnLease, value);
        }

        /// <summary>
        /// Index of the owned or leased choice. It stays -1 when the stored GarageOwnedLeased value
        /// is empty or matches neither option.
        /// </summary>
        public int SelectedGarageOwnLeasesIndex
        {
            get => _selectedGarageOwnLeaseIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageOwnLeaseIndex, value);
        }

        public string GarageAreaSQFT
        {
            get => _garageAreaSQFT;
            set => this.RaiseAndSetIfChanged(ref _garageAreaSQFT, value);
        }

        public bool InSite
        {
            get => _insite;
            set => this.RaiseAndSetIfChanged(ref _insite, value);
        }
        public bool TDSLite
        {
            get => _tdsLite;
            set => this.RaiseAndSetIfChanged(ref _tdsLite, value);
        }
        public bool Others
        {
            get => _others;
            set => this.RaiseAndSetIfChanged(ref _others, value);
        }

        /// <summary>
        /// Validation reads this flag, not Others, to decide whether the free text is required. The
        /// flag follows Others only on load and in SetUpdatedValues, which runs after Validation.
        /// </summary>
        public bool OthersEnabled
        {
            get => _othersEnabled;
            set => this.RaiseAndSetIfChanged(ref _othersEnabled, value);
        }

        /// <summary>
        /// Required when OthersEnabled is true. It is copied into EditUser only when Others is set
        /// and the text is non-empty, so otherwise EditUser keeps the loaded text.
        /// </summary>
        public string AvailabilityofDiagnosticToolsOthers
        {
            get => _diagnosticothers;
            set => this.RaiseAndSetIfChanged(ref _diagnosticothers, value);
        }

        /// <summary>
        /// Loaded from EditUser.username and written back to it. The request that fetches the
        /// profile uses UserName instead.
        /// </summary>
        public string Username
        {
            get => _username;
            set => this.RaiseAndSetIfChanged(ref _username, value);
        }

        public bool DormeDex
        {
            get => _dormedex;
            set => this.RaiseAndSetIfChanged(ref _dormedex, value);
        }
        public bool AshokLeyland
        {
            get => _ashokLeyland;
            set => this.RaiseAndSetIfChanged(ref _ashokLeyland, value);
        }
        public bool Eicher
        {
            get => _eicher;
            set => this.RaiseAndSetIfChanged(ref _eicher, value);
        }
        public bool Mahindra
        {
            get => _mahindra;
            set => this.RaiseAndSetIfChanged(ref _mahindra, value);
        }
        public bool Amw
        {
            get => _amw;
            set => this.RaiseAndSetIfChanged(ref _amw, value);
        }
        public bool BharatBenz
        {
            get => _bharathbenz;
            set => this.RaiseAndSetIfChanged(ref _bharathbenz, value);
        }
        public bool All
        {
            get => _all;
            set => this.RaiseAndSetIfChanged(ref _all, value);
        }

        public ObservableCollection<VehicleModelTypeService> VehicleModelTypeServices
        {
            get { return this._modeltypeService; }
            set { this.RaiseAndSetIfChanged(ref _modeltypeService, value); }
        }

        public VehicleModelTypeService SelectedVehicleModelTypeService
        {
            get => _selectedmodeltypeService;
            set => this.RaiseAndSetIfChanged(ref _selectedmodeltypeService, value);
        }
        public int SelectedVehicleModelTypeServiceIndex
        {
            get => _selectedmodeltypeServiceIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedmodeltypeServiceIndex, value);
        }

        public ObservableCollection<TypeofVehiclesAttended> TypeofVehiclesAttendeds
        {
            get { return this._typeofVehiclesAttendeds; }
            set { this.RaiseAndSetIfChanged(ref _typeofVehiclesAttendeds, value); }
        }

        public TypeofVehiclesAttended SelectedTypeofVehiclesAttended
        {
            get => _selectedtypeofVehiclesAttended;
            set => this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttended, value);
        }
        public int SelectedTypeofVehiclesAttendedIndex
        {
            get => _selectedtypeofVehiclesAttendedIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttendedIndex, value);
        }

        /// <summary>
        /// Validation only rejects null here, and loading replaces a missing date with new
        /// DateTime() rather than leaving it null.
        /// </summary>
        public DateTime? DateofBusinessIncorp
        {
            get => _dateofBusinessIncorp;
            set => this.RaiseAndSetIfChanged(ref _dateofBusinessIncorp, value);
        }

        public string ProofType
        {
            get => _proofType;
            set => this.RaiseAndSetIfChanged(ref _proofType, value);
        }

        public ImageSource DocProofPicture
        {
            get => _docProofPicture;
            set => this.RaiseAndSetIfChanged(ref _docProofPicture, value);
        }

        public ObservableCollection<SparePart> SpareParts
        {
            get { return this._spareParts; }
            set { this.RaiseAndSetIfChanged(ref _spareParts, value); }
        }

        public SparePart SelectedSparePart
        {
            get => _selectedSparePart;
            set => this.RaiseAndSetIfChanged(ref _selectedSparePart, value);
        }
        public int SelectedSparePartIndex
        {
            get => _selectedSparePartindex;
            set => this.RaiseAndSetIfChanged(ref _selectedSparePartindex, value);
        }

        public ObservableCollection<Lubricant> Lubricants
        {
            get { return this._lubricants; }
            set { this.RaiseAndSetIfChanged(ref _lubricants, value); }
        }

        public Lubricant SelectedLubricant
        {
            get => _selectedLubricant;
            set => this.RaiseAndSetIfChanged(ref _selectedLubricant, value);
        }
        public int SelectedLubricantIndex
        {
            get => _selectedLubricantindex;
            set => this.RaiseAndSetIfChanged(ref _selectedLubricantindex, value);
        }

        public ObservableCollection<DEF> DEFs
        {
            get { return this._defs; }
            set { this.RaiseAndSetIfChanged(ref _defs, value); }
        }

        public DEF SelectedDEF
        {
            get => _selectedDEF;
            set => this.RaiseAndSetIfChanged(ref _selectedDEF, value);
        }
        public int SelectedDEFIndex
        {
            get => _selectedDEFindex;
            set => this.RaiseAndSetIfChanged(ref _selectedDEFindex, value);
        }
        public bool Engine
        {
            get => _engine;
            set => this.RaiseAndSetIfChanged(ref _engine, value);
        }

        public string EngineApproxMonth
        {
            get => _engineapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _engineapproxMonth, value);
        }

        public string EngineBuyFrom
        {
            get => _enginebuyfrom;
            set => this.RaiseAndSetIfChanged(ref _enginebuyfrom, value);
        }

        /// <summary>
        /// Mirrors Engine when the profile loads. The status flag, not this one, is what Validation
        /// and SetUpdatedValues read.
        /// </summary>
        public bool EngineEnabled
        {
            get => _engineEnabled;
            set => this.RaiseAndSetIfChanged(ref _engineEnabled, value);
        }
        public bool Gears
        {
            get => _gears;
            set => this.RaiseAndSetIfChanged(ref _gears, value);
        }

        public string GearApproxMonth
        {
            get => _gearapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _gearapproxMonth, value);
        }

        public string GearBuyFrom
        {
            get => _gearbuyfrom;
            set => this.RaiseAndSetIfChanged(ref _gearbuyfrom, value);
        }

        public bool GearEnabled
        {
            get => _gearEnabled;
            set => this.RaiseAndSetIfChanged(ref _gearEnabled, value);
        }
        public bool BrakeParts
        {
            get => _brakeparts;
            set => this.RaiseAndSetIfChanged(ref _brakeparts, value);
        }

        public string BrakeApproxMonth
        {
            get => _brakeapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _brakeapproxMonth, value);
        }

        public string BrakeBuyFrom
        {
            get => _brakebuyfrom;
            set => this.RaiseAndSetIfChanged(ref _brakebuyfrom, value);
        }

        public bool BrakeEnabled
        {
            get => _brakeEnabled;
            set => this.RaiseAndSetIfChanged(ref _brakeEnabled, value);
        }
        public bool Clutches
        {
            get => _clutches;
            set => this.RaiseAndSetIfChanged(ref _clutches, value);
        }

        public string ClutchApproxMonth
        {
            get => _clutchapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _clutchapproxMonth, value);
        }

        public string ClutchBuyFrom
        {
            get => _clutchbuyfrom;
            set => this.RaiseAndSetIfChanged(ref _clutchbuyfrom, value);
        }

        public bool ClutchEnabled
        {
            get => _clutchEnabled;
            set => this.RaiseAndSetIfChanged(ref _clutchEnabled, value);
        }
        public bool Radiator
        {
            get => _radiator;
            set => this.RaiseAndSetIfChanged(ref _radiator, value);
        }

        public string RadiatorApproxMonth
        {
            get => _radiatorapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _radiatorapproxMonth, value);
        }

        public string RadiatorBuyFrom
        {
            get => _radiatorbuyfrom;
            set => this.RaiseAndSetIfChanged(ref _radiatorbuyfrom, value);
        }

        public bool RadiatorEnabled
        {
            get => _radiatorEnabled;
            set => this.RaiseAndSetIfChanged(ref _radiatorEnabled, value);
        }
        public bool ElectricWork
        {
            get => _electricwork;
            set => this.RaiseAndSetIfChanged(ref _electricwork, value);
        }

        public string ElectricApproxMonth
        {
            get => _electricapproxMonth;
            set => this.RaiseAndSetIfChanged(ref _electricapproxMonth, value);
        }

        public string ElectricBuyFrom
        {
            get => _electricbuyfrom;
            set => this.RaiseAndSetIfChanged(ref _electricbuyfrom, value);
        }

        public bool ElectricEnabled
        {
            get => _electricEnabled;
            set => this.RaiseAndSetIfChanged(ref _electricEnabled, value);
        }
        public bool SuspensionStatus
        {
            get => _suspensionStatus;
            // The suspension job's flag is named SuspensionStatus because Suspension is the name
            // of its detail text.
            set => this.RaiseAndSetIfChanged(ref _suspensionStatus, value);
        }

        public string Suspension
        {
            get => _suspension;
            set => this.RaiseAndSetIfChanged(ref _suspension, value);
        }


        public bool SuspensionEnabled
        {
            get => _suspensionEnabled;
            set => this.RaiseAndSetIfChanged(ref _suspensionEnabled, value);
        }
        public bool BodyPartStatus
        {
            get => _bodyPartStatus;
            set => this.RaiseAndSetIfChanged(ref _bodyPartStatus, value);
        }

        public string BodyPart
        {
            get => _bodyPart;
            set => this.RaiseAndSetIfChanged(ref _bodyPart, value);
        }
        public bool BodyPartEnabled
        {
            get => _bodyPartEnabled;
            set => this.RaiseAndSetIfChanged(ref _bodyPartEnabled, value);
        }
        public bool GeneralServiceStatus
        {
            get => _generalServiceStatus;
            set => this.RaiseAndSetIfChanged(ref _generalServiceStatus, value);
        }

        public string GeneralService
        {
            get => _generalService;
            set => this.RaiseAndSetIfChanged(ref _generalService, value);
        }

        public bool GeneralServiceEnabled
        {
            get => _generalServiceEnabled;
            set => this.RaiseAndSetIfChanged(ref _generalServiceEnabled, value);
        }
        public bool OilFilterServiceStatus
        {
            get => _oilFilterServiceStatus;
            set => this.RaiseAndSetIfChanged(ref _oilFilterServiceStatus, value);
        }

        public string OilFilterService
        {
            get => _oilFilterService;
            set => this.RaiseAndSetIfChanged(ref _oilFilterService, value);
        }

        public bool OilFilterServiceEnabled
        {
            get => _oilFilterServiceEnabled;
            set => this.RaiseAndSetIfChanged(ref _oilFilterServiceEnabled, value);
        }
        public bool RearAxleRepairStatus
        {
            get => _rearAxleRepairStatus;
            set => this.RaiseAndSetIfChanged(ref _rearAxleRepairStatus, value);
        }

        public string RearAxleRepair
        {
            get => _rearAxleRepair;
            set => this.RaiseAndSetIfChanged(ref _rearAxleRepair, value);
        }

        public bool RearAxleRepairEnabled
        {
            get => _rearAxleRepairEnabled;
            set => this.RaiseAndSetIfChanged(ref _rearAxleRepairEnabled, value);
        }
        public bool PropellerShaftRepairsStatus
        {
            get => _propellerShaftRepairsStatus;
            set => this.RaiseAndSetIfChanged(ref _propellerShaftRepairsStatus, value);
        }

        public string PropellerShaftRepairs
        {
            get => _propellerShaftRepairs;
            set => this.RaiseAndSetIfChanged(ref _propellerShaftRepairs, value);
        }

        public bool PropellerShaftRepairsEnabled
        {
            get => _propellerShaftRepairsEnabled;
            set => this.RaiseAndSetIfChanged(ref _propellerShaftRepairsEnabled, value);
        }
        /// <summary>
        /// Kept as a string for direct display in the badge.
        /// </summary>
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }

        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }
        /// <summary>
        /// Starts at 0.5 in SetUIComponents.
        /// </summary>
        public double EngineOpacity
        {
            get => _engineOpacity;
            set => this.RaiseAndSetIfChanged(ref _engineOpacity, value);
        }

        public double GearOpacity
        {
            get => _gearOpacity;
            set => this.RaiseAndSetIfChanged(ref _gearOpacity, value);
        }
        public double BrakePartsOpacity
        {
            get => _brakePartsOpacity;
            set => this.RaiseAndSetIfChanged(ref _brakePartsOpacity, value);
        }
        public double ClutchOpacity
        {
            get => _clutchOpacity;
            set => this.RaiseAndSetIfChanged(ref _clutchOpacity, value);
        }
        public double RadiatorOpacity
        {
            get => _radiatorOpacity;
            set => this.RaiseAndSetIfChanged(ref _radiatorOpacity, value);
        }
        public double ElectricWorkOpacity
        {
            get => _electricWorkOpacity;
            set => this.RaiseAndSetIfChanged(ref _electricWorkOpacity, value);
        }
        public double SuspensionOpacity
        {
            get => _suspensionOpacity;
            set => this.RaiseAndSetIfChanged(ref _suspensionOpacity, value);
        }
        public double BodyPartsOpacity
        {
            get => _bodyPartsOpacity;
            set => this.RaiseAndSetIfChanged(ref _bodyPartsOpacity, value);
        }
        public double GeneralServiceOpacity
        {
            get => _generalServiceOpacity;
            set => this.RaiseAndSetIfChanged(ref _generalServiceOpacity, value);
        }
        public double OilFilterServiceOpacity
        {
            get => _oilFilterServiceOpacity;
            set => this.RaiseAndSetIfChanged(ref _oilFilterServiceOpacity, value);
        }
        public double RearAxleRepairOpacity
        {
            get => _rearAxleRepairOpacity;
            set => this.RaiseAndSetIfChanged(ref _rearAxleRepairOpacity, value);
        }
        public double PropellerShaftRepairOpacity
        {
            get => _propellerShaftRepairOpacity;
            set => this.RaiseAndSetIfChanged(ref _propellerShaftRepairOpacity, value);
        }
        public double OtherOpacity
        {
            get => _otherOpacity;
            set => this.RaiseAndSetIfChanged(ref _otherOpacity, value);
        }

        #endregion
        #endregion
        #region Public Commands
        /// <summary>
        /// Each command wraps one Execute method through ReactiveCommand.Create. The lambdas drop
        /// the IObservable those methods return.
        /// </summary>
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> MechanicProfileUpdateCommand { get; }
        #endregion
        /// <summary>
        /// Program code passed to the constructor. It is sent with the profile, district and garage
        /// list requests and stamped onto the submitted profile.
        /// </summary>
        public string ProgramCode { get; set; }
        /// <summary>
        /// Constructor user name. It fetches the profile and is written to s1championcode on
        /// submit.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// The profile object: loaded by SetUIComponents, read by the list blocks and Validation,
        /// then changed by SetUpdatedValues and submitted.
        /// </summary>
        public EditProfile EditUser { get; set; }

        /// <summary>
        /// Sets up commands and state, then starts loading. The constructor returns before any data
        /// arrives.
        /// </summary>
        public UpdateMechanicProfileViewModel(string programcode, string userName)
        {
            #region initialized Command
            // Each Execute method queues its work on the main thread and returns at once. The
            // command therefore finishes executing before the navigation or submission it started
            // has completed.
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            MechanicProfileUpdateCommand = ReactiveCommand.Create(() => { ExecuteMechanicProfileUpdateCommand(); });
            #endregion
            ProgramCode = programcode;
            UserName = userName;
            // Starts as an empty object so that code reading EditUser before, or without, a
            // successful profile load finds an instance.
            EditUser = new EditProfile();
            // The chained assignment sets all thirteen picker indices to -1. SetUIComponents is
            // async void and is not awaited, so the properties fill in later through change
            // notifications.
            SelectedGarageOwnLeasesIndex = SelectedGarageTypeIndex = SelectedEducationIndex = SelectedDistrictIndex = SelectedDEFIndex = SelectedStateIndex = SelectedTypeofVehiclesAttendedIndex = SelectedSparePartIndex = SelectedmaritalstatusIndex = SelectedLubricantIndex = GarageIDSelectedIndex = AccountTypeSelectedIndex = SelectedVehicleModelTypeServiceIndex = -1;
            // Call the SetUIComponents() method 
            SetUIComponents();
        }

        /// <summary>
        /// setting updates values
        /// </summary>
       private async void SetUIComponents()
        {
            // The whole load runs in this try, so the finally hides the loading dialog once the
            // last awaited request has finished or something has thrown.
            try
            {
                //Call the "ShowLoading" method to display a loading message
                UserDialogs.Instance.ShowLoading("loading");

                // Set the Opacity properties 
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

                #region Set Notification Count

                // Set the NotificationCount property
                NotificationCount = AppConstants.NotificationCount.ToString();

                // Set the NotificationCountVisible property
                NotificationCountVisible = AppConstants.NotificationCount > 0;

                #endregion Set Notification Count
                #region set countrywise Label
                // This inner try covers the labels, fixed lists and profile load. A throw anywhere
                // in it skips the rest of this block, but the dropdown blocks below still run with
                // whatever EditUser holds by then.
                try
                {
                    //Set the AdharLabel, Panlabel and PanBtn properties based on the country
                    Adharlabel = AppConstants.Profile.values.countryname == "Bangladesh" ?
                            AppResources.InternalCSPageTextNationalID :
                            AppResources.InternalCSPageTextAadharCardNo;

                    Panlabel = AppConstants.Profile.values.countryname == "Bangladesh" ?
                            AppResources.InternalCSPageTextBkashNumber :
                            AppResources.InternalCSPageTextPANCardNo;

                    // The button text is tested against a different country than the two labels
                    // above. For Nepal, only the button changes; for Bangladesh, only the labels
                    // change.
                    PanBtn = AppConstants.Profile.values.countryname == "Nepal" ?
                            AppResources.InternalCSPageTextCitizenshipNumberScannedCopy :
                            AppResources.InternalCSPageTextPanCardScanCopy;
                    #endregion set countrywise Label

                    // Fixed garage type list. The abbr strings "1", "2" and "3" are what the
                    // profile's garageType is compared with further down.
                    GarageTypes = new ObservableCollection<GarageType>();
                    var garageSelect1 = new GarageType();
                    garageSelect1.abbr = "1";
                    garageSelect1.name = "A - Have Own Garage/Workshop";
                    GarageTypes.Add(garageSelect1);
                    var garageSelect2 = new GarageType();
                    garageSelect2.abbr = "2";
                    garageSelect2.name = "B - Working in someone else’s garage/workshop";
                    GarageTypes.Add(garageSelect2);
                    var garageSelect3 = new GarageType();
                    garageSelect3.abbr = "3";
                    garageSelect3.name = "C - Do not have a garage/workshop";
                    GarageTypes.Add(garageSelect3);

                    // Fixed owned or leased list. The profile's GarageOwnedLeased string is
                    // matched against value, not name.
                    GarageOwnLeases = new ObservableCollection<GarageOwnLease>();
                    var garageOwnLeaseSelect1 = new GarageOwnLease();
                    garageOwnLeaseSelect1.value = "21";
                    garageOwnLeaseSelect1.name = "Owned";
                    GarageOwnLeases.Add(garageOwnLeaseSelect1);
                    var garageOwnLeaseSelect2 = new GarageOwnLease();
                    garageOwnLeaseSelect2.value = "22";
                    garageOwnLeaseSelect2.name = "Leased";
                    GarageOwnLeases.Add(garageOwnLeaseSelect2);
                    // Exact string match on the logged-in role.
                    if (AppConstants.Profile.values.currentrole == "msrdsr")
                    {
                        GarageTypeEnable = true;
                    }
                    else
                    {
                        GarageTypeEnable = false;
                    }

                    // Fixed model type list, matched on value against the profile's
                    // VehicleModelTypeService.
                    VehicleModelTypeServices = new ObservableCollection<VehicleModelTypeService>();
                    VehicleModelTypeService MModelTypeSelect = new VehicleModelTypeService();
                    MModelTypeSelect.value = "12";
                    MModelTypeSelect.name = "M&HCV";
                    VehicleModelTypeServices.Add(MModelTypeSelect);
                    VehicleModelTypeService SModelTypeSelect = new VehicleModelTypeService();
                    SModelTypeSelect.value = "13";
                    SModelTypeSelect.name = "S&LCV";
                    VehicleModelTypeServices.Add(SModelTypeSelect);
                    VehicleModelTypeService FModelTypeSelect = new VehicleModelTypeService();
                    FModelTypeSelect.value = "14";
                    FModelTypeSelect.name = "Full Range";
                    VehicleModelTypeServices.Add(FModelTypeSelect);



                    // Four fixed vehicle types attended, matched on value against the profile.
                    TypeofVehiclesAttendeds = new ObservableCollection<TypeofVehiclesAttended>();
                    TypeofVehiclesAttended TypeSelect1 = new TypeofVehiclesAttended();
                    TypeSelect1.name = "SLCV";
                    TypeSelect1.value = "23";
                    TypeofVehiclesAttendeds.Add(TypeSelect1);
                    TypeofVehiclesAttended TypeSelect2 = new TypeofVehiclesAttended();
                    TypeSelect2.name = "Trucks-Market load";
                    TypeSelect2.value = "24";
                    TypeofVehiclesAttendeds.Add(TypeSelect2);
                    TypeofVehiclesAttended TypeSelect3 = new TypeofVehiclesAttended();
                    TypeSelect3.name = "Tippers";
                    TypeSelect3.value = "25";
                    TypeofVehiclesAttendeds.Add(TypeSelect3);
                    TypeofVehiclesAttended TypeSelect4 = new TypeofVehiclesAttended();
                    TypeSelect4.name = "Buses";
                    TypeSelect4.value = "26";
                    TypeofVehiclesAttendeds.Add(TypeSelect4);



                    // The Yes/No lists for spare parts, lubricants and DEF each use their own
                    // value codes, and the profile stores those codes, not "Yes" or "No".
                    SpareParts = new ObservableCollection<SparePart>();
                    SparePart sparePartSelect1 = new SparePart();
                    sparePartSelect1.name = "Yes";
                    sparePartSelect1.value = "30";
                    SpareParts.Add(sparePartSelect1);
                    SparePart sparePartSelect2 = new SparePart();
                    sparePartSelect2.name = "No";
                    sparePartSelect2.value = "31";
                    SpareParts.Add(sparePartSelect2);




                    Lubricants = new ObservableCollection<Lubricant>();
                    Lubricant LubricantSelect1 = new Lubricant();
                    LubricantSelect1.name = "Yes";
                    LubricantSelect1.value = "32";
                    Lubricants.Add(LubricantSelect1);
                    Lubricant LubricantSelect2 = new Lubricant();
                    LubricantSelect2.name = "No";
                    LubricantSelect2.value = "33";
                    Lubricants.Add(LubricantSelect2);

                    DEFs = new ObservableCollection<DEF>();
                    DEF DEFSelect1 = new DEF();
                    DEFSelect1.name = "Yes";
                    DEFSelect1.value = "34";
                    DEFs.Add(DEFSelect1);
                    DEF DEFSelect2 = new DEF();
                    DEFSelect2.name = "No";
                    DEFSelect2.value = "35";
                    DEFs.Add(DEFSelect2);

                    #region set updator vallue
                    // The profile is awaited before any list is fetched, so the later blocks can
                    // select entries using values already in EditUser.
                    var profileResponse = await App.profileService.GetEditProfile(UserName, ProgramCode);
                    // Any status other than OK leaves the properties at their defaults and shows
                    // nothing.
                    if (profileResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        // The response body is parsed first as an EditProfileResponse. Its success
                        // flag decides whether to map the values or reread the body as an error
                        // message.
                        var content = JsonSerializer.Deserialize<EditProfileResponse>(profileResponse.Content);
                        if (content.success)
                        {
                            // From here on, EditUser is the server's profile object.
                            // SetUpdatedValues later writes into this same instance, so fields
                            // this form does not edit are sent back as they were loaded.
                            EditUser = content.values;
                            Username = EditUser.username;
                            MobileNo = EditUser.s2mobileno ?? EditUser.s2mobileno;
                            UserDOB = EditUser.s2dateofbirth;
                            // A null anniversary date becomes DateTime.MinValue, which the submit
                            // checks then treat as missing.
                            UserDOA = EditUser.anniversarydate != null ? EditUser.anniversarydate : DateTime.MinValue;
                            UserAdharNo = EditUser.adharcardno ?? EditUser.adharcardno;
                            UserPANNo = EditUser.pancardno ?? EditUser.pancardno;
                            // NoofDependents is numeric in the profile and is shown as text, for
                            // example 3 becomes "3".
                            NoOfDependents = Convert.ToString(EditUser.NoofDependents);
                            Mechanical = EditUser.Mechanical;
                            Electrical = EditUser.Electrical;
                            BodyWork = EditUser.BodyWork;
                            // Empty or null area text becomes string.Empty.
                            GarageAreaSQFT = !string.IsNullOrEmpty(EditUser.TotalGarageAreainSqft) ? EditUser.TotalGarageAreainSqft : string.Empty;
                            // District lookups need a state, so the district list is requested for
                            // the stored state here. The state block further down requests it
                            // again once the state list has loaded.
                            if (!string.IsNullOrEmpty(EditUser.s1district))
                            {
                                GetDistrictList(Convert.ToInt32(EditUser.s1state));
                            }
                            InSite = EditUser.Insite;
                            TDSLite = EditUser.TDSlite;
                            Others = EditUser.Others;
                            // The free-text field for other tools is enabled exactly when the
                            // stored Others flag is set.
                            OthersEnabled = EditUser.Others;
                            AvailabilityofDiagnosticToolsOthers = !string.IsNullOrEmpty(EditUser.AvailabilityofDiagnosticToolsOthers) ? EditUser.AvailabilityofDiagnosticToolsOthers : string.Empty;
                            // Shows the anniversary field only for marital status 1, the same
                            // value the submit check compares as the string "1".
                            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1;

                            GarageOwnerName = EditUser.s1garageownername ?? EditUser.s1garageownername;
                            GarageName = EditUser.GarageName ?? EditUser.GarageName;
                            ShopOwnerName = EditUser.s1shopownersname ?? EditUser.s1shopownersname;
                            RetailShopName = EditUser.s1retailshopname ?? EditUser.s1retailshopname;
                            AddressLine1 = EditUser.s1address1 ?? EditUser.s1address1;
                            AddressLine2 = EditUser.s1address2 ?? EditUser.s1address2;
                            ShopCity = EditUser.s1city ?? EditUser.s1city;
                            ShopTehsil = EditUser.ShopTehsil ?? EditUser.ShopTehsil;
                            ShopTaluka = EditUser.ShopTaluka ?? EditUser.ShopTaluka;
                            ShopPin = EditUser.s1pincode ?? EditUser.s1pincode;

                            DormeDex = EditUser.DormeDex;
                            AshokLeyland = EditUser.AshokLeyland;
                            Eicher = EditUser.Eicher;
                            Mahindra = EditUser.Mahindra;
                            Amw = EditUser.AMW;
                            BharatBenz = EditUser.BharatBenz;
                            All = EditUser.All;

                            // A null incorporation date becomes new DateTime(), the same value as
                            // DateTime.MinValue.
                            DateofBusinessIncorp = EditUser.DateofBusinessIncorporation != null ? EditUser.DateofBusinessIncorporation : new DateTime();
                            ProofType = !string.IsNullOrEmpty(EditUser.ProofTypeofBusinessIncorporation) ? EditUser.ProofTypeofBusinessIncorporation : string.Empty;



                            // Each job's Enabled flag is set to its status flag, so the detail
                            // fields start enabled only for jobs the profile marks as done.
                            Engine = EditUser.EngineStatus;
                            EngineApproxMonth = EditUser.EngineApproximateMonth;
                            EngineBuyFrom = EditUser.EngineBuysFrom;
                            EngineEnabled = EditUser.EngineStatus;
                            Gears = EditUser.GearsStatus;
                            GearApproxMonth = EditUser.GearsApproximateMonth;
                            GearBuyFrom = EditUser.GearsBuysFrom;
                            GearEnabled = EditUser.GearsStatus;
                            // The chained assignment gives the status flag and the Enabled flag
                            // the same stored value.
                            BrakeParts = BrakeEnabled = EditUser.BrakePartsStatus;
                            BrakeApproxMonth = EditUser.BrakePartsApproximateMonth;
                            BrakeBuyFrom = EditUser.BrakePartsBuysFrom;
                            Clutches = ClutchEnabled = EditUser.ClutchesStatus;
                            ClutchApproxMonth = EditUser.ClutchesApproximateMonth;
                            ClutchBuyFrom = EditUser.ClutchesBuysFrom;
                            Radiator = RadiatorEnabled = EditUser.RadiatorStatus;
                            RadiatorApproxMonth = EditUser.RadiatorApproximateMonth;
                            RadiatorBuyFrom = EditUser.RadiatorBuysFrom;
                            ElectricWork = ElectricEnabled = EditUser.ElectricalWorkStatus;
                            ElectricApproxMonth = EditUser.ElectricalWorkApproximateMonth;
                            ElectricBuyFrom = EditUser.ElectricalWorkBuysFrom;
                            SuspensionStatus = SuspensionEnabled = EditUser.SuspensionStatus;
                            Suspension = EditUser.Suspension;
                            BodyPartStatus = BodyPartEnabled = EditUser.BodyPartsStatus;
                            BodyPart = EditUser.BodyParts;
                            GeneralServiceStatus = GeneralServiceEnabled = EditUser.GeneralServiceStatus;
                            GeneralService = EditUser.GeneralService;
                            OilFilterServiceStatus = OilFilterServiceEnabled = EditUser.OilFilterChangeServicesStatus;
                            OilFilterService = EditUser.OilFilterChangeServices;
                            RearAxleRepairStatus = RearAxleRepairEnabled = EditUser.RearAxleRepairStatus;
                            RearAxleRepair = EditUser.RearAxleRepair;
                            PropellerShaftRepairsStatus = PropellerShaftRepairsEnabled = EditUser.PropellerShaftRepairsStatus;
                            PropellerShaftRepairs = EditUser.PropellerShaftRepairs;


                            // The server marks a missing image with the text "No Image Data", so
                            // both that text and an empty string fall back to the placeholder.
                            if (!string.IsNullOrEmpty(EditUser.photo) && EditUser.photo != "No Image Data")
                            {
                                var Base64Stream = Convert.FromBase64String(EditUser.photo);
                                // FromStream keeps the decoded byte array and builds a new
                                // MemoryStream each time the image is loaded, so the source can be
                                // read more than once.
                                ProfilePicture = ImageSource.FromStream(() => { return new MemoryStream(Base64Stream); });
                            }
                            else
                            {
                                // A string assigned to an ImageSource is converted implicitly to
                                // an image loaded from that file name.
                                ProfilePicture = "placeholder.jpg";
                            }
                            // Same decode-or-placeholder rule as the profile photo, applied to the
                            // Aadhar scan.
                            if (!string.IsNullOrEmpty(EditUser.adharcardscannedcopy) && EditUser.adharcardscannedcopy != "No Image Data")
                            {
                                var Base64aadhar = Convert.FromBase64String(EditUser.adharcardscannedcopy);
                                AadharPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64aadhar); });
                            }
                            else
                            {
                                AadharPicture = "placeholder.jpg";
                            }
                            if (!string.IsNullOrEmpty(EditUser.pancardscannedcopy) && EditUser.pancardscannedcopy != "No Image Data")
                            {
                                var Base64Pan = Convert.FromBase64String(EditUser.pancardscannedcopy);
                                PANPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64Pan); });
                            }
                            else
                            {
                                PANPicture = "placeholder.jpg";
                            }
                            if (!string.IsNullOrEmpty(EditUser.garagePhoto) && EditUser.garagePhoto != "No Image Data")
                            {
                                var Base64shop = Convert.FromBase64String(EditUser.garagePhoto);
                                ShopPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64shop); });
                            }
                            else
                            {
                                ShopPicture = "placeholder.jpg";
                            }
                            // The picture with the msrdsr is shown the same way. Validation later
                            // requires its base64 string in EditUser to be present.
                            if (!string.IsNullOrEmpty(EditUser.picWithMsrDsr) && EditUser.picWithMsrDsr != "No Image Data")
                            {
                                var Base64shop = Convert.FromBase64String(EditUser.picWithMsrDsr);
                                WithMSRDSRPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64shop); });
                            }
                            else
                            {
                                WithMSRDSRPicture = "placeholder.jpg";
                            }
                            // Document proof image. Validation requires its base64 string in
                            // EditUser as well.
                            if (!string.IsNullOrEmpty(EditUser.DocumentProof) && EditUser.DocumentProof != "No Image Data")
                            {
                                var Base64shop = Convert.FromBase64String(EditUser.DocumentProof);
                                DocProofPicture = ImageSource.FromStream(() => { return new MemoryStream(Base64shop); });
                            }
                            else
                            {
                                DocProofPicture = "placeholder.jpg";
                            }

                            // The fixed garage types are matched on abbr. For example, a stored
                            // garageType of "2" selects the second item and sets the index to 1.
                            if (!string.IsNullOrEmpty(EditUser.garageType))
                            {
                                SelectedGarageType = GarageTypes.Where(g => g.abbr == EditUser.garageType).FirstOrDefault();
                                // With no match, FirstOrDefault yields null and IndexOf(null)
                                // returns -1, so the picker shows no selection.
                                SelectedGarageTypeIndex = GarageTypes.IndexOf(SelectedGarageType);
                            }
                            // Owned or leased choice, matched on value with the same no-match
                            // behaviour.
                            if (!string.IsNullOrEmpty(EditUser.GarageOwnedLeased))
                            {
                                SelectedGarageOwnLeases = GarageOwnLeases.Where(g => g.value == EditUser.GarageOwnedLeased).FirstOrDefault();
                                SelectedGarageOwnLeasesIndex = GarageOwnLeases.IndexOf(SelectedGarageOwnLeases);
                            }
                            // Model type, matched on value. An unknown stored value leaves the
                            // selection null.
                            if (!string.IsNullOrEmpty(EditUser.VehicleModelTypeService))
                            {
                                SelectedVehicleModelTypeService = VehicleModelTypeServices.Where(v => v.value == EditUser.VehicleModelTypeService).FirstOrDefault();
                                SelectedVehicleModelTypeServiceIndex = VehicleModelTypeServices.IndexOf(SelectedVehicleModelTypeService);

                            }
                            // Vehicles attended, matched on value.
                            if (!string.IsNullOrEmpty(EditUser.TypeofVehiclesAttended))
                            {
                                SelectedTypeofVehiclesAttended = TypeofVehiclesAttendeds.Where(t => t.value == EditUser.TypeofVehiclesAttended).FirstOrDefault();
                                SelectedTypeofVehiclesAttendedIndex = TypeofVehiclesAttendeds.IndexOf(SelectedTypeofVehiclesAttended);

                            }
                            // Spare parts, lubricants and DEF each match their own Yes/No list by
                            // value code.
                            if (!string.IsNullOrEmpty(EditUser.SpareParts))
                            {
                                SelectedSparePart = SpareParts.Where(s => s.value == EditUser.SpareParts).FirstOrDefault();
                                SelectedSparePartIndex = SpareParts.IndexOf(SelectedSparePart);

                            }
                            if (!string.IsNullOrEmpty(EditUser.Lubricants))
                            {
                                SelectedLubricant = Lubricants.Where(s => s.value == EditUser.Lubricants).FirstOrDefault();
                                SelectedLubricantIndex = Lubricants.IndexOf(SelectedLubricant);

                            }
                            if (!string.IsNullOrEmpty(EditUser.DEF))
                            {
                                SelectedDEF = DEFs.Where(s => s.value == EditUser.DEF).FirstOrDefault();
                                SelectedDEFIndex = DEFs.IndexOf(SelectedDEF);

                            }

                        }
                        else
                        {
                            // When success is false, the same body is read again as an error
                            // message.
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(profileResponse.Content);
                            // Ordinal, case-sensitive substring checks. For either message the
                            // page is popped before the alert, so the alert appears over the
                            // previous page.
                            if (errorcontent.error.Contains("Participant not found") || errorcontent.error.Contains("pending for approval"))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                            UserDialogs.Instance.Alert(errorcontent.error);
                        }
                    }
                    #endregion set updator value
                }
                catch (Exception exception)
                {
                }
                #region MaritalStatus DropDown
                try
                {
                    // Each list block below has its own try, so a failed request for one list does
                    // not stop the others from loading.
                    var maritalstatusResponse = await App.profileService.GetMaritalStatus();
                    if (maritalstatusResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        var content = JsonSerializer.Deserialize<MaritalStatusResponse>(maritalstatusResponse.Content);

                        if (content.success)
                        {
                            MaritalStatus = new ObservableCollection<MaritalStatus>(content.values);

                            // A marital status of 0 or less means none is stored, so the list
                            // loads with nothing selected.
                            if (EditUser.s2maritalstatus > 0)
                            {
                                // The numeric status is converted to text for the comparison; for
                                // example, 2 selects the item whose value is "2".
                                Selectedmaritalstatus = MaritalStatus.Where(c => c.value == Convert.ToString(EditUser.s2maritalstatus)).FirstOrDefault();
                                SelectedmaritalstatusIndex = MaritalStatus.IndexOf(Selectedmaritalstatus);
                            }
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(maritalstatusResponse.Content);
                            // Failures with an OK status and success false are reported as a
                            // toast, not an alert, for this list and the lists after it.
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception exception)
                {
                }
                #endregion MaritalStatus DropDown

                #region Education DropDown
                try
                {
                    var educationResponse = await App.profileService.GetEducation();
                    if (educationResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        var content = JsonSerializer.Deserialize<EducationResponse>(educationResponse.Content);

                        if (content.success)
                        {
                            EducationStatus = new ObservableCollection<Education>(content.values);

                            // Same rule as marital status: an education value of 0 or less leaves
                            // nothing selected.
                            if (EditUser.s2education > 0)
                            {
                                SelectedEducation = EducationStatus.Where(c => c.value == Convert.ToString(EditUser.s2education)).FirstOrDefault();
                                SelectedEducationIndex = EducationStatus.IndexOf(SelectedEducation);
                            }
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(educationResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception exception)
                {
                }
                #endregion Education DropDown

                #region State DropDown
                try
                {
                    // State list. Its stored value also drives the district request.
                    var stateResponse = await App.profileService.GetState();
                    if (stateResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        var content = JsonSerializer.Deserialize<StateRespone>(stateResponse.Content);

                        if (content.success)
                        {
                            States = new ObservableCollection<State>(content.values);

                            // The state is matched as a string. Then GetDistrictList is started
                            // with the same value converted to int, and it runs without being
                            // awaited.
                            if (!string.IsNullOrEmpty(EditUser.s1state))
                            {
                                SelectedState = States.Where(s => s.value == EditUser.s1state).FirstOrDefault();
                                SelectedStateIndex = States.IndexOf(SelectedState);
                                GetDistrictList(Convert.ToInt32(EditUser.s1state));
                            }
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(stateResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception exception)
                {
                }
                #endregion State DropDown
                #region IDProof
                try
                {
                    //Calls the "GetIDProof" method of the "profileService" object
                    var iDProofResponse = await App.profileService.GetIDProof();
                    if (iDProofResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        var content = JsonSerializer.Deserialize<IDProofResponse>(iDProofResponse.Content);

                        if (content.success)
                        {
                            // The ID proof list is only loaded; nothing is selected from the
                            // profile.
                            IDProof = new ObservableCollection<IDProof>(content.values);
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(iDProofResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception exception)
                {

                }
                #endregion IDProof
                #region Mechanic AccountType                               
              
                try
                {
 
                    // Three account types built in code. They are reset on every load, independent
                    // of the server.
                    AccountType = new ObservableCollection<AccountType>();
                    var accountType1 = new AccountType();
                    accountType1.text = "Mechanic";
                    accountType1.value = "15";
                    AccountType.Add(accountType1);
                    var accountType2 = new AccountType();
                    accountType2.text = "Electrician";
                    accountType2.value = "16";
                    AccountType.Add(accountType2);
                    var accountType3 = new AccountType();
                    accountType3.text = "TGM NEEV";
                    accountType3.value = "17";
                    AccountType.Add(accountType3);

                    // The stored MechanicAccountType is matched against value; for example, "16"
                    // selects the second item and sets index 1.
                    if (!string.IsNullOrEmpty(EditUser.MechanicAccountType))
                    {
                        AccountTypeSelectedItem = AccountType.Where(a => a.value == EditUser.MechanicAccountType).FirstOrDefault();
                        AccountTypeSelectedIndex = AccountType.IndexOf(AccountTypeSelectedItem);
                    }
                }
                catch (Exception exception)
                {
                }
                #endregion Mechanic AccountType
                #region GarageIds
                try
                {
                    // Garage entries depend on the program code, so they are requested with it.
                    var garageIdsResponse = await App.profileService.GetGarageIDs(ProgramCode);
                    if (garageIdsResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                    {
                        var content = JsonSerializer.Deserialize<GarageIDResponse>(garageIdsResponse.Content);

                        if (content.success)
                        {
                            GarageIds = new ObservableCollection<GarageIDS>(content.values);

                            // A stored GarageId of 0 or less leaves no garage selected.
                            if (EditUser.GarageId > 0)
                            {
                                // The numeric GarageId is compared as text with each entry's
                                // value.
                                SelectedGarageId = GarageIds.Where(a => a.value == Convert.ToString(EditUser.GarageId)).FirstOrDefault();
                                GarageIDSelectedIndex = GarageIds.IndexOf(SelectedGarageId);
                            }
                        }
                        else
                        {
                            var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(garageIdsResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                        }
                    }
                }
                catch (Exception exception)
                {
                }
                #endregion GarageIds
               
            }
            catch (Exception exception)
            {
               
            }
           
            finally
            {
                //Call the "HideLoading" method to hide the loading message
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Public and async void, so callers cannot await it. The district list and selection
        /// appear whenever the request completes.
        /// </summary>
        public async void GetDistrictList(int stateId)
        {
            try
            {
                // Districts are requested per program code and state id.
                var districtResponse = await App.profileService.GetDistrict(ProgramCode, stateId);
                if (districtResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                {
                    var content = JsonSerializer.Deserialize<DistrictResponse>(districtResponse.Content);

                    if (content.success)
                    {
                        // The new list replaces the old one, so any previous district selection
                        // object is no longer in Districts.
                        Districts = new ObservableCollection<District>(content.values);

                        // The district is reselected from EditUser.s1district. That field holds
                        // the loaded district until SetUpdatedValues writes a new one, so loading
                        // a different state's list selects something only if the stored value
                        // appears in it.
                        if (!string.IsNullOrEmpty(EditUser.s1district))
                        {
                            SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
                            SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
                        }
                    }
                    else
                    {
                        // An unsuccessful reply is shown as a toast. A status other than OK shows
                        // nothing.
                        var errorcontent = JsonSerializer.Deserialize<ErrorMessageResponse>(districtResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorcontent.error);
                    }
                }
            }
            catch (Exception exception)
            {
            }
        }
        /// <summary>
        /// Update Profile TGrure service Call
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteMechanicProfileUpdateCommand()
        {
            // Runs the form checks and the submission on the main thread. The first failed check
            // alerts and stops, so the user sees one message per tap. The method returns its
            // observable before any of this work has run.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DateTime.MinValue is the unset birth date.
                if (UserDOB == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertDateofBirth);
                    return;
                }

                if (Selectedmaritalstatus == null)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertMaritalStatus);
                    return;
                }
                if (Selectedmaritalstatus != null)
                {
                    // Marital status "1" makes the anniversary date mandatory, with null and
                    // MinValue both counting as empty.
                    if (Selectedmaritalstatus.value == "1")
                    {
                        if (UserDOA == null || UserDOA == DateTime.MinValue)
                        {
                            UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAnniversaryDate);
                            return;
                        }
                    }
                }

                // Only emptiness is checked here. A non-numeric value reaches Convert.ToInt32 in
                // SetUpdatedValues, whose exception the try below catches and shows as an alert.
                if (string.IsNullOrEmpty(NoOfDependents))
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertNumberofDependents);
                    return;
                }

                if (SelectedEducation == null)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertEducation);
                    return;
                }

                if (SelectedState == null)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertState);
                    return;
                }

                // A district object must be selected. The list exists only after GetDistrictList
                // has finished for the chosen state.
                if (SelectedDistrict == null)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertDistrict);
                    return;
                }

                // Validation shows its own alert for the first rule it finds broken and returns
                // false, so nothing further happens here in that case.
                if (Validation())
                {
                    try
                    {
                        // The loading dialog opened here is closed in the finally below on every
                        // path, including exceptions.
                        UserDialogs.Instance.ShowLoading("Loading");
                        #region MType update code
                        // Properties are copied into EditUser before the request fields are
                        // stamped, so those stamps are applied last.
                        SetUpdatedValues();
                        // The request carries the logged-in participant's paxtoken from the stored
                        // login profile.
                        EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
                        // A new GUID is generated for every submission attempt, so a retry sends a
                        // different uuid.
                        EditUser.uuid = Guid.NewGuid().ToString();
                        EditUser.programcode = ProgramCode;
                        // The constructor's user name is sent as s1championcode, separate from the
                        // username field copied from the form.
                        EditUser.s1championcode = UserName;

                        // The whole EditUser object is sent, including fields this form never
                        // changes.
                        var updateProfileresponse = await App.profileService.SubmitGuruProfile(EditUser);
                        // A status other than OK only closes the loading dialog; no message is
                        // shown.
                        if (updateProfileresponse.StatusCode == HttpStatusCode.OK)
                        {

                            // The success reply is read as a SurveySubmissionResult. Its values
                            // are passed to the success popup as they are.
                            SurveySubmissionResult updateRes = JsonSerializer.Deserialize<SurveySubmissionResult>(updateProfileresponse.Content);
                            if(updateRes.success)
                            {
                                // The home page is pushed first and the popup is shown over it.
                                // This page stays below on the navigation stack.
                                await Application.Current.MainPage.Navigation.PushAsync(new HomePage(ProgramCode));
                                Application.Current.MainPage.ShowPopup(new SuccessAlertPopup(updateRes.values)); 
                            }
                            else
                            {
                                // On failure the body is read again as an error message.
                                var errorresponse = JsonSerializer.Deserialize<ErrorMessageResponse>(updateProfileresponse.Content);
                                // For a pending approval, the page is popped and then the alert is
                                // shown. Other errors leave the user on the form.
                                if (errorresponse.error.Contains("pending for approval"))
                                {
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                UserDialogs.Instance.Alert(errorresponse.error);
                            } 
                        }
                        
                        #endregion MType edit code

                    }
                    catch (Exception exception)
                    {
                        // Exceptions from SetUpdatedValues' conversions or from the request end up
                        // here as an alert with the exception's message.
                        UserDialogs.Instance.Alert(exception.Message);
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                }
            });

            //Returns an observable sequence containing a single element.
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Checks the remaining form rules in a fixed order and alerts the first one broken,
        /// returning false. Reordering the checks changes which message the user sees first.
        /// </summary>
        private bool Validation()
        {
            // PAN presence is checked first; its format is checked only at the very end.
            if (string.IsNullOrEmpty(UserPANNo))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPANNumber);
                return false;
            }
            if (string.IsNullOrEmpty(UserAdharNo))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAadharNumber);
                return false;
            }
            if (!string.IsNullOrEmpty(UserAdharNo))
            {
                // Length only: exactly 12 characters, so "123456789012" passes and an 11-character
                // value fails.
                if (UserAdharNo.Length != 12)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertvalidAadharnumber);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertMobileNumber);
                return false;
            }
            if (!string.IsNullOrEmpty(MobileNo))
            {
                // Mobile number must be exactly 10 characters.
                if (MobileNo.Length != 10)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertvalidMobilenumber);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPinCode);
                return false;
            }
            if (!string.IsNullOrEmpty(ShopPin))
            {
                // PIN code must be exactly 6 characters.
                if (ShopPin.Length != 6)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertvalidPinCode);
                    return false;
                }
            }
            // Account type and the pickers after it are checked by selected item, not by index.
            if (AccountTypeSelectedItem == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertMechanicAccount);
                return false;
            }

            if (SelectedGarageOwnLeases == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertGarageOwned);
                return false;
            }

            if (string.IsNullOrEmpty(GarageAreaSQFT))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertGarageArea);
                return false;
            }

            if (SelectedVehicleModelTypeService == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertVehicleModel);
                return false;
            }

            if (SelectedTypeofVehiclesAttended == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertTypeofVehicle);
                return false;
            }

            // Only null fails here, and loading replaces a missing date with new DateTime() rather
            // than null.
            if (DateofBusinessIncorp == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertDateofBusiness);
                return false;
            }

            if (string.IsNullOrEmpty(ProofType))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertProoftype);
                return false;
            }

            if (SelectedSparePart == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertSpareParts);
                return false;
            }

            if (SelectedLubricant == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertLubricants);
                return false;
            }

            if (SelectedDEF == null)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertDEFismandatory);
                return false;
            }

            // The garage name rule applies only when a garage entry is selected. With no entry
            // selected, no garage name is required.
            if (SelectedGarageId != null)
            {
                // Convert.ToInt32 throws on a non-numeric value. That exception escapes Validation,
                // which runs before the submit's try, so the catch there does not see it.
                if (Convert.ToInt32(SelectedGarageId.value) == 0 && string.IsNullOrEmpty(GarageName))
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertGarageName);
                    return false;
                }
            }

            // At least one of the twelve major job flags must be set.
            if (Engine == false && Gears == false && BrakeParts == false && Clutches == false && Radiator == false && ElectricWork == false && SuspensionStatus == false && BodyPartStatus == false && GeneralServiceStatus == false && OilFilterServiceStatus == false && RearAxleRepairStatus == false && PropellerShaftRepairsStatus == false)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAtleastoneMajor);
                return false;
            }

            // At least one speciality of work is needed.
            if (Mechanical == false && Electrical == false && BodyWork == false)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertSpecialityofWork);
                return false;
            }

            // At least one diagnostic tool option is needed.
            if (InSite == false && TDSLite == false && Others == false)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAvailabilityof);
                return false;
            }
            // At least one of the seven vehicle make flags, including All, is needed.
            if (DormeDex == false && AshokLeyland == false && Eicher == false && Mahindra == false && Amw == false && BharatBenz == false && All == false)
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertVehicleOverhauled);
                return false;
            }
            // Reads OthersEnabled, which follows Others only on load and in SetUpdatedValues.
            // SetUpdatedValues has not run yet when this check is made.
            if (OthersEnabled == true && string.IsNullOrEmpty(AvailabilityofDiagnosticToolsOthers))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAvailabilityofOthers);
                return false;
            }
            // Reads MrgAnniversaryVisible, which reflects the loaded marital status until
            // SetUpdatedValues recomputes it after validation.
            if (MrgAnniversaryVisible == true)
            {
                if (UserDOA == null || UserDOA == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAnniversaryDate);
                    return false;
                }
            }
            // The job fails only when both details are empty. For example, an engine marked done
            // with a month but no buy-from source passes.
            if (Engine == true && string.IsNullOrEmpty(EngineApproxMonth) && string.IsNullOrEmpty(EngineBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheEngine);
                return false;
            }
            if (Gears == true && string.IsNullOrEmpty(GearApproxMonth) && string.IsNullOrEmpty(GearBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheGear);
                return false;
            }
            if (BrakeParts == true && string.IsNullOrEmpty(BrakeApproxMonth) && string.IsNullOrEmpty(BrakeBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheBrake);
                return false;
            }
            if (Clutches == true && string.IsNullOrEmpty(ClutchApproxMonth) && string.IsNullOrEmpty(ClutchBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheClutches);
                return false;
            }
            if (Radiator == true && string.IsNullOrEmpty(RadiatorApproxMonth) && string.IsNullOrEmpty(RadiatorBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheRadiator);
                return false;
            }
            if (ElectricWork == true && string.IsNullOrEmpty(ElectricApproxMonth) && string.IsNullOrEmpty(ElectricBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheElectrical);
                return false;
            }
            // Jobs from suspension on have a single detail text, which must be non-empty when the
            // job is marked done.
            if (SuspensionStatus == true && string.IsNullOrEmpty(Suspension))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheSuspension);
                return false;
            }
            if (BodyPartStatus == true && string.IsNullOrEmpty(BodyPart))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheBody);
                return false;
            }
            if (GeneralServiceStatus == true && string.IsNullOrEmpty(GeneralService))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheGeneral);
                return false;
            }
            if (OilFilterServiceStatus == true && string.IsNullOrEmpty(OilFilterService))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheOil);
                return false;
            }
            if (RearAxleRepairStatus == true && string.IsNullOrEmpty(RearAxleRepair))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefilltheRear);
                return false;
            }
            if (PropellerShaftRepairsStatus == true && string.IsNullOrEmpty(PropellerShaftRepairs))
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPleasefillPropeller);
                return false;
            }
            // Picture checks read EditUser's base64 strings, not the displayed ImageSource
            // properties. A new picture counts only once something has stored it in EditUser.
            if (string.IsNullOrEmpty(EditUser.picWithMsrDsr) || EditUser.picWithMsrDsr == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPicwithMSRDSR);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.DocumentProof) || EditUser.DocumentProof == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertProofofDocument);
                return false;
            }

            // Same rule for the profile photo: empty or "No Image Data" counts as missing.
            if (string.IsNullOrEmpty(EditUser.photo) || EditUser.photo == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertyourphoto);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.adharcardscannedcopy) || EditUser.adharcardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertAadharCardScan);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.pancardscannedcopy) || EditUser.pancardscannedcopy == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertPanCardScan);
                return false;
            }
            if (string.IsNullOrEmpty(EditUser.garagePhoto) || EditUser.garagePhoto == "No Image Data")
            {
                UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertGaragePhoto);
                return false;
            }
            // The PAN format check is the last rule, so it runs only after every other rule has
            // passed.
            if (!string.IsNullOrEmpty(UserPANNo))
            {
                // Five letters, four digits, one letter; for example "ABCDE1234F" matches.
                var pancheck = Regex.IsMatch(UserPANNo, "([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");
                if (pancheck == false)
                {
                    UserDialogs.Instance.Alert(AppResources.UpdateMechanicProfileAlertvalidPANnumber);
                }
                // On a mismatch the alert is shown and false is returned. On a match this returns
                // true and the submission goes ahead.
                return pancheck;

            }
            return true;
        }
        /// <summary>   
        /// Navigating to the Notification page.
        /// </summary>
        /// <returns></returns>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            // Navigation is posted to the main thread. The command returns before the page has
            // been pushed.
            Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage()); });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Navigating to the help page.
        /// </summary>
        /// <returns></returns>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            // Same pattern as the notification command: the contact page is pushed on the main
            // thread.
            Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage()); });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// to return to the previous page
        /// </summary>
        /// <returns></returns>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            // Pops this page off the navigation stack.
            Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.Navigation.PopAsync(); });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Writes the form values into the loaded EditUser before submission. Fields it does not
        /// touch keep their loaded values, and null pickers leave the stored choice unchanged.
        /// </summary>
        private void SetUpdatedValues()
        {
            EditUser.username = Username;
            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            EditUser.anniversarydate = UserDOA;
            EditUser.adharcardno = UserAdharNo;
            EditUser.pancardno = UserPANNo;
            // Throws on non-numeric text. The caller's try catches this and shows the message.
            EditUser.NoofDependents = Convert.ToInt32(NoOfDependents);
            EditUser.Mechanical = Mechanical;
            EditUser.Electrical = Electrical;
            EditUser.BodyWork = BodyWork;
            EditUser.TotalGarageAreainSqft = GarageAreaSQFT;
            // Each picker is copied only when an item is selected, so an unmatched picker keeps
            // the profile's stored value.
            if (SelectedDistrict != null) { EditUser.s1district = SelectedDistrict.value; }
            if (SelectedState != null) { EditUser.s1state = SelectedState.value; }
            // Education values are numeric strings in the list and are stored as int; for example
            // "4" becomes 4.
            if (SelectedEducation != null) { EditUser.s2education = Convert.ToInt32(SelectedEducation.value); }
            if (AccountTypeSelectedItem != null) { EditUser.MechanicAccountType = AccountTypeSelectedItem.value; }
            EditUser.Insite = InSite;
            EditUser.TDSlite = TDSLite;
            EditUser.Others = Others;
            // OthersEnabled is brought back in line with Others before it gates the free text
            // below.
            OthersEnabled = EditUser.Others;
            // The free text is written only when Others is set and the text is non-empty;
            // otherwise the profile keeps its loaded text.
            if (OthersEnabled == true && !string.IsNullOrEmpty(AvailabilityofDiagnosticToolsOthers))
            {
                EditUser.AvailabilityofDiagnosticToolsOthers = AvailabilityofDiagnosticToolsOthers;
            }
            // The marital value string becomes the stored int, and the anniversary visibility is
            // recomputed from it.
            if (Selectedmaritalstatus != null) { EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value); }
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1;
            if (MrgAnniversaryVisible == true && UserDOA != null && UserDOA != DateTime.MinValue)
            {
                EditUser.anniversarydate = UserDOA;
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

            // The incorporation date is copied only when it is not null.
            if (DateofBusinessIncorp != null) { EditUser.DateofBusinessIncorporation = DateofBusinessIncorp; }
            EditUser.ProofTypeofBusinessIncorporation = ProofType;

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


            // Garage type is stored by its abbr, the same key used to select it on load.
            if (SelectedGarageType != null) { EditUser.garageType = SelectedGarageType.abbr; }
            if (SelectedGarageId != null)
            {
                EditUser.GarageId = Convert.ToInt32(SelectedGarageId.value);
                // A positive id sends the list entry's text as the garage name. For example, a
                // value of "0" sends the typed GarageName, and a value of "7" sends that entry's
                // text.
                EditUser.GarageName = Convert.ToInt32(SelectedGarageId.value) > 0 ? SelectedGarageId.text : GarageName;
            }
            // The remaining pickers store their value code, the same string used to match them on
            // load.
            if (SelectedGarageOwnLeases != null) { EditUser.GarageOwnedLeased = SelectedGarageOwnLeases.value; }
            if (SelectedVehicleModelTypeService != null) { EditUser.VehicleModelTypeService = SelectedVehicleModelTypeService.value; }
            if (SelectedTypeofVehiclesAttended != null) { EditUser.TypeofVehiclesAttended = SelectedTypeofVehiclesAttended.value; }
            if (SelectedSparePart != null) { EditUser.SpareParts = SelectedSparePart.value; }
            if (SelectedLubricant != null) { EditUser.Lubricants = SelectedLubricant.value; }
            if (SelectedDEF != null) { EditUser.DEF = SelectedDEF.value; }
        }
    }
}
