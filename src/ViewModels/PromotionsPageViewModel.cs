/*
 * Loads the promotions list as soon as the view model is built and, when one promotion is picked,
 * decides whether to open its contest page, show a closed-contest alert, or fetch the contest
 * terms and show them in a popup. The notification badge values are copied once from AppConstants
 * in the constructor and are not refreshed later. The three commands each schedule a page
 * navigation on the main thread and return at once. Both network paths show a loading dialog and
 * hide it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class PromotionsPageViewModel : ReactiveObject
    {
        #region Properties
        /// <summary>
        /// Backing field for PointsHistory; the list is always swapped for a new instance rather
        /// than edited, and assigning a new reference is what makes RaiseAndSetIfChanged notify the
        /// binding.
        /// </summary>
        List<EarnHistoryDatas> points;
        public List<EarnHistoryDatas> PointsHistory
        {
            get => points;
            set => this.RaiseAndSetIfChanged(ref points, value);
        }

        private string _notificationCount;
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
        #endregion

        #region Commands
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public string ProgramCode { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// SetUIComponents is async void, so the constructor returns before the promotions arrive.
        /// PointsHistory starts as an empty list and is replaced only when a 200 response comes
        /// back.
        /// </summary>
        public PromotionsPageViewModel(string programCode)
        {
            ProgramCode = programCode;
            PointsHistory = new List<EarnHistoryDatas>();
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0;
            SetUIComponents();

            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });

        }

        /// <summary>
        /// Decision table, where status is compared in lower case: "Closed" with issubmitted true
        /// opens the contest page, while "Closed" with issubmitted false shows the closed alert.
        /// Any other status with istermsaccepted true opens the contest page. Otherwise the terms
        /// are fetched and shown in a popup.
        /// </summary>
        public async void GetContestDetail(EarnHistoryDatas selectedpromotion)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                if (selectedpromotion.conteststatus.ToLower() == "closed")
                {
                    if (selectedpromotion.issubmitted == true)
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new PromotionContestPage(selectedpromotion,ProgramCode));
                    }
                    else
                    {
                        UserDialogs.Instance.Alert(Resources.String.AppResources.ClosedContest, Resources.String.AppResources.ClosedTitle, "Ok");
                    }
                }
                else
                {
                    if (selectedpromotion.istermsaccepted == true)
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new PromotionContestPage(selectedpromotion, ProgramCode));
                    }
                    else
                    {
                        // Errors in the terms request are only written to the console, with no
                        // alert. The outer finally still hides the loading dialog.
                        try
                        {
                            ServiceResponse response = await App.promotionsService.GetContestTerms(ProgramCode,selectedpromotion.id); ;
                            // A null response or a non-200 status does nothing visible beyond
                            // hiding the loader.
                            if (response != null && response.StatusCode == HttpStatusCode.OK)
                            {
                                var contestTerms = JsonConvert.DeserializeObject<PromotionContestAcceptTerms>(response.Content);

                                if (contestTerms.success)
                                {
                                    App.Current.MainPage.ShowPopup(new PromotionContestTermsPopup(selectedpromotion ,ProgramCode, contestTerms.values.terms));
                                }
                                else
                                {
                                    // When success is false, the same response body is parsed
                                    // again as an ErrorMessageResponse so that its error text can
                                    // be shown.
                                    var errorMessages = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                                    if (!errorMessages.success)
                                    {
                                        UserDialogs.Instance.Alert(errorMessages.error, "Alert", "Ok");
                                    }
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
            catch(Exception)
            {
                UserDialogs.Instance.HideLoading();

            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Each Execute method queues the navigation on the main thread and returns without waiting
        /// for it. The command lambdas discard the returned observable.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }
        #endregion

        /// <summary>
        /// Requests the list with an empty string argument. On a 200 response the deserialized
        /// values replace PointsHistory; a null or non-200 response leaves the current list in
        /// place. Exceptions are swallowed after the loader is hidden.
        /// </summary>
        public async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");

                ServiceResponse response = await App.promotionsService.GetPromotionsList(string.Empty); ;
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    var promotions = JsonConvert.DeserializeObject<EarnHistoryPagings>(response.Content);
                    PointsHistory = promotions.values;
                }
            }
            catch(Exception)
            {
                UserDialogs.Instance.HideLoading();

            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
