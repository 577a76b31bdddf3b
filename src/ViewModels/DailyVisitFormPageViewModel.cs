/*
 * Backs a visit-report form. The user types a user name, a search fetches that member's last visit
 * to fill the read-only details and the feedback choices, and the user then fills in the visit
 * fields. Submit checks the fields that Role requires, copies everything into CreateVisitForm and
 * posts it. Role is read twice: once at start-up to choose which optional fields are shown, and
 * again at submit to choose which fields must be filled. Submit only passes validation once a
 * feedback category is selected, and FeedBackList gets its choices only from a successful search.
 */
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using ReactiveUI;
using System;
using System.Globalization;
using System.Net;
using System.Reactive.Subjects;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Services;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class DailyVisitFormPageViewModel : ReactiveUI.ReactiveObject
    {
        /// <summary>
        /// Each command wraps an Execute method that queues its work on the main thread and returns
        /// a completed observable at once, so the command reports done before that work has run.
        /// </summary>
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BackRedirectCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> NotificationCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> HelpSupportCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SearchUserCommand { get; }
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SubmitVisitCommand { get; }

        /// <summary>
        /// Sent with the product-group and last-visit requests, copied into the submitted form, and
        /// handed to the success popup; only the constructor sets it here.
        /// </summary>
        public string ProgramCode { get; set; }
        /// <summary>
        /// Compared with the exact, case-sensitive strings "retailer" and "mechanic". Any other
        /// value keeps every optional field visible and makes submit require all of them.
        /// </summary>
        public string Role { get; set; }
        /// <summary>
        /// One instance is reused across submits; SetUpdatedValues overwrites its fields just
        /// before each post.
        /// </summary>
        public VisitForm CreateVisitForm { get; set; }

        /// <summary>
        /// Replaced wholesale by each successful lookup; SetUpdatedValues reads member id, name,
        /// shop name and previous visit date from here, and the user name from _lastVisitUserName,
        /// so the visit goes to the member last looked up, whatever the search box holds now.
        /// </summary>
        public LastVisitUser LastVsit { get; set; }

        #region Temp Variables

        private string _userName;
        /// <summary>
        /// Set only when a search succeeds.
        /// </summary>
        private string _lastVisitUserName;
        private string _memberName;
        private string _garageName;
        private string _distributorCode;
        private string _distributorName;
        private string _areaOffice;
        private string _previousFeedback;
        private DateTime? _previousVisitdate;
        #endregion

        #region bindable properties
        private string _notificationCount;
        private bool _notificationCountVisible;

        private System.Collections.ObjectModel.ObservableCollection<Feedbackcategory> feedBackList;
        private Feedbackcategory _selectedFeedBack;
        private string _currentFeedBack;
        private string _newPartsIntroduced;
        private string _couponClaimed;
        private DateTime? _currentVisitDate;
        private string _promotionMaterial;
        private string _productLiterature;
        private string _shelfSpace;
        private string _partKnowledgeShared;
        private string _uniqueLineItem;
        /// <summary>
        /// SetUIComponents sets these flags from Role once; submit validates by Role directly and
        /// never reads them.
        /// </summary>
        private bool _uniqueLineItemVisible;
        private string _totalLineItem;
        private bool _totalLineItemVisible;
        private string _collectionDone;
        private bool _collectionDoneVisible;
        private bool _couponClaimedVisible;
        private bool _newPartsIntroducedVisible;
        /// <summary>
        /// Bound to the search box; the search sends whatever it holds at tap time, including null
        /// or empty.
        /// </summary>
        public string UserName
        {
            get => _userName;
            set { this.RaiseAndSetIfChanged(ref _userName, value); }
        }
        public string MemberName
        {
            get => _memberName;
            set { this.RaiseAndSetIfChanged(ref _memberName, value); }
        }
        public string GarageName
        {
            get => _garageName;
            set { this.RaiseAndSetIfChanged(ref _garageName, value); }
        }
        public string DistributorCode
        {
            get => _distributorCode;
            set { this.RaiseAndSetIfChanged(ref _distributorCode, value); }
        }

        public string DistributorName
        {
            get => _distributorName;
            set { this.RaiseAndSetIfChanged(ref _distributorName, value); }
        }
        public string AreaOffice
        {
            get => _areaOffice;
            set { this.RaiseAndSetIfChanged(ref _areaOffice, value); }
        }
        public string PreviousFeedback
        {
            get => _previousFeedback;
            set { this.RaiseAndSetIfChanged(ref _previousFeedback, value); }
        }
        /// <summary>
        /// Null when the last-visit response has no previous visit date.
        /// </summary>
        public DateTime? PreviousVisitDate
        {
            get => _previousVisitdate;
            set { this.RaiseAndSetIfChanged(ref _previousVisitdate, value); }
        }
        /// <summary>
        /// Set from AppConstants.NotificationCount only in SetUIComponents, so the badge does not
        /// follow later changes while the page is open.
        /// </summary>
        public string NotificationCount
        {
            get => _notificationCount;
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }
        /// <summary>
        /// Starts empty and is replaced with a new collection on each successful search, never
        /// edited in place.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Feedbackcategory> FeedBackList
        {
            get => feedBackList;
            set { this.RaiseAndSetIfChanged(ref feedBackList, value); }
        }
        /// <summary>
        /// Its text must be non-empty for submit to pass validation, and its value is what is sent
        /// as the feedback category.
        /// </summary>
        public Feedbackcategory SelectedFeedBack
        {
            get => _selectedFeedBack;
            set { this.RaiseAndSetIfChanged(ref _selectedFeedBack, value); }
        }
        public string CurrentFeedBack
        {
            get => _currentFeedBack;
            set { this.RaiseAndSetIfChanged(ref _currentFeedBack, value); }
        }
        public string NewPartsIntroduced
        {
            get => _newPartsIntroduced;
            set { this.RaiseAndSetIfChanged(ref _newPartsIntroduced, value); }
        }
        public string CouponClaimed
        {
            get => _couponClaimed;
            set { this.RaiseAndSetIfChanged(ref _couponClaimed, value); }
        }
        /// <summary>
        /// Required by every validation branch. SetUpdatedValues formats it month first, so month
        /// 3, day 5 becomes 03/05 followed by the four-digit year.
        /// </summary>
        public DateTime? CurrentVisitDate
        {
            get => _currentVisitDate;
            set { this.RaiseAndSetIfChanged(ref _currentVisitDate, value); }
        }
        public string PromotionMaterial
        {
            get => _promotionMaterial;
            set { this.RaiseAndSetIfChanged(ref _promotionMaterial, value); }
        }
        public string ProductLiterature
        {
            get => _productLiterature;
            set { this.RaiseAndSetIfChanged(ref _productLiterature, value); }
        }
        public string ShelfSpace
        {
            get => _shelfSpace;
            set { this.RaiseAndSetIfChanged(ref _shelfSpace, value); }
        }
        public string PartKnowledgeShared
        {
            get => _partKnowledgeShared;
            set { this.RaiseAndSetIfChanged(ref _partKnowledgeShared, value); }
        }
        /// <summary>
        /// This and the other free-text fields below are only checked as non-empty, so whitespace
        /// alone counts as filled.
        /// </summary>
        public string UniqueLineItem
        {
            get => _uniqueLineItem;
            set { this.RaiseAndSetIfChanged(ref _uniqueLineItem, value); }
        }
        public bool UniqueLineItemVisible
        {
            get => _uniqueLineItemVisible;
            set { this.RaiseAndSetIfChanged(ref _uniqueLineItemVisible, value); }
        }
        public string TotalLineItem
        {
            get => _totalLineItem;
            set { this.RaiseAndSetIfChanged(ref _totalLineItem, value); }
        }
        public bool TotalLineItemVisible
        {
            get => _totalLineItemVisible;
            set { this.RaiseAndSetIfChanged(ref _totalLineItemVisible, value); }
        }
        public string CollectionDone
        {
            get => _collectionDone;
            set { this.RaiseAndSetIfChanged(ref _collectionDone, value); }
        }
        public bool CollectionDoneVisible
        {
            get => _collectionDoneVisible;
            set { this.RaiseAndSetIfChanged(ref _collectionDoneVisible, value); }
        } 
        public bool CouponClaimedVisible
        {
            get => _couponClaimedVisible;
            set { this.RaiseAndSetIfChanged(ref _couponClaimedVisible, value); }
        }
        public bool NewPartsIntroducedVisible
        {
            get => _newPartsIntroducedVisible;
            set { this.RaiseAndSetIfChanged(ref _newPartsIntroducedVisible, value); }
        }
      

        #endregion
        /// <summary>
        /// The list, form and LastVsit objects are created before any command or SetUIComponents
        /// runs, so the first binding pass finds empty objects rather than null.
        /// </summary>
        public DailyVisitFormPageViewModel(string programCode, string menuRole)
        {
            ProgramCode = programCode;
            Role = menuRole;
            FeedBackList = new System.Collections.ObjectModel.ObservableCollection<Feedbackcategory>();
            CreateVisitForm = new VisitForm();
            LastVsit = new LastVisitUser();
           
            #region SetupCommands

            NotificationCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            SearchUserCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteSearchUserCommand(); });
            SubmitVisitCommand = ReactiveUI.ReactiveCommand.Create(() => { ExecuteSubmitVisitCommand(); });

            #endregion

            // SetUIComponents is async void and not awaited, so the constructor returns while the
            // product-group request is still running, and its exceptions end in its own catch.
            SetUIComponents();
        }

        #region Methods for SetupCommands

        /// <summary>
        /// Sets the badge and the visibility flags, then requests product groups for ProgramCode. A
        /// non-OK status has its body read as an error message and shown as a toast.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = (AppConstants.NotificationCount > 0 ? true : false);

                // The defaults show every optional field; the role branches below then hide the
                // ones that role does not fill.
                CouponClaimedVisible = true;
                NewPartsIntroducedVisible = true;
                UniqueLineItemVisible = true;
                TotalLineItemVisible = true;
                CollectionDoneVisible = true;

                // A retailer hides the coupon and new-parts fields. A mechanic hides the
                // unique-line, total-line and collection fields.
                if (Role == "retailer")
                {
                    CouponClaimedVisible = false;
                    NewPartsIntroducedVisible = false;
                    UniqueLineItemVisible = true;
                    TotalLineItemVisible = true;
                    CollectionDoneVisible = true;
                }
                else if (Role == "mechanic")
                {
                    UniqueLineItemVisible = false;
                    TotalLineItemVisible = false;
                    CollectionDoneVisible = false;
                    CouponClaimedVisible = true;
                    NewPartsIntroducedVisible = true;
                }

                // The flags are all set before this await, so the layout is final before the
                // network call returns.
                ServiceResponse responseService = await App.visitFormService.GetProductGroup(ProgramCode);
                if (responseService.StatusCode == HttpStatusCode.OK)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductGroupList>(responseService.Content);
                    if (result.success)
                    {
                        var productList = result.values;

                    }
                }
                else
                {
                    // Non-OK responses are read as an ErrorMessageResponse, and only its error
                    // text is shown.
                    var apiRresponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorMessageResponse>(responseService.Content);
                    DependencyService.Get<DependencyServices.IToast>().ShowToastMsg(apiRresponse.error);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Queues the lookup on the main thread and returns at once; the fields update only when
        /// the response arrives.
        /// </summary>
        [Obsolete]
        private System.IObservable<System.Reactive.Unit> ExecuteSearchUserCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    
                    
                    // Sends UserName as it is at this moment; everything set below comes from this
                    // response.
                    ServiceResponse responseService = await App.visitFormService.GetLastVisit(ProgramCode, UserName);
                    if (responseService.StatusCode == HttpStatusCode.OK)
                    {
                        var result = Newtonsoft.Json.JsonConvert.DeserializeObject<LastVisit>(responseService.Content);
                        // When success is false nothing is changed and no message is shown, so the
                        // results of an earlier search stay on screen.
                        if (result.success)
                        {
                            // LastVsit and _lastVisitUserName are stored first, so an exception in
                            // a later line still leaves submit pairing this member with this user
                            // name.
                            LastVsit = result.values;
                            _lastVisitUserName = UserName;
                            MemberName = LastVsit.membername;
                            // A null or empty shop name is shown as an empty string;
                            // SetUpdatedValues applies the same rule to the submitted shop name.
                            GarageName = !string.IsNullOrEmpty(LastVsit.shopname) ? LastVsit.shopname : string.Empty;
                            DistributorCode = LastVsit.distributorcode;
                            DistributorName = LastVsit.distributorname;
                            AreaOffice = LastVsit.areaoffice;
                            PreviousFeedback = LastVsit.previousfeedback;
                            // Parsed with the invariant culture, so the server's date (yyyy-MM-dd) reads the same
                            // whatever the device culture; a throw lands in the empty catch after
                            // the earlier fields are already set.
                            PreviousVisitDate = string.IsNullOrEmpty(LastVsit.previousvisitdate) ? (DateTime?)null : Convert.ToDateTime(LastVsit.previousvisitdate, CultureInfo.InvariantCulture);
                            // Copies the server's category list into a new collection. If the list
                            // is null, the constructor throws and the old choices stay in place.
                            FeedBackList = new System.Collections.ObjectModel.ObservableCollection<Feedbackcategory>(LastVsit.feedbackcategory);
                        }
                    }
                    else
                    {
                        var apiRresponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorMessageResponse>(responseService.Content);
                        DependencyService.Get<DependencyServices.IToast>().ShowToastMsg(apiRresponse.error);
                    }
                }
                catch (Exception ex)
                {

                }
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Validates on the main thread, then fills CreateVisitForm and posts it. Success opens a
        /// popup; a success:false reply shows an alert, a non-OK status shows a toast, and any
        /// exception shows its message in an alert.
        /// </summary>
        [Obsolete]
        private System.IObservable<System.Reactive.Unit> ExecuteSubmitVisitCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    
                    
                    // There are three alternatives. The mechanic branch needs the coupon and
                    // new-parts fields, the retailer branch needs the unique-line, total-line and
                    // collection fields, and the last branch needs every field whatever the Role
                    // is. All three need the visit date, promotion material, literature, shelf
                    // space, part knowledge, the free-text feedback and a selected category with
                    // non-empty text.
                    if ((Role == "mechanic" && CurrentVisitDate != null && !string.IsNullOrEmpty(PromotionMaterial) && !string.IsNullOrEmpty(ProductLiterature) && !string.IsNullOrEmpty(ShelfSpace) && !string.IsNullOrEmpty(PartKnowledgeShared) && !string.IsNullOrEmpty(CouponClaimed) && !string.IsNullOrEmpty(NewPartsIntroduced) && !string.IsNullOrEmpty(CurrentFeedBack) && SelectedFeedBack != null && !string.IsNullOrEmpty(SelectedFeedBack.text))
                        || (Role == "retailer" && CurrentVisitDate != null && !string.IsNullOrEmpty(PromotionMaterial) &&
                        !string.IsNullOrEmpty(ProductLiterature) && !string.IsNullOrEmpty(ShelfSpace) &&
                        !string.IsNullOrEmpty(PartKnowledgeShared) &&
                        !string.IsNullOrEmpty(UniqueLineItem) && !string.IsNullOrEmpty(TotalLineItem) && !string.IsNullOrEmpty(CollectionDone) && !string.IsNullOrEmpty(CurrentFeedBack) && SelectedFeedBack != null && !string.IsNullOrEmpty(SelectedFeedBack.text))
                        || (CurrentVisitDate != null && !string.IsNullOrEmpty(PromotionMaterial) && !string.IsNullOrEmpty(ProductLiterature) && !string.IsNullOrEmpty(ShelfSpace) && !string.IsNullOrEmpty(PartKnowledgeShared) && !string.IsNullOrEmpty(CouponClaimed) && !string.IsNullOrEmpty(NewPartsIntroduced) && !string.IsNullOrEmpty(CurrentFeedBack) && SelectedFeedBack != null && !string.IsNullOrEmpty(SelectedFeedBack.text) && !string.IsNullOrEmpty(UniqueLineItem) && !string.IsNullOrEmpty(TotalLineItem) && !string.IsNullOrEmpty(CollectionDone)))
                    {
                        // Runs only after validation, because it dereferences SelectedFeedBack and
                        // reads CurrentVisitDate.Value, and both are checked non-null above.
                        SetUpdatedValues();
                        ServiceResponse responseService = await App.visitFormService.SubmitVisit(CreateVisitForm);
                        if (responseService.StatusCode == HttpStatusCode.OK)
                        {
                            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<SuccessVisitSubmit>(responseService.Content);
                            if (result.success)
                            {
                                // The popup gets the server's values together with ProgramCode and
                                // Role; nothing on the form is cleared.
                                Application.Current.MainPage.ShowPopup(new VisitFormSuccessPopup(result.values, ProgramCode, Role));
                               
                            }
                            else
                            {
                                // The same response content is parsed a second time, as an
                                // ErrorMessageResponse, to get the error text.
                                var apiRresponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorMessageResponse>(responseService.Content);
                                UserDialogs.Instance.Alert(apiRresponse.error, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                            }
                        }
                        else
                        {
                            var apiRresponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorMessageResponse>(responseService.Content);
                            DependencyService.Get<DependencyServices.IToast>().ShowToastMsg(apiRresponse.error);
                        }
                        
                    }
                    else
                    {
                        // A single generic alert is shown; it does not name which field is
                        // missing.
                        UserDialogs.Instance.Alert("All fields are Required", AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                    }
                }
                catch (Exception ex)
                {
                    // Failures in building the form or in the request, including an unloaded
                    // profile, end up here as an alert showing the exception message.
                    UserDialogs.Instance.Alert(ex.Message, AppResources.BottomDrawerMenuAlert, AppResources.CheckOutSuccessPageOk);
                }
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Copies the bound fields into CreateVisitForm. The member identity, the previous visit
        /// date and the user name come from the last successful search rather than from the
        /// editable fields.
        /// </summary>
        private void SetUpdatedValues()
        {
            CreateVisitForm.areaoffice = AreaOffice;
            CreateVisitForm.collectiondone = CollectionDone;
            CreateVisitForm.couponsclaimed = CouponClaimed;
            CreateVisitForm.distributorcode = DistributorCode;
            CreateVisitForm.distributorname = DistributorName;
            CreateVisitForm.feedbackcategory = SelectedFeedBack.value;
            CreateVisitForm.memberfeedback = CurrentFeedBack;
            CreateVisitForm.memberidmobilenumber = LastVsit.memberidmobilenumber;
            CreateVisitForm.membername = LastVsit.membername;
            CreateVisitForm.newpartsintroduced = NewPartsIntroduced;
            CreateVisitForm.partKnowledgeshared = PartKnowledgeShared;
            // Part line, part number and product groups are sent as empty strings on every submit.
            CreateVisitForm.partline = string.Empty;
            CreateVisitForm.partnumber = string.Empty;
            // Read from the loaded profile; if it is null, the exception reaches the submit catch.
            CreateVisitForm.paxtoken = AppConstants.Profile.values.paxtoken;
            CreateVisitForm.previousfeedback = PreviousFeedback;
            // Sends the raw server string rather than the parsed PreviousVisitDate, so the date
            // goes back in the same text form it arrived in.
            CreateVisitForm.previousvisitdate = LastVsit.previousvisitdate;
            CreateVisitForm.productgroups = string.Empty;
            CreateVisitForm.productliterature = ProductLiterature;
            CreateVisitForm.programcode = ProgramCode;
            CreateVisitForm.promotionmaterial = PromotionMaterial;
            CreateVisitForm.shelfspace = ShelfSpace;
            CreateVisitForm.shopname = !string.IsNullOrEmpty(LastVsit.shopname) ? LastVsit.shopname : string.Empty;
            CreateVisitForm.totallineitems = TotalLineItem;
            CreateVisitForm.uniquelineitems = UniqueLineItem;
            CreateVisitForm.username = _lastVisitUserName;
            // MM/dd/yyyy with the invariant culture gives the same digits and slashes whatever the
            // device culture is.
            CreateVisitForm.visitdate = CurrentVisitDate.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Pops the top page of MainPage's navigation stack, on the main thread.
        /// </summary>
        private System.IObservable<System.Reactive.Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
        /// <summary>
        /// Pushes a new ContactUsPage each time it runs.
        /// </summary>
        private System.IObservable<System.Reactive.Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }
        /// <summary>
        /// Pushes a new NotificationPage each time it runs.
        /// </summary>
        private System.IObservable<System.Reactive.Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }



        #endregion
    }
}
