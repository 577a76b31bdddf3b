using Acr.UserDialogs;

using Microsoft.Maui.Controls;

using Newtonsoft.Json;

using ReactiveUI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;

using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    /// <summary>
    /// View model for the earn/burn list. It loads the list for ProgramCode on construction and
    /// re-queries it by search; the notification badge is read once, at construction.
    /// </summary>
    public class EarnBurnHistoryPageViewModel : ReactiveObject
    {
        private List<EarnBurnDatas> points;
        private string _notificationCount;
        private bool _notificationCountVisible;

        public List<EarnBurnDatas> PointsHistory
        {
            get { return points; }
            set { this.RaiseAndSetIfChanged(ref points, value); }
        }


        public string NotificationCount
        {
            get { return _notificationCount; }
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }
        public bool NotificationCountVisible
        {
            get { return _notificationCountVisible; }
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }
        public string ProgramCode
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public EarnBurnHistoryPageViewModel(string programCode, string userName)
        {
            ProgramCode = programCode;
            UserName = userName;
            PointsHistory = new List<EarnBurnDatas>();
            // The badge is a snapshot of AppConstants.NotificationCount taken at construction;
            // later changes to the count do not reach this page.
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0 ? true : false;

            // Each Execute method returns an observable that the lambda discards. The command only
            // runs the navigation side effect and completes as soon as the work is posted to the
            // main thread.
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            GetUpdateCount();
        }

        private IObservable<Unit> ExecuteBackRedirectCommand()
        {

            // The push or pop is queued on the main thread, and the command has finished before
            // navigation happens.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// This is async void, so nobody awaits it and it cannot report failure. It runs from the
        /// constructor and finishes later. Any exception, including a null deserialized body, is
        /// caught and written to the console, and the list stays empty.
        /// </summary>
        private async void GetUpdateCount()
        {
            try
            {
                ServiceResponse response = await App.earnBurnService.GetEarnBurnList(ProgramCode);
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    var data = JsonConvert.DeserializeObject<EarnBurnPagings>(response.Content);
                    if (data.success)
                    {
                        // PointsHistory is replaced before the flags are set. The view is notified
                        // once for the new list, and it is not notified again when each item's
                        // flag changes afterwards.
                        PointsHistory = data.values;
                        // ToList copies the list, but the elements are the same objects, so the
                        // flags are set on the items the view is showing. TMG and TMR both get
                        // showGarage; every other code, including null, gets showRetailer.
                        PointsHistory.ToList().ForEach(x =>
                        {
                            if (this.ProgramCode == "TMG")
                            {
                                x.showGarage = true;
                            }
                            else if (this.ProgramCode == "TMR")
                            {
                                x.showGarage = true;
                            }
                            else
                            {
                                x.showRetailer = true;
                            }
                        });

                    }
                    else
                    {
                        ErrorMessageResponse errorMessageResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                        UserDialogs.Instance.Alert(errorMessageResponse.error, "Alert", "Ok");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// The programCode argument is only sent to the service. The garage/retailer flag still
        /// follows the ProgramCode property. Unlike the initial load, there is no success check
        /// here, so a failed body that still deserializes can set the list to null.
        /// </summary>
        public async void SearchTexted(string programCode, string region, string areaoffice, string searchText)
        {
            try
            {
                ServiceResponse response = await App.earnBurnService.EarnBurnPagingSearch(programCode, region, areaoffice, searchText);
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    var data = JsonConvert.DeserializeObject<EarnBurnPagings>(response.Content);
                    PointsHistory = data.values;
                    PointsHistory.ToList().ForEach(x =>
                    {
                        if (this.ProgramCode == "TMG")
                        {
                            x.showGarage = true;
                        }
                        else if (this.ProgramCode == "TMR")
                        {
                            x.showGarage = true;
                        }
                        else
                        {
                            x.showRetailer = true;
                        }
                    });
                    // Zero results replace the list with the empty result and show an alert. A
                    // non-OK status leaves the previous list in place and shows nothing.
                    if (data.total == 0)
                    {
                        UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.EarnBurnHistoryPageAlertNoRecord);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
