/*
 * Collects the details of a new enrolment on one form, checks them and posts them to the profile
 * service as one ReborerProfile. The constructor starts SetUIComponents, which fills the fixed
 * pick-lists in code and loads the marital status, education, state and garage ID lists from the
 * server one after another. GetDistrictList loads districts for a chosen state.
 * EnrollReborerCommand runs Validation, then SetUpdatedValues copies the bound properties into
 * EditUser before it is sent. BackRedirectCommand pops the current page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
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
    /// Every bindable property raises change notification through RaiseAndSetIfChanged, so the page
    /// updates only when a value actually changes. EditUser is the single object that is validated
    /// and submitted.
    /// </summary>
    public class EnrollReborerViewModel : ReactiveObject
    {
		private string _mobileNo;
		/// <summary>
		/// Validation requires exactly 10 characters here. It checks only the length, so non-digit
		/// characters of the right length pass.
		/// </summary>
		public string MobileNo
		{ 
			get => _mobileNo; 
			set => this.RaiseAndSetIfChanged(ref _mobileNo, value);
		}

		private DateTime _userDOB;
		/// <summary>
		/// DateTime.MinValue, the default before the user picks a date, is treated as "no date of
		/// birth" by Validation.
		/// </summary>
		public DateTime UserDOB { 
			get => _userDOB; 
			set => this.RaiseAndSetIfChanged(ref _userDOB, value);
		}
		private DateTime? _userDOA;
		/// <summary>
		/// Nullable so that "no anniversary" can be null. Validation treats both null and
		/// DateTime.MinValue as unset.
		/// </summary>
		public DateTime? UserDOA { 
			get => _userDOA; 
			set => this.RaiseAndSetIfChanged(ref _userDOA, value);
		}

		private string _userAdharNo;
		/// <summary>
		/// Validation requires exactly 12 characters and checks nothing else.
		/// </summary>
		public string UserAdharNo
		{ 
			get => _userAdharNo; 
			set => this.RaiseAndSetIfChanged(ref _userAdharNo, value);
		}

		private ObservableCollection<MaritalStatus> _maritalStatus;
		/// <summary>
		/// Filled from the server in SetUIComponents. It stays null when that load fails or returns
		/// a non-OK status.
		/// </summary>
		public ObservableCollection<MaritalStatus> MaritalStatus { 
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
		/// Set to -1 in SetUIComponents so the picker starts with nothing selected. The other
		/// *Index properties follow the same rule.
		/// </summary>
		public int SelectedmaritalstatusIndex
		{
			get => _selectedmaritalstatusIndex;
			set => this.RaiseAndSetIfChanged(ref _selectedmaritalstatusIndex, value);
		}

		private bool _mrgAnniversaryVisible;
		/// <summary>
		/// Set in SetUpdatedValues from the chosen marital status value (1 gives true). Validation
		/// also reads it.
		/// </summary>
		public bool MrgAnniversaryVisible
		{
			get => _mrgAnniversaryVisible;
			set => this.RaiseAndSetIfChanged(ref _mrgAnniversaryVisible, value);
		}

		public ObservableCollection<Education> _educationStatus;
		/// <summary>
		/// The backing field is public, so it can be assigned directly, but that skips change
		/// notification. _state and _districts behave the same way.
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

		private string _userPANNo;
		/// <summary>
		/// Validation requires it to be non-empty and, last of all, to contain five letters, four
		/// digits and one letter.
		/// </summary>
		public string UserPANNo { 
			get => _userPANNo;
			set => this.RaiseAndSetIfChanged(ref _userPANNo, value);
		}

		private string _noOfDependents;
		/// <summary>
		/// Kept as text for binding. SetUpdatedValues converts it with Convert.ToInt32.
		/// </summary>
		public string NoOfDependents
		{ 
			get => _noOfDependents;
			set => this.RaiseAndSetIfChanged(ref _noOfDependents, value);
		}

		private string _shopOwnerName;
		public string ShopOwnerName
		{
			get => _shopOwnerName;
			set => this.RaiseAndSetIfChanged(ref _shopOwnerName, value);
		}

		private ObservableCollection<GarageType> _garageTypes;
		public ObservableCollection<GarageType> GarageTypes
		{ 
			get => _garageTypes;
			set => this.RaiseAndSetIfChanged(ref _garageTypes, value);
		}

		private GarageType _selectedGarageType;
		public GarageType SelectedGarageType
		{
			get => _selectedGarageType;
			set => this.RaiseAndSetIfChanged(ref _selectedGarageType, value) ;
		}

		private int _selectedGarageTypeindex;
		public int SelectedGarageTypeIndex
		{
			get => _selectedGarageTypeindex;
			set => this.RaiseAndSetIfChanged(ref _selectedGarageTypeindex, value);
		}

		private string _garageOwnerName;
		public string GarageOwnerName
		{
			get => _garageOwnerName;
			set => this.RaiseAndSetIfChanged(ref _garageOwnerName, value);
		}

		private ObservableCollection<GarageIDS> _garageIds;
        /// <summary>
        /// Loaded from the server for the current ProgramCode. A selected entry whose value parses
        /// to 0 means the user types the garage name into GarageName instead.
        /// </summary>
        public ObservableCollection<GarageIDS> GarageIds
        {
            get => _garageIds;
            set => this.RaiseAndSetIfChanged(ref _garageIds, value);
        }

        private GarageIDS _selectedGarageId;
        public GarageIDS SelectedGarageId
        {
            get => _selectedGarageId;
            set => this.RaiseAndSetIfChanged(ref _selectedGarageId, value);
        }
        private int _garageIdSelectedIndex;
        public int GarageIDSelectedIndex
        {
            get => _garageIdSelectedIndex;
            set => this.RaiseAndSetIfChanged(ref _garageIdSelectedIndex, value);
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

		public ObservableCollection<District> _districts;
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

		private string _username;
		public string Username
		{
			get => _username;
			set => this.RaiseAndSetIfChanged(ref _username, value);
		}

		private string _garageName;
        /// <summary>
        /// Sent as the garage name only when the selected garage ID's value is 0 or less. Otherwise
        /// the selected entry's text is sent.
        /// </summary>
        public string GarageName
        {
            get => _garageName;
            set => this.RaiseAndSetIfChanged(ref _garageName, value);
        }

        private bool _engineWorkShopNameVisible;
        /// <summary>
        /// Starts as false in SetUIComponents. Nothing else in this class changes it.
        /// </summary>
        public bool EngineWorkShopNameVisible
        {
            get => _engineWorkShopNameVisible;
            set => this.RaiseAndSetIfChanged(ref _engineWorkShopNameVisible, value);
        }

        private bool _dormedex;
		/// <summary>
		/// One of seven vehicle-make flags, ending with All. Validation needs at least one of them
		/// set. SetUpdatedValues copies each one into the field of the same name on EditUser.
		/// </summary>
		public bool DormeDex
		{
			get => _dormedex;
			set => this.RaiseAndSetIfChanged(ref _dormedex, value);
		}

		private bool _ashokLeyland;
		public bool AshokLeyland
		{
			get => _ashokLeyland;
			set => this.RaiseAndSetIfChanged(ref _ashokLeyland, value);
		}

		private bool _eicher;
		public bool Eicher
		{
			get => _eicher;
			set => this.RaiseAndSetIfChanged(ref _eicher, value);
		}

		private bool _mahindra;
		public bool Mahindra
		{
			get => _mahindra;
			set => this.RaiseAndSetIfChanged(ref _mahindra, value);
		}

		private bool _amw;
		public bool Amw
		{
			get => _amw;
			set => this.RaiseAndSetIfChanged(ref _amw, value);
		}

		private bool _bharathbenz;
		public bool BharatBenz
		{
			get => _bharathbenz;
			set => this.RaiseAndSetIfChanged(ref _bharathbenz, value);
		}

		private bool _all;
		public bool All
		{
			get => _all;
			set => this.RaiseAndSetIfChanged(ref _all, value);
		}

		private ObservableCollection<VehicleModelTypeService> _modeltypeService;
		/// <summary>
		/// Fixed three-entry list built in SetUIComponents. The selected entry's value string is
		/// sent as it is.
		/// </summary>
		public ObservableCollection<VehicleModelTypeService> VehicleModelTypeServices
		{ 
			get => _modeltypeService;
			set => this.RaiseAndSetIfChanged(ref _modeltypeService, value);
		}

		private VehicleModelTypeService _selectedmodeltypeService;
		public VehicleModelTypeService SelectedVehicleModelTypeService
		{ 
			get => _selectedmodeltypeService;
			set => this.RaiseAndSetIfChanged(ref _selectedmodeltypeService, value);
		}

		private int _selectedmodeltypeServiceIndex;
		public int SelectedVehicleModelTypeServiceIndex
		{ 
			get => _selectedmodeltypeServiceIndex;
			set => this.RaiseAndSetIfChanged(ref _selectedmodeltypeServiceIndex, value);
		}

		private ObservableCollection<TypeofVehiclesAttended> _typeofVehiclesAttendeds;
		public ObservableCollection<TypeofVehiclesAttended> TypeofVehiclesAttendeds
		{
			get => _typeofVehiclesAttendeds;
			set => this.RaiseAndSetIfChanged(ref _typeofVehiclesAttendeds, value);
		}

		private TypeofVehiclesAttended _selectedtypeofVehiclesAttended;
		public TypeofVehiclesAttended SelectedTypeofVehiclesAttended
		{
			get => _selectedtypeofVehiclesAttended;
			set => this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttended, value);
		}

		private int _selectedtypeofVehiclesAttendedIndex;
        public int SelectedTypeofVehiclesAttendedIndex
        {
            get => _selectedtypeofVehiclesAttendedIndex;
            set => this.RaiseAndSetIfChanged(ref _selectedtypeofVehiclesAttendedIndex, value);
        }

        private DateTime? _dateofBusinessIncorp;
		/// <summary>
		/// Validation requires a value. SetUpdatedValues copies it only when it is non-null.
		/// </summary>
		public DateTime? DateofBusinessIncorp
		{ 
			get => _dateofBusinessIncorp;
			set => this.RaiseAndSetIfChanged(ref _dateofBusinessIncorp, value);
		}

		private string _proofType;
		public string ProofType
		{
			get => _proofType;
			set => this.RaiseAndSetIfChanged(ref _proofType, value);
		}

		private bool _engine;
		/// <summary>
		/// Validation rejects the form while this is false, so every accepted submit sends
		/// EngineStatus as true.
		/// </summary>
		public bool Engine
		{ 
			get => _engine;
			set => this.RaiseAndSetIfChanged(ref _engine, value);
		}

		private string _engineapproxMonth;
		public string EngineApproxMonth
		{
			get => _engineapproxMonth;
			set => this.RaiseAndSetIfChanged(ref _engineapproxMonth, value);
		}

		private string _enginebuyfrom;
		public string EngineBuyFrom
		{
			get => _enginebuyfrom;
			set => this.RaiseAndSetIfChanged(ref _enginebuyfrom, value);
		}

		private bool _engineEnabled;
		/// <summary>
		/// Not read or written anywhere else in this class.
		/// </summary>
		public bool EngineEnabled
		{
			get => _engineEnabled;
			set => this.RaiseAndSetIfChanged(ref _engineEnabled, value);
		}

		private ImageSource _docProofPicture;
		/// <summary>
		/// These ImageSource properties only show pictures and start as placeholder.jpg. Validation
		/// checks the matching string fields on EditUser, not these properties.
		/// </summary>
		public ImageSource DocProofPicture
		{
			get => _docProofPicture; 
			set => this.RaiseAndSetIfChanged(ref _docProofPicture, value);
		}

		private ImageSource _profilePicture;
        public ImageSource ProfilePicture
        {
            get => _profilePicture;
            set => this.RaiseAndSetIfChanged(ref _profilePicture, value);
        }

		private ImageSource _aahadarPicture;
		public ImageSource AadharPicture
		{
			get => _aahadarPicture;
			set => this.RaiseAndSetIfChanged(ref _aahadarPicture, value);
		}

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

		private string _panlabel;
        /// <summary>
        /// Set once in SetUIComponents from the profile's country name. Adharlabel is set the same
        /// way.
        /// </summary>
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

        private string _notificationCount;
		/// <summary>
		/// Holds AppConstants.NotificationCount as text. NotificationCountVisible is true only when
		/// that count is above zero.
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

		private double _engineOpacity;
		/// <summary>
		/// Starts at 0.5 in SetUIComponents. This class never changes it after that.
		/// </summary>
		public double EngineOpacity
		{
			get => _engineOpacity;
			set => this.RaiseAndSetIfChanged(ref _engineOpacity, value);
		}

		/// <summary>
		/// Passed in by the constructor. It is used for the garage-ID and district requests, stored
		/// on EditUser at submit, and handed to the HomePage that opens afterwards.
		/// </summary>
		public string ProgramCode { get; set; }
        /// <summary>
        /// Starts as an empty ReborerProfile. It gathers the form values in SetUpdatedValues, and
        /// its picture and district fields are read by Validation and GetDistrictList.
        /// </summary>
        public ReborerProfile EditUser { get; set; }

        /// <summary>
        /// Both commands wrap methods that queue their work on the main thread and return at once.
        /// The observable those methods return is thrown away by ReactiveCommand.Create.
        /// </summary>
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> EnrollReborerCommand { get; }

        /// <summary>
        /// SetUIComponents is async void and is not awaited, so the constructor returns while the
        /// server lists are still loading. The lists appear as each request completes.
        /// </summary>
        public EnrollReborerViewModel(string programcode)
        {
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            EnrollReborerCommand = ReactiveCommand.Create(() => { ExecuteEnrollReborerCommand(); });

            ProgramCode = programcode;
			// EditUser must exist before SetUIComponents or GetDistrictList run, because
			// GetDistrictList reads EditUser.s1district.
			EditUser = new ReborerProfile();

			SetUIComponents();
        }    
        
        /// <summary>
        /// Shows a loading dialog, sets up local defaults and fixed lists, and then awaits four
        /// requests in turn. Each request has its own try block, so one failure does not stop the
        /// later ones. The finally block always hides the dialog. A non-OK HTTP status leaves that
        /// list unset and shows no message.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
				UserDialogs.Instance.ShowLoading("loading");

                EngineWorkShopNameVisible = false;
                EngineOpacity = 0.5;
				NotificationCount = AppConstants.NotificationCount.ToString();
				NotificationCountVisible = AppConstants.NotificationCount > 0;

				try
				{
					// Only the exact string "Bangladesh" switches both labels to the alternate
					// resource texts. Any other value, including null, keeps the default texts.
					Adharlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextNationalID : AppResources.InternalCSPageTextAadharCardNo;
					Panlabel = AppConstants.Profile.values.countryname == "Bangladesh" ? AppResources.InternalCSPageTextBkashNumber : AppResources.InternalCSPageTextPANCardNo;

					// The three garage types are built in code. Their abbr values "1" to "3" are
					// what SetUpdatedValues sends as workshopType.
					GarageTypes = new ObservableCollection<GarageType>();
					var x = new GarageType();
                    x.abbr = "1";
                    x.name = "A - Have Own Garage/Workshop";
                    GarageTypes.Add(x);

                    var y = new GarageType();
                    y.abbr = "2";
                    y.name = "B - Working in someone else’s garage/workshop";
                    GarageTypes.Add(y);

                    var z = new GarageType();
                    z.abbr = "3";
                    z.name = "C - Do not have a garage/workshop";
                    GarageTypes.Add(z);

                    VehicleModelTypeServices = new ObservableCollection<VehicleModelTypeService>();

					var m1 = new VehicleModelTypeService();
					m1.value = "12";
					m1.name = "M&HCV";

					VehicleModelTypeServices.Add(m1);

					var m2 = new VehicleModelTypeService();
					m2.value = "13";
					m2.name = "S&LCV";

					VehicleModelTypeServices.Add(m2);

					var m3 = new VehicleModelTypeService();
					m3.value = "14";
					m3.name = "Full Range";

					VehicleModelTypeServices.Add(m3);

					// Four fixed entries, values "23" to "26". The chosen value string is sent as
					// TypeofVehiclesAttended.
					TypeofVehiclesAttendeds = new ObservableCollection<TypeofVehiclesAttended>();
					var t1 = new TypeofVehiclesAttended();
					t1.name = "SLCV";
					t1.value = "23";

					TypeofVehiclesAttendeds.Add(t1);

					var t2 = new TypeofVehiclesAttended();
					t2.name = "Trucks-Market load";
					t2.value = "24";

					TypeofVehiclesAttendeds.Add(t2);

					var t3 = new TypeofVehiclesAttended();
					t3.name = "Tippers";
					t3.value = "25";

					TypeofVehiclesAttendeds.Add(t3);

					var t4 = new TypeofVehiclesAttended();
					t4.name = "Buses";
					t4.value = "26";

					TypeofVehiclesAttendeds.Add(t4);

					// An index of -1 clears the picker's selection, so every picker opens empty
					// until the user chooses an entry.
					SelectedGarageTypeIndex = -1;
					SelectedmaritalstatusIndex = -1;
					SelectedEducationIndex = -1;
					SelectedStateIndex = -1;
					SelectedDistrictIndex = -1;
					SelectedVehicleModelTypeServiceIndex = -1;
					SelectedTypeofVehiclesAttendedIndex = -1;
                    GarageIDSelectedIndex = -1;

					// These string assignments become file ImageSources through the implicit
					// conversion from string.
					ProfilePicture = "placeholder.jpg";	
					AadharPicture = "placeholder.jpg";
                    PANPicture = "placeholder.jpg";
                    ShopPicture = "placeholder.jpg";
                    WithMSRDSRPicture = "placeholder.jpg";
                    DocProofPicture = "placeholder.jpg";
				}
				catch (Exception ex)
				{ 
				}

                try
                {
                    var response = await App.profileService.GetMaritalStatus();
                    // Only a 200 response is parsed. With success false, the same body is read
                    // again as ErrorMessageResponse and its error is shown as a toast.
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var deserializeResponse = JsonSerializer.Deserialize<MaritalStatusResponse>(response.Content);
                        if (deserializeResponse.success)
                        {
                            MaritalStatus = new ObservableCollection<MaritalStatus>(deserializeResponse.values);
                        }
                        else
                        {
                            var errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                { }

                try
                {
                    var response = await App.profileService.GetEducation();
                    if (response.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var deserializeResponse = JsonSerializer.Deserialize<EducationResponse>(response.Content);
                        if (deserializeResponse.success)
                        {
                            EducationStatus = new ObservableCollection<Education>(deserializeResponse.values);
                        }
                        else
                        {
                            var errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                { }

                // The states list drives district loading. GetDistrictList must be called with a
                // state's id before a district can be chosen.
                try
                {
                    var statesresponse = await App.profileService.GetState();
                    if (statesresponse.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var deserializeResponse = JsonSerializer.Deserialize<StateRespone>(statesresponse.Content);
                        if (deserializeResponse.success)
                        {
                            States = new ObservableCollection<State>(deserializeResponse.values);
                        }
                        else
                        {
                            var errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(statesresponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                { }

                try
                {
                    // The garage IDs depend on ProgramCode, which the constructor sets before
                    // SetUIComponents runs, so the value is already there.
                    var gareageIdRes = await App.profileService.GetGarageIDs(ProgramCode);
                    if (gareageIdRes.StatusCode.Equals(HttpStatusCode.OK))
                    {
                        var deserializeResponse = JsonSerializer.Deserialize<GarageIDResponse>(gareageIdRes.Content);
                        if (deserializeResponse.success)
                        {
                            GarageIds = new ObservableCollection<GarageIDS>(deserializeResponse.values);
                        }
                        else
                        {
                            var errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(gareageIdRes.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
            catch (Exception ex)
            { }
            finally
            {
                // This runs on success, on failure and after the swallowed exceptions, so the
                // loading dialog is never left open.
                UserDialogs.Instance.HideLoading(); 
            }
        }

		/// <summary>
		/// Replaces Districts with the list for stateId. When EditUser already holds a district
		/// value, it selects the matching entry. If nothing matches, FirstOrDefault gives null and
		/// IndexOf(null) gives -1, so the picker stays empty. Failures are swallowed and the
		/// previous Districts list stays in place.
		/// </summary>
		public async void GetDistrictList(int stateId)
		{
			try
			{
				var districtres = await App.profileService.GetDistrict(ProgramCode, stateId);
				if (districtres.StatusCode.Equals(HttpStatusCode.OK))
				{
					var deserializeResponse = JsonSerializer.Deserialize<DistrictResponse>(districtres.Content);
					if (deserializeResponse.success)
					{
						Districts = new ObservableCollection<District>(deserializeResponse.values);
						// EditUser.s1district is only written by SetUpdatedValues. After a submit
						// attempt, reloading districts reselects the district that was sent.
						if (!string.IsNullOrEmpty(EditUser.s1district))
						{
							SelectedDistrict = Districts.Where(d => d.value == EditUser.s1district).FirstOrDefault();
							SelectedDistrictIndex = Districts.IndexOf(SelectedDistrict);
						}

					}
					else
					{
						var errorResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(districtres.Content);
						DependencyService.Get<IToast>().ShowToastMsg(errorResponse.error);
					}
				}
			}
			catch (Exception ex)
			{ }
		}

        /// <summary>
        /// Queues the submit on the main thread and returns immediately, before validation or the
        /// network call have finished.
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteEnrollReborerCommand()
        {
			Device.BeginInvokeOnMainThread(async () =>
			{
				// Validation shows its own alert for the first failing rule. A failure here ends
				// the work with no loading dialog shown.
				if (Validation())
				{
					try
					{
						UserDialogs.Instance.ShowLoading("Loading");
						// Must run before the token and ID fields below, and before the request.
						// Any exception it throws, such as a non-numeric dependent count, goes to
						// the catch below.
						SetUpdatedValues();
						EditUser.paxtoken = AppConstants.Profile.values.paxtoken;
						EditUser.programcode = ProgramCode;
                        // A new GUID is made on every submit, so two submits of the same form
                        // carry different uuid values.
                        EditUser.uuid = Guid.NewGuid().ToString();
                        // App.latitude and App.longitude are read at submit time, not when the
                        // page opens.
                        EditUser.Latitude = Convert.ToString(App.latitude);
                        EditUser.Longitude = Convert.ToString(App.longitude);

						var res = await App.profileService.SubmitReborerEnroll(EditUser);
						// A non-OK status falls through with no message. Only a 200 response is
						// parsed further.
						if (res.StatusCode == HttpStatusCode.OK)
						{
							var enrollRes = JsonSerializer.Deserialize<SurveySubmissionResult>(res.Content);
							if (enrollRes.success)
							{
								// The home page is pushed first and the success popup, carrying
								// the server's values, is shown over it afterwards.
								await Application.Current.MainPage.Navigation.PushAsync(new HomePage(ProgramCode));
								Application.Current.MainPage.ShowPopup(new SuccessAlertPopup(enrollRes.values));
							}
							else
							{
								// The same response body is parsed again as ErrorMessageResponse
								// to get the server's error text.
								var error = JsonSerializer.Deserialize<ErrorMessageResponse>(res.Content);
								UserDialogs.Instance.Alert(error.error, null, null);
							}
						}
					}
					catch (Exception ex)
					{
						UserDialogs.Instance.Alert(ex.Message, null, null);
					}
					finally
					{
						UserDialogs.Instance.HideLoading();
					}
				}
			});
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Copies the form into EditUser. Optional selections are copied only when present, so an
        /// empty selection leaves the earlier EditUser value unchanged. It also updates
        /// MrgAnniversaryVisible as a side effect.
        /// </summary>
        private void SetUpdatedValues()
        {
            //Basic Details
            EditUser.username = Username;

            EditUser.s2mobileno = MobileNo;
            EditUser.s2dateofbirth = UserDOB;
            // Copied as it is, whatever the marital status. The block further down reassigns the
            // same value only for married status with a real date.
            EditUser.anniversarydate = UserDOA;
            EditUser.adharcardno = UserAdharNo;
            EditUser.pancardno = UserPANNo;
            // Convert.ToInt32 throws on text that is not numeric. Validation only checks that the
            // field is non-empty, so such input reaches the outer catch, the submit is not sent
            // and the error message is shown.
            EditUser.NoofDependents = Convert.ToInt32(NoOfDependents);
            if (SelectedDistrict != null)
            {
                EditUser.s1district = SelectedDistrict.value;
            }

            if (SelectedState != null)
            {
                EditUser.s1state = SelectedState.value;
            }

            if (SelectedGarageType != null)
            {
                EditUser.workshopType = SelectedGarageType.abbr;
            }

            if (SelectedGarageId != null)
            {
                // The garage ID value is parsed with Convert.ToInt32, so a non-numeric value
                // throws into the submit's catch. Example: a value of "0" sends GarageId 0 and
                // uses the typed GarageName, while "5" sends 5 and the entry's text.
                EditUser.GarageId = Convert.ToInt32(SelectedGarageId.value);
                EditUser.GarageName = Convert.ToInt32(SelectedGarageId.value) > 0 ? SelectedGarageId.text : GarageName;
            }

            if (Selectedmaritalstatus != null)
            {
                // Parsed to an int here. The comparison below then checks that int against 1,
                // while Validation compares the raw string with "1".
                EditUser.s2maritalstatus = Convert.ToInt32(Selectedmaritalstatus.value);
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

            // Uses EditUser.s2maritalstatus, which can keep an earlier value when no status is
            // selected. Validation requires a status, though, so on the submit path it is always
            // fresh.
            MrgAnniversaryVisible = EditUser.s2maritalstatus == 1;

            if (MrgAnniversaryVisible)
            {
                // Skips both null and DateTime.MinValue, the values Validation treats as "no
                // date".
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

            // A null date leaves any earlier EditUser value in place rather than clearing it.
            if (DateofBusinessIncorp != null)
            {
                EditUser.DateofBusinessIncorporation = DateofBusinessIncorp;
            }
            EditUser.ProofTypeofBusinessIncorporation = ProofType;
            EditUser.EngineStatus = Engine;

            EditUser.EngineApproximateMonth = EngineApproxMonth;
            EditUser.EngineRetailerName = EngineBuyFrom;

        }

        /// <summary>
        /// Checks the rules in a fixed order and alerts on the first one that fails, so the user
        /// fixes one field at a time. Returns true only when every rule passes.
        /// </summary>
        private bool Validation()
        {
            if (string.IsNullOrEmpty(MobileNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertMobileNumber, null, null);
                return false;
            }

            // The IsNullOrEmpty part is always true at this point, because the check above already
            // returned for an empty number.
            if (!string.IsNullOrEmpty(MobileNo) && MobileNo.Length != 10)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertvalidMobileno, null, null);
                return false;
            }

            // A DateTime property cannot be null, so the default value stands for "not picked".
            if (UserDOB == DateTime.MinValue)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertDateofBirth, null, null);
                return false;
            } 

            if (Selectedmaritalstatus == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertMaritalStatus, null, null);
                return false;
            }

            // Married status is recognised by the raw value string "1". Example: value "1" with
            // UserDOA still null fails here.
            if (Selectedmaritalstatus != null && Selectedmaritalstatus.value == "1" && (UserDOA == null || UserDOA == DateTime.MinValue))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertAnniversaryDate, null, null);
                return false;
            }

            // Only emptiness is checked. Text such as "two" passes here and later fails in
            // Convert.ToInt32 inside SetUpdatedValues.
            if (string.IsNullOrEmpty(NoOfDependents))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertNumberof, null, null);
                return false;
            }

            if (SelectedEducation == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertEducation, null, null);
                return false;
            }

            if (SelectedState == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertState, null, null);
                return false;
            }

            if (SelectedDistrict == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertDistrict, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(ShopPin))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPinCode, null, null);
                return false;
            }

            // Example: "56001" (5 characters) fails, while any 6-character text passes, digits or
            // not.
            if (!string.IsNullOrEmpty(ShopPin) && ShopPin.Length != 6)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertvalidPinCode, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(ShopCity))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertCity, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(AddressLine1))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertShopAddress1, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(AddressLine2))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertShopAddress2, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(UserPANNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPANNumber, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(UserAdharNo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertAadharNumber, null, null);
                return false;
            }

            if (!string.IsNullOrEmpty(UserAdharNo) && UserAdharNo.Length != 12)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertvalidAadhar, null, null);
                return false;
            }

            if (SelectedGarageType == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertEngineWorkshop, null, null);
                return false;
            }

            // Convert.ToInt32 throws on a non-numeric value, and Validation is called outside the
            // submit's try block. No garage ID selected skips this rule entirely.
            if (SelectedGarageId != null && Convert.ToInt32(SelectedGarageId.value) == 0 && string.IsNullOrEmpty(GarageName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertWorkshopName, null, null);
                return false; 
            }

            if (string.IsNullOrEmpty(GarageOwnerName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertWorkshopOwner, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(ShopOwnerName))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertReborerName, null, null);
                return false;
            }

            if (SelectedVehicleModelTypeService == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertVehicleModel, null, null);
                return false;
            }

            if (SelectedTypeofVehiclesAttended == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertTypeofVehicle, null, null);
                return false;
            }

            if (DateofBusinessIncorp == null)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertDateofBusiness, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(ProofType))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertProoftype, null, null);
                return false;
            }
 
            // After this rule, Engine is known to be true for the rest of the method.
            if (!Engine)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertEngineis, null, null);
                return false;
            }

            // Fails only when all seven vehicle-make flags are false. Any single one is enough.
            if (DormeDex == false && AshokLeyland == false && Eicher == false && Mahindra == false && Amw == false && BharatBenz == false && All == false)
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertVehicleOverhauled, null, null);
                return false;
            }

            // MrgAnniversaryVisible is set by SetUpdatedValues, which runs only after Validation
            // passes. This rule therefore uses the value from the previous submit attempt, and it
            // is false on the first attempt.
            if (MrgAnniversaryVisible)
            {
                if (UserDOA == null || UserDOA == DateTime.MinValue)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertAnniversaryDate, null, null);
                    return false;
                }
            }

            // Engine is already true here, so this fails only when both fields are empty. Filling
            // either one is enough.
            if (Engine && string.IsNullOrEmpty(EngineApproxMonth) && string.IsNullOrEmpty(EngineBuyFrom))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPleasefillthe, null, null);
                return false; 
            }

            // These six checks read string fields on EditUser, not the ImageSource properties. The
            // placeholder images set in SetUIComponents do not satisfy them.
            if (string.IsNullOrEmpty(EditUser.picWithMsrDsr))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPicwithMSRDSR, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.DocumentProof))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertProofof, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.photo))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertyourphoto, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.adharcardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertAadharCard, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.pancardscannedcopy))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPanCard, null, null);
                return false;
            }

            if (string.IsNullOrEmpty(EditUser.workshopPhoto))
            {
                UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertGaragePhoto, null, null);
                return false;
            }
             
            // UserPANNo is already known to be non-empty here, so this block always runs and
            // decides the final result.
            if (!string.IsNullOrEmpty(UserPANNo))
            {
                // The pattern has no anchors, so it passes when such a run appears anywhere in the
                // text. Example: "ABCDE1234F" matches, and so does "xxABCDE1234Fyy".
                var isValidPAN = Regex.IsMatch(UserPANNo, "([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}");
                if (!isValidPAN)
                {
                    UserDialogs.Instance.Alert(AppResources.EnrollReborerViewModelAlertPleaseenter, null, null);
                }
                // Returns straight away, so this format check is the last rule applied.
                return isValidPAN;
            }
             
            return true;
        } 

        /// <summary>
        /// Queues a pop of the current page on the main thread and returns at once, before the
        /// navigation finishes.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
    }
}
