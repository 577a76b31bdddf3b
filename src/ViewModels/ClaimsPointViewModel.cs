/*
 * Collects coupon codes for a claim and submits them through the claim service. Codes arrive typed
 * into Coupon or from the scanner popup, and AddCouponCode puts them into CouponCodeList. That
 * method rejects empty codes, duplicates and any ninth entry. SubmitCouponCodeCommand shows the
 * pending list in a confirmation popup, and SubmitCouponCode sends it with a request type chosen
 * by the profile's role. After each change to the list, CouponListVisible and EmptyCouponVisible
 * are set to opposite values so the view shows either the list or its empty placeholder.
 */
using CommunityToolkit.Maui.Views;
using DynamicData;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;
using DormeDex.DependencyServices;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// Each command wraps an Execute method in ReactiveCommand.Create and ignores the observable it
    /// returns, so all work happens as side effects when the command runs.
    /// </summary>
    public class ClaimsPointViewModel: ReactiveObject
    {
        #region "Observable variables"
        private ObservableCollection<Couponcode> _couponCode;
        private string _coupon;
        /// <summary>
        /// These two flags are always set together, one the negation of the other.
        /// </summary>
        private bool _couponListVisible;
        private bool _emptyCouponVisible;
        #endregion

        #region "Observable variables"
        /// <summary>
        /// Holds the pending codes; entries added locally get an empty points string, and
        /// submission may replace the whole collection.
        /// </summary>
        public ObservableCollection<Couponcode> CouponCodeList
        {
            get => _couponCode;
            set => this.RaiseAndSetIfChanged(ref _couponCode, value);
        }
        public string Coupon
        {
            get => _coupon;
            set => this.RaiseAndSetIfChanged(ref _coupon, value);
        }
        public bool CouponListVisible
        {
            get => _couponListVisible;
            set => this.RaiseAndSetIfChanged(ref _couponListVisible, value);
        }
        public bool EmptyCouponVisible
        {
            get => _emptyCouponVisible;
            set => this.RaiseAndSetIfChanged(ref _emptyCouponVisible, value);
        }
        #endregion

        #region "Command"
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> AddCouponCodeCommand { get; }
        public ReactiveCommand<Unit, Unit> SubmitCouponCodeCommand { get; }
        public ReactiveCommand<Unit, Unit> ScanCouponCodeCommand { get; }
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
        /// ProgramCode, UserName and Otp raise no change notification; UserName and Otp are sent
        /// only on the msrdsr submission path.
        /// </summary>
        public string ProgramCode { get; set; }
        public string UserName { get; set; }
        public string Otp { get; set; }
        #endregion

        #region "Constructor"
        public ClaimsPointViewModel(string programCode, string userName, string otp)
        {
            NotificationCommand = ReactiveCommand.Create(() => {
                ExecuteNotificationCommand();
            });
            HelpSupportCommand = ReactiveCommand.Create(() => {
                ExecuteHelpSupportCommand();
            });
            BackRedirectCommand = ReactiveCommand.Create(() => {
                ExecuteBackRedirectCommand();
            });
            AddCouponCodeCommand = ReactiveCommand.Create(() => {
                ExecuteAddCouponCodeCommand();
            });
            SubmitCouponCodeCommand = ReactiveCommand.Create(() => {
                ExecuteSubmitCouponCodeCommand();
            });
            ScanCouponCodeCommand = ReactiveCommand.Create(() => {
                ExecuteScanCouponCodeCommand();
            });

            this.ProgramCode = programCode;
            this.UserName = userName;
            this.Otp = otp;
            // Starts with an empty list, so the empty placeholder is visible and the list is
            // hidden.
            this.CouponListVisible = false;
            this.EmptyCouponVisible = true;
            this.CouponCodeList = new ObservableCollection<Couponcode>();
            // The notification count is a snapshot taken at construction; later changes to
            // AppConstants.NotificationCount do not update it.
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0 ? true : false;
        }
        #endregion

        #region "Execute Command"
        [Obsolete]
        private IObservable<Unit> ExecuteScanCouponCodeCommand()
        {
            // The popup is shown without waiting for a result, and the command completes at once.
            Application.Current.MainPage.ShowPopup(new ScannerPopup());

            return Observable.Return(Unit.Default);
        }

        [Obsolete]
        private IObservable<Unit> ExecuteAddCouponCodeCommand()
        {
            // Uses whatever text the Coupon property currently holds.
            AddCouponCode(Coupon);

            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Adds one code under three checks: a null or empty code raises an alert, an exact
        /// duplicate productcode raises an alert and leaves the input as is, and a full list clears
        /// the input and rejects the code.
        /// </summary>
        public void AddCouponCode(string couponCode)
        {
            if (!string.IsNullOrEmpty(couponCode))
            {
                if (CouponCodeList == null)
                {
                    CouponCodeList = new ObservableCollection<Couponcode>();
                }
                // Count > 7 caps the list at eight: with 7 entries the code is added, making 8;
                // with 8 entries it is refused.
                if (CouponCodeList.Count > 7)
                {
                    Coupon = string.Empty;
                    Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.ClaimsPointViewModelAlertMaximumallowed, DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert, DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
                    return;
                }
                // Duplicate detection is ordinal string equality on productcode, so "ABC" and
                // "abc" both get in.
                if ((CouponCodeList.Count > 0) && (!string.IsNullOrEmpty(couponCode)) &&
                    (CouponCodeList.Where(c => c.productcode == couponCode).Any()))
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert($"{DormeDex.Resources.String.AppResources.ClaimsPointViewModelAlertCouponCode}", DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert, DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
                    return;
                }
                else
                {
                    Couponcode objcouponcode = new Couponcode();
                    objcouponcode.productcode = couponCode;
                    objcouponcode.points = string.Empty;
                    // The same instance is assigned back, so RaiseAndSetIfChanged sees no change;
                    // bindings learn of the new item through the collection's own
                    // CollectionChanged event.
                    var couponList = CouponCodeList;
                    couponList.Add(objcouponcode);
                    CouponCodeList = couponList;
                    Coupon = string.Empty;
                    // The global ScannedCoupon is cleared along with Coupon, so a successful add
                    // empties both the typed and the scanned code.
                    AppConstants.ScannedCoupon = string.Empty;
                    CouponListVisible = CouponCodeList.Count > 0 ? true : false;
                    EmptyCouponVisible = !CouponListVisible;
                }
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.ClaimsPointViewModelAlertEnterCoupon);
            }
        }

        [Obsolete]
        private IObservable<Unit> ExecuteSubmitCouponCodeCommand()
        {
            // Posts the work to the main thread; with zero entries, or more than eight, nothing is
            // shown and no alert is raised.
            Device.BeginInvokeOnMainThread(async () => {

                if ((CouponCodeList.Count > 0) && (CouponCodeList.Count <= 8))
                {
                    // Passes the live collection itself rather than a copy, with the flag true;
                    // the result popup after submission passes false.
                    Application.Current.MainPage.ShowPopup(new CouponConfirmationPopup(CouponCodeList, true));

                }

            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Removes the first entry whose productcode matches; when none matches, result is null,
        /// IndexOf returns -1 and nothing is removed, but the visibility flags are still
        /// recomputed.
        /// </summary>
        public void RemoveCouponCode(string couponcode)
        {
            var result = CouponCodeList.Where(c => c.productcode == couponcode).FirstOrDefault();
            if (CouponCodeList.IndexOf(result) > -1)
            {
                CouponCodeList.Remove(result);
            }
            CouponListVisible = CouponCodeList.Count > 0 ? true : false;
            EmptyCouponVisible = !CouponListVisible;
        }

        /// <summary>
        /// async void, so callers cannot await it; every failure is handled inside, and the loading
        /// overlay is shown before the request is built.
        /// </summary>
        public async void SubmitCouponCode()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("loading");
                ServiceResponse serviceResponse = null;
                // The role must equal "msrdsr" exactly; that request also carries otp and
                // username, while any other role sends only token, codes and program code.
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    SubmitMSRDSRCouponRequest request = new SubmitMSRDSRCouponRequest();
                    request.paxtoken = AppConstants.Profile.values.paxtoken;
                    // Copies the codes into a plain List, so the request does not hold the
                    // observable collection.
                    request.productcode = new List<Couponcode>(CouponCodeList);
                    request.programcode = ProgramCode;
                    request.otp = Otp;
                    request.username = UserName;
                    serviceResponse = await App.claimService.SubmitMSRDSRClaimCoupon(request);
                }
                else 
                {
                    SubmitCouponRequest request = new SubmitCouponRequest();
                    request.paxtoken = AppConstants.Profile.values.paxtoken;
                    request.productcode = new List<Couponcode>(CouponCodeList);
                    request.programcode = ProgramCode;
                    serviceResponse = await App.claimService.SubmitClaimCoupon(request);
                }

                // A response that is not OK is alerted; the pending list is kept so the user can
                // submit again.
                if (serviceResponse.StatusCode == HttpStatusCode.OK)
                {
                    // A success response clears the pending list by assigning a new collection,
                    // which notifies bindings through the property.
                    SubmitCouponResponse responseData = JsonConvert.DeserializeObject<SubmitCouponResponse>(serviceResponse.Content);
                    if (responseData.success)
                    {
                        CouponCodeList = new ObservableCollection<Couponcode>();
                        var obj = responseData.values;
                        // products is null when the server omits it; the result popup appears only
                        // for a non-empty product list.
                        var products = obj.products != null ? new ObservableCollection<Couponcode>(obj.products) : null;
                            if (obj.products != null && obj.products.Count > 0)
                            {
                                Application.Current.MainPage.ShowPopup(new CouponConfirmationPopup(products, false));

                            }

                            // The scratch popup needs both Eligibility and ScratchedStatus; it can
                            // appear on top of the product popup.
                            if (obj.Eligibility && obj.ScratchedStatus)
                            {
                                Application.Current.MainPage.ShowPopup(new ScratchPopup(obj, UserName, ProgramCode, obj.Result, string.Empty));
                            }
                    }
                    else
                    {
                        // When success is false, the same content is parsed again as an error
                        // message and shown as a toast, and the pending list stays.
                        var responseData1 = JsonConvert.DeserializeObject<ErrorMessageResponse>(serviceResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(responseData1.error);
                    }
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to submit the coupon codes. Please try again later.");
                }
                // Runs on every path that throws nothing; after a successful submit the list is
                // empty, so the placeholder shows.
                CouponListVisible = CouponCodeList.Count > 0 ? true : false;
                EmptyCouponVisible = !CouponListVisible;
            }
            catch (Exception ex)
            {
                // Network, parsing or null-response exceptions land here and show their message;
                // the visibility flags are left as they were.
                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
            }
            finally
            {
                // The loading overlay is hidden on every path, including exceptions.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }



        /// <summary>
        /// Each navigation command pushes a new page instance on the main page's navigation stack,
        /// or pops one for back.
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
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {

                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        #endregion

    }
}
