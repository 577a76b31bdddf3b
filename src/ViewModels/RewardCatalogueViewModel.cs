/*
 * Shows the reward items of one catalogue category for a program, along with the user's balance, a
 * text search over the items, cart and notification badges, and navigation commands. The
 * constructor stores the category, program and user, then calls SetUIComponents. That method sets
 * the badges from AppConstants, reads the user's cached balance from the "AccountSummary"
 * preference and fetches the category from the redeem service. The full response is kept in
 * RewardCatelogue, while RewardCatelogueItem holds the list currently displayed, which search
 * replaces with a filtered copy. GetRewardItemById picks an item from the displayed list and opens
 * RedeemPage. CheckBalancePoints asks the service for the balance when the cache has none and
 * writes the result back to preferences.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Services;
using DormeDex.Constants;
using DormeDex.Resources.String;
using System.Linq.Expressions;
using System.Net;
using Microsoft.Maui.Controls;

namespace DormeDex.ViewModels
{
    public class RewardCatalogueViewModel : ReactiveObject
    {
        #region Database Parameters

        /// <summary>
        /// The items currently displayed, which are either the whole category or the last search
        /// result; the unfiltered list stays in RewardCatelogue.values.rewarditems.
        /// </summary>
        private List<RewardItem> _rewardCatelogueItem;
        public List<RewardItem> RewardCatelogueItem
        {
            get => _rewardCatelogueItem;
            set
            {
                this.RaiseAndSetIfChanged(ref _rewardCatelogueItem, value);
            }
        }

        /// <summary>
        /// Display text in the form "&lt;label&gt; : &lt;points&gt;", built from the localized
        /// balance label.
        /// </summary>
        private string _balancepoints;
        public string BalancePoints
        {
            get => _balancepoints;
            set
            {
                this.RaiseAndSetIfChanged(ref _balancepoints, value);
            }
        }

        private string _searchtext;
        public string SearchText
        {
            get => _searchtext;
            set
            {
                this.RaiseAndSetIfChanged(ref _searchtext, value);
            }
        }

        private bool _noRecordVisible;
        public bool NoRecordVisible
        {
            get => _noRecordVisible;
            set
            {
                this.RaiseAndSetIfChanged(ref _noRecordVisible, value);
            }
        }

        /// <summary>
        /// Starts false; the constructor sets it to true, and search keeps it true.
        /// </summary>
        public bool _balanceAndSearchVisible = false;
        public bool BalanceAndSearchVisible
        {
            get => _balanceAndSearchVisible;
            set
            {
                this.RaiseAndSetIfChanged(ref _balanceAndSearchVisible, value);
            }
        }

        /// <summary>
        /// Computed from SearchText on every read: true for null or empty text, false otherwise.
        /// </summary>
        public bool CleariconVisible
        {
            get
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return true;
                }
                else return false;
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

        private string _cartCount;
        public string CartCount
        {
            get => _cartCount;
            set
            {
                this.RaiseAndSetIfChanged(ref _cartCount, value);
            }
        }
        private bool _cartCountVisible;
        public bool CartCountVisible
        {
            get => _cartCountVisible;
            set
            {
                this.RaiseAndSetIfChanged(ref _cartCountVisible, value);
            }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> NotificationCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> HelpSupportCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BackRedirectCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SearchRewardCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> LoadComponentsCommand { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CartCommand { get; }

        #endregion

        #region Database Methods

        public int CategoryId { get; set; }
        public string ProgramCode { get; set; }
        public string UserName { get; set; }
        public Account AccountSummary { get; set; }
        /// <summary>
        /// The last successfully parsed category response; search and GetRewardItemById read its
        /// item list, success flag and iskycsubmitted from here.
        /// </summary>
        public RewardCatelogue RewardCatelogue { get; set; }

        private string _displayBalancePoints;
        public string DisplayBalancePoints
        {
            get => _displayBalancePoints;
            set
            {
                this.RaiseAndSetIfChanged(ref _displayBalancePoints, value);
            }
        }


        #endregion

        #region Database Constructors



        /// <summary>
        /// The identifiers are assigned first because SetUIComponents reads CategoryId, ProgramCode
        /// and UserName before its first await.
        /// </summary>
        public RewardCatalogueViewModel(string programCode, int categoryId, string userName)
        {
            CategoryId = categoryId;
            ProgramCode = programCode;
            UserName = userName;
            BalanceAndSearchVisible = true;
            // SetUIComponents is async void: the badges and cache lookup run synchronously, while
            // the catalogue arrives after the constructor has returned.
            SetUIComponents();
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            SearchRewardCommand = ReactiveCommand.Create(() => { ExecuteSearchRewardCommand(); });
            LoadComponentsCommand = ReactiveCommand.Create(() => { ExecuteLoadComponentsCommand(); });
            CartCommand = ReactiveCommand.Create(() => { ExecuteCartCommand(); });
        }

        #endregion


        #region Database Functions

        /// <summary>
        /// Refreshes the badges, finds the cached balance for UserName and reloads the category's
        /// items; LoadComponentsCommand calls it again for a reload.
        /// </summary>
        public async void SetUIComponents()
        {
            NotificationCount = Constants.AppConstants.NotificationCount.ToString();
            NotificationCountVisible = Constants.AppConstants.NotificationCount > 0 ? true : false;
            CartCount = Constants.AppConstants.CartCount.ToString();
            CartCountVisible = Constants.AppConstants.CartCount > 0 ? true : false;
            var accounts = new List<LocalAccountSummary>();
            LocalAccountSummary currentaccount = new LocalAccountSummary();
            // The cache is a JSON list of username and balance pairs; a missing key, an empty
            // string or "[]" means nothing is cached.
            if (Microsoft.Maui.Storage.Preferences.Default.ContainsKey("AccountSummary"))
            {
                var getAccount = Microsoft.Maui.Storage.Preferences.Default.Get("AccountSummary", string.Empty);
                if (!string.IsNullOrEmpty(getAccount) && getAccount != "[]")
                {
                    accounts = System.Text.Json.JsonSerializer.Deserialize<List<LocalAccountSummary>>(getAccount);
                    // With no entry for this user, a fresh LocalAccountSummary stands in, so the
                    // balance shown is that type's default.
                    currentaccount = accounts.Where(x => x.Username == UserName).FirstOrDefault() ?? new LocalAccountSummary();

                }
            }



            var ServiceResponse = await App.redeemService.GetCateglogueByCategoryId(CategoryId, ProgramCode);
            // A non-200 status leaves the items, balance text and no-record flag as they were.
            if (ServiceResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    RewardCatelogue = System.Text.Json.JsonSerializer.Deserialize<RewardCatelogue>(ServiceResponse.Content);
                    if (RewardCatelogue.success)
                    {
                        // An empty category only shows the no-record message and leaves the
                        // previous items and balance text in place.
                        if (RewardCatelogue.values.rewarditems.Count > 0)
                        {
                            List<RewardItem> rewards = new List<RewardItem>(RewardCatelogue.values.rewarditems);
                            RewardCatelogueItem = rewards;
                            NoRecordVisible = false;
                            // A cached balance of 1500 displays as "<label> : 1500".
                            BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : " + Convert.ToString(currentaccount.BalancePoints);
                            // The search box is emptied so that it matches the unfiltered list
                            // just loaded.
                            SearchText = string.Empty;
                        }
                        else
                        {
                            NoRecordVisible = true;
                        }
                    }
                    else
                    {
                        // When success is false, the same body is read again as an
                        // ErrorMessageResponse, and its error is shown through the platform toast
                        // service.
                        var errorMessageResponse = System.Text.Json.JsonSerializer.Deserialize<ErrorMessageResponse>(ServiceResponse.Content);
                        var toast = DependencyService.Get<DormeDex.DependencyServices.IToast>();
                        toast.ShowToastMsg(errorMessageResponse.error);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Shows the balance from the preference cache when it is positive; otherwise it fetches
        /// the account summary and stores the result in the cache.
        /// </summary>
        private async Task CheckBalancePoints()
        {
            var accounts = new List<LocalAccountSummary>();
            LocalAccountSummary currentaccount = new LocalAccountSummary();
            if (Microsoft.Maui.Storage.Preferences.Default.ContainsKey("AccountSummary"))
            {
                var getAccount = Microsoft.Maui.Storage.Preferences.Default.Get("AccountSummary", string.Empty);
                if (!string.IsNullOrEmpty(getAccount) && getAccount != "[]")
                {
                    accounts = System.Text.Json.JsonSerializer.Deserialize<List<LocalAccountSummary>>(getAccount);
                    currentaccount = accounts.Where(x => x.Username == UserName).FirstOrDefault() ?? new LocalAccountSummary();
                }
            }

            // A balance of zero or less, including a missing entry, counts as nothing cached, so
            // the service is asked.
            if (currentaccount.BalancePoints <= 0)
            {
                var ServiceResponse = await App.redeemService.GetAccountSummary(ProgramCode, UserName);
                if (ServiceResponse.StatusCode == HttpStatusCode.OK)
                {
                    var response = System.Text.Json.JsonSerializer.Deserialize<AccountSummary>(ServiceResponse.Content);
                    // AccountSummary is assigned before success is checked, so it holds the values
                    // even from an unsuccessful response.
                    AccountSummary = response.values;
                    if (response.success)
                    {
                        BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : " + response.values.BalancePoints;
                        LocalAccountSummary localAccountSummary = new LocalAccountSummary();
                        localAccountSummary.BalancePoints = Convert.ToInt32(response.values.BalancePoints);
                        localAccountSummary.Username = UserName;
                        // A new entry is appended, and any existing entry for this user is kept;
                        // the lookup above takes the first match for the username.
                        accounts.Add(localAccountSummary);

                        string myNewJsonString = System.Text.Json.JsonSerializer.Serialize(accounts);


                        // The same serialized list is written under both the "AccountSummary" and
                        // "Accounts" keys.
                        Microsoft.Maui.Storage.Preferences.Default.Set("AccountSummary", myNewJsonString);
                        Microsoft.Maui.Storage.Preferences.Default.Set("Accounts", myNewJsonString);
                    }
                    else
                    {
                        // An unsuccessful response shows a balance of 0 and writes nothing to the
                        // cache.
                        BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : 0";
                    }
                }
            }
            else
            {
                // A positive cached balance is shown without a network call.
                BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : " + currentaccount.BalancePoints.ToString();
            }
        }

        /// <summary>
        /// Looks up the id only in the displayed list, so after a search just the filtered items
        /// can be found; an id not in the list gives null values. Exceptions, such as a call before
        /// the catalogue has loaded, are swallowed and no navigation happens.
        /// </summary>
        public async void GetRewardItemById(int id)
        {
            try
            {
                var reward = RewardCatelogueItem.Where(f => f.id == id).FirstOrDefault();
                RewardItemResponse response = new RewardItemResponse();
                response.success = RewardCatelogue.success;
                response.values = reward;
                response.iskycsubmitted = RewardCatelogue.iskycsubmitted;
                // The page receives the category's success flag and iskycsubmitted along with the
                // chosen item.
                await Application.Current.MainPage.Navigation.PushAsync(new Views.RedeemPage(response, UserName, ProgramCode));
            }
            catch (Exception ex)
            {

            }
        }


        #endregion

        #region Database Commands

        IObservable<System.Reactive.Unit> ExecuteLoadComponentsCommand()
        {
            // The reload is not awaited; the command completes before the new items arrive.
            SetUIComponents();
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        IObservable<System.Reactive.Unit> ExecuteCartCommand()
        {
            // Opens the cart for the same program and user; the push is queued on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.CartPage(ProgramCode, UserName));
            });

            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        IObservable<System.Reactive.Unit> ExecuteNotificationCommand()
        {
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
                // Pops the top page of the main navigation stack.
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Each search filters the category's full list, so searching "tv" and then "lg" shows
        /// the items matching "lg", whatever the previous search found.
        /// </summary>
        IObservable<System.Reactive.Unit> ExecuteSearchRewardCommand()
        {
            try
            {
                // Before any catalogue has loaded, RewardCatelogue is null, and the exception is
                // swallowed by the catch below.
                if (RewardCatelogue.values.rewarditems.Count > 0)
                {
                    // The match is a case-insensitive substring test on product name, product code
                    // or model number: "Tv" matches a product named "LG TV 43". Empty text matches
                    // every item because Contains("") is true, so clearing the search restores the
                    // full list.
                    RewardCatelogueItem = RewardCatelogue.values.rewarditems.Where(r => r.productname.ToLower().Contains(SearchText.ToLower()) || r.productcode.ToLower().Contains(SearchText.ToLower()) || r.modelnumber.ToLower().Contains(SearchText.ToLower())).ToList();
                    if (RewardCatelogueItem.Count > 0)
                    {
                        // The balance strip and search box stay shown (BalanceAndSearchVisible) so the
                        // list can be searched again or cleared.
                        NoRecordVisible = false;
                        BalanceAndSearchVisible = true;
                    }
                    else
                    {
                        // No matches give an empty list together with the no-record message, and
                        // the search box stays visible.
                        BalanceAndSearchVisible = NoRecordVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // The observable completes at once because the filtering above is synchronous.
            return System.Reactive.Linq.Observable.Return(System.Reactive.Unit.Default);
        }

        #endregion
    }
}
