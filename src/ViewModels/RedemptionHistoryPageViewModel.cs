/*
 * Loads one user's redemption history for a program from the redemption service and exposes it for
 * binding. It also exposes the shared notification badge and three navigation commands. The
 * constructor reads the badge from AppConstants.NotificationCount, stores the program code and
 * user name, and starts with an empty list. It then fires GetUpdateCount without awaiting it. When
 * the service answers 200, PointsHistory is replaced with a new collection, and its setter raises
 * the change for the view.
 */
using ReactiveUI;
using System;
using DormeDex.Models;
using System.Net.Http;
using System.Net;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using DormeDex.Constants;
using Microsoft.Maui.Controls;
using System.Text.Json;
using DormeDex.Resources.String;

namespace DormeDex.ViewModels
{
    public class RedemptionHistoryPageViewModel:ReactiveObject
    {
        private ObservableCollection<RedemptionDatas> points;
        /// <summary>
        /// RaiseAndSetIfChanged raises PropertyChanged only when a different instance is assigned,
        /// so swapping in the loaded collection makes the bound list refresh.
        /// </summary>
        public ObservableCollection<RedemptionDatas> PointsHistory
        {
            get
            {
                return points;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref points, value);
            }
        }

        private string _notificationCount;
        public string NotificationCount
        {
            get => _notificationCount;
            set
            {
                this.RaiseAndSetIfChanged(ref _notificationCount, value);

            }
        }
        private bool _notificationCountVisible;
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set
            {
                this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
            }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> NotificationCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> HelpSupportCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BackRedirectCommand { get; }
        public string ProgramCode { get; set; }
        public string UserName { get; set; }

        public RedemptionHistoryPageViewModel(string programCode, string userName)
        {
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            // The badge is a snapshot taken at construction and is not refreshed later here: a
            // count of 3 shows "3", and 0 hides the badge.
            NotificationCount = Constants.AppConstants.NotificationCount.ToString();
            NotificationCountVisible = Constants.AppConstants.NotificationCount > 0 ? true : false;

            ProgramCode = programCode;
            UserName = userName;
            // The bound list has an empty, non-null source before the service replies.
            PointsHistory = new ObservableCollection<RedemptionDatas>();
            // GetUpdateCount is async void, so the constructor returns before the request finishes
            // and the list fills in later.
            GetUpdateCount();
        }

        IObservable<System.Reactive.Unit> ExecuteNotificationCommand()
        {
            // The push is queued on the main thread, and the method returns at once without
            // waiting for navigation to finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.NotificationPage());
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        IObservable<System.Reactive.Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.ContactUsPage());
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        IObservable<System.Reactive.Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();

            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        private async void GetUpdateCount()
        {
            try
            {
                var ServiceResponse = await App.redemptionService.GetRedemptionList(ProgramCode, UserName);
                // A null response or any status other than 200 leaves the empty list set in the
                // constructor.
                if (ServiceResponse != null && ServiceResponse.StatusCode == HttpStatusCode.OK)
                {
                    // A body that fails to parse, or has no values, throws into the catch below
                    // and leaves the current list unchanged.
                    var response = JsonConvert.DeserializeObject<RedemptionPagings>(ServiceResponse.Content);
                     PointsHistory = new ObservableCollection<RedemptionDatas>(response.values);
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, and the user sees no message.
                Console.WriteLine(ex);
            }
        }
        

    }
}
