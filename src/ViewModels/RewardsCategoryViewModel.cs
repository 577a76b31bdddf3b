/*
 * Backs a rewards-category screen. On construction and on the load command, it reads the
 * notification count from AppConstants and the cart from the stored "CartItem" preference. It then
 * fetches reward categories from App.redeemService, flattens each category's items and regroups
 * them by category name into RewardCategories. After that it shows a balance taken from the cached
 * "AccountSummary" preference, or from the account-summary service when the cached value is zero
 * or less, and writes a service balance back to the cache. A search command replaces
 * RewardCategories with results for SearchText using the same grouping, and the remaining commands
 * and public methods push or pop pages on Application.Current.MainPage's navigation stack.
 */
using System;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Device = Microsoft.Maui.Controls.Device;
using System.Text.Json;
using DormeDex.Models;
using System.Collections.ObjectModel;
using DormeDex.Models.ServiceModel;
using System.Net;
using DormeDex.Constants;
using DormeDex.Resources.String;
using Application = Microsoft.Maui.Controls.Application;
using DependencyService = Microsoft.Maui.Controls.DependencyService;
using DormeDex.DependencyServices;
using Microsoft.Maui.Storage;

namespace DormeDex.ViewModels;

/// <summary>
/// Every settable property raises a change notification through RaiseAndSetIfChanged, so bound
/// views update when a value is reassigned.
/// </summary>
public class RewardsCategoryViewModel : ReactiveObject
{
	public string ProgramCode { get; set; }
	public string UserName { get; set; }
	public Account AccountSummary { get; set; }
    /// <summary>
    /// Backing field for RewardCategories; it is public, but assigning it directly bypasses the
    /// notification the property setter raises.
    /// </summary>
    public ObservableCollection<RewardCategoryList> _rewardCategories;
    private string _balancepoints;
    private string _searchtext;
    private string _notificationCount;
    private bool _notificationCountVisible;
    private string _cartCount;
    private bool _cartCountVisible;
    public ObservableCollection<RewardCategoryList> RewardCategories
    {
        get { return _rewardCategories; }
        set { this.RaiseAndSetIfChanged(ref _rewardCategories, value); }
    }
    public string BalancePoints
    {
        get { return _balancepoints; }
        set { this.RaiseAndSetIfChanged(ref _balancepoints, value); }
    }
    public string SearchText
    {
        get { return _searchtext; }
        set { this.RaiseAndSetIfChanged(ref _searchtext, value); }
    }
    /// <summary>
    /// Computed from SearchText on each read: true for null or empty text, false otherwise; no
    /// change notification is raised for this property itself.
    /// </summary>
    public bool CleariconVisible
    {
        get { return (string.IsNullOrEmpty(SearchText)) ? true : false; }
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
    public string CartCount
    {
        get { return _cartCount; }
        set { this.RaiseAndSetIfChanged(ref _cartCount, value); }
    }
    public bool CartCountVisible
    {
        get { return _cartCountVisible; }
        set { this.RaiseAndSetIfChanged(ref _cartCountVisible, value); }
    }

    public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
    public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
    public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
    public ReactiveCommand<Unit, Unit> SearchRewardCommand { get; }
    public ReactiveCommand<Unit, Unit> LoadComponentsCommand { get; }
    public ReactiveCommand<Unit, Unit> CartCommand { get; }
    /// <summary>
    /// RewardCategories starts as an empty collection so the view has something to bind to.
    /// SetUIComponents is started but not awaited, so the commands below are created while its
    /// service calls may still be pending.
    /// </summary>
    public RewardsCategoryViewModel(string programCode, string userName)
	{
		RewardCategories = new ObservableCollection<RewardCategoryList>();
		ProgramCode = programCode;
		UserName = userName;
		SetUIComponents();
		NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
		HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
		BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
		SearchRewardCommand = ReactiveCommand.Create(() => { ExecuteSearchRewardCommand(); });
		LoadComponentsCommand = ReactiveCommand.Create(() => { ExecuteLoadComponentsCommand(); });
        CartCommand = ReactiveCommand.Create(() => { ExecuteCartCommand(); });
    }
    /// <summary>
    /// async void so the constructor and the load command can start it without awaiting; any
    /// exception inside the outer try, including a failed request or deserialization, is caught
    /// here and never reaches the caller.
    /// </summary>
    private async void SetUIComponents()
    {
        try
        {
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = (AppConstants.NotificationCount > 0) ? true : false;

            // The cart is stored as a JSON array under "CartItem"; a missing key, an empty string
            // or "[]" leaves the list empty, so the badge shows 0 and is hidden.
            var hasCartItem = Preferences.Default.ContainsKey("CartItem");
            List<Cart> cartItems = new List<Cart>();
            if (hasCartItem)
            {
                var cart = Preferences.Default.Get("CartItem", string.Empty);
                if (!string.IsNullOrEmpty(cart) && cart != "[]")
                {
                    cartItems = JsonSerializer.Deserialize<List<Cart>>(cart);
                }
            }
            // The shared AppConstants.CartCount is overwritten with this read, so other code using
            // it sees the same count as this badge.
            AppConstants.CartCount = cartItems.Count;
            CartCount = AppConstants.CartCount.ToString();
            CartCountVisible = (AppConstants.CartCount > 0) ? true : false;
            // Only a 200 OK response is parsed; any other status leaves RewardCategories as it was
            // and continues straight to the balance check.
            ServiceResponse rewardsCategoryResponse = await App.redeemService.GetRewardsCategory();
            if (rewardsCategoryResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var result = JsonSerializer.Deserialize<RewardsData>(rewardsCategoryResponse.Content);

                    if (result.success)
                    {
                        var rewardCategoryResponse = new List<RewardCategory>(result.values);
                        // A fresh category load clears SearchText, and passing true makes
                        // GetDataByGroup flag the last item of each category with MoreBtnVisible.
                        SearchText = string.Empty;
                        GetDataByGroup(rewardCategoryResponse, true);
                    }
                    else
                    {
                        // When success is false, the same content is read again as an
                        // ErrorMessageResponse and its error text shown as a toast.
                        var errorMessages = JsonSerializer.Deserialize<ErrorMessageResponse>(rewardsCategoryResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorMessages.error);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Runs after the category request whatever its status, unless an exception has already
            // jumped to the outer catch.
            await CheckBalancePoints();
        }
        catch(Exception)
        {
        }
    }

    /// <summary>
    /// Looks up this user's cached balance in the "AccountSummary" preference, a JSON list of
    /// LocalAccountSummary matched on Username; a missing key, an empty string, "[]" or no matching
    /// user falls back to a new LocalAccountSummary. Exceptions propagate to SetUIComponents'
    /// catch.
    /// </summary>
    private async Task CheckBalancePoints()
    {
        List<LocalAccountSummary> accounts = new List<LocalAccountSummary>();
        LocalAccountSummary localObject = new LocalAccountSummary();
        if (Preferences.Default.ContainsKey("AccountSummary"))
        {
            var accountSummary = Preferences.Default.Get("AccountSummary", string.Empty);
            if (!string.IsNullOrEmpty(accountSummary) && accountSummary != "[]")
            {
                accounts = JsonSerializer.Deserialize<List<LocalAccountSummary>>(accountSummary);
                localObject = accounts.Where(x => x.Username == UserName).FirstOrDefault() ?? new LocalAccountSummary();
            }
        }

        // A cached balance above zero is shown without a request; zero or less triggers a call to
        // the account-summary service.
        if (localObject.BalancePoints <= 0)
        {
            ServiceResponse accountSummaryResponse = await App.redeemService.GetAccountSummary(ProgramCode, UserName);
            // A non-OK status leaves BalancePoints as it was.
            if (accountSummaryResponse.StatusCode == HttpStatusCode.OK)
            {
                AccountSummary accountSmry = JsonSerializer.Deserialize<AccountSummary>(accountSummaryResponse.Content);
                AccountSummary = accountSmry.values;
                if (accountSmry.success)
                {
                    // Example: a service balance of 1200 is shown as the localized balance label
                    // followed by " : 1200".
                    BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : " + accountSmry.values.BalancePoints;

                    LocalAccountSummary localAccountSummary = new LocalAccountSummary();
                    localAccountSummary.BalancePoints = Convert.ToInt32(accountSmry.values.BalancePoints);
                    localAccountSummary.Username = UserName;
                    // The new entry is appended to the list read earlier, and the whole list is
                    // written under both "AccountSummary" and "Accounts", so the next check can
                    // find this user's balance in the cache.
                    accounts.Add(localAccountSummary);
                    var localAccountSummaryJsonString = JsonSerializer.Serialize(accounts);
                    Preferences.Default.Set("AccountSummary", localAccountSummaryJsonString);
                    Preferences.Default.Set("Accounts", localAccountSummaryJsonString);
                }
                else
                {
                    // An unsuccessful response shows a zero balance and writes nothing to the
                    // cache.
                    BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : 0";
                }
            }
        }
        else
        {
            BalancePoints = AppResources.InternalCSPageTextBalancePoints + " : " + localObject.BalancePoints.ToString();
        }
    }

    /// <summary>
    /// Flattens every category's items into one list, stamping each item with its category's
    /// CategoryId and name. When viewmoreBtnVisibility is true, MoreBtnVisible is true only on each
    /// category's last item: with 3 items, itemCount reaches 3 on the third, which equals
    /// items.Count. When it is false, MoreBtnVisible keeps whatever value the item already has.
    /// </summary>
    private void GetDataByGroup(List<RewardCategory> rewardCategoryResponse, bool viewmoreBtnVisibility)
    {
        var rewardObject = new List<Rewards>();
        foreach (var rewardCategory in rewardCategoryResponse)
        {
            var itemCount = 0;
            foreach (var item in rewardCategory.items)
            {
                itemCount++;
                var itemObject = new Rewards();
                // itemObject now refers to the response's own item, so the assignments below
                // modify that item in place.
                itemObject = item;
                itemObject.CategoryId = rewardCategory.CategoryId;
                itemObject.name = rewardCategory.name;
                if (viewmoreBtnVisibility)
                {
                    itemObject.MoreBtnVisible = (rewardCategory.items.Count == itemCount);
                }

                rewardObject.Add(itemObject);
            }
        }

        // GroupBy keeps groups in the order each name first appears and merges categories sharing
        // a name into one group; replacing the whole collection raises a single change
        // notification.
        RewardCategories = new ObservableCollection<RewardCategoryList>(rewardObject.GroupBy(g => g.name).Select(g => new RewardCategoryList(g.Key, g.ToList())).ToList());
    }
    /// <summary>
    /// Re-runs the full load (cart count, category fetch, balance check) and returns before that
    /// asynchronous work finishes.
    /// </summary>
    private IObservable<Unit> ExecuteLoadComponentsCommand()
    {
        SetUIComponents();
        return Observable.Return(Unit.Default);
    }
    private IObservable<Unit> ExecuteCartCommand()
    {
        // Navigation is posted to the main thread, so the command completes before the cart page
        // is pushed.
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.CartPage(ProgramCode, UserName));
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// Same main-thread pattern, opening the notification page.
    /// </summary>
    private IObservable<Unit> ExecuteNotificationCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.NotificationPage());
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// Same main-thread pattern, opening the contact page.
    /// </summary>
    private IObservable<Unit> ExecuteHelpSupportCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.ContactUsPage());
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// Pops the current page from MainPage's navigation stack on the main thread.
    /// </summary>
    private IObservable<Unit> ExecuteBackRedirectCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// Mirrors the category load for the current SearchText. SearchText is cleared only after an OK
    /// response, and MoreBtnVisible is always set on each category's last item, as GetDataByGroup
    /// does with true. A non-OK status leaves both SearchText and RewardCategories unchanged, and
    /// exceptions are caught inside the posted action.
    /// </summary>
    private IObservable<Unit> ExecuteSearchRewardCommand()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                ServiceResponse rewardsCategoryResponse = await App.redeemService.GetRewardsSearch(SearchText);
                if (rewardsCategoryResponse.StatusCode == HttpStatusCode.OK)
                {
                    SearchText = string.Empty;
                    try
                    {
                        var result = JsonSerializer.Deserialize<RewardsData>(rewardsCategoryResponse.Content);
                        if (result.success)
                        {
                            var rewardObject = new List<Rewards>();
                            var rewardCategoryResponse = new List<RewardCategory>(result.values);
                            foreach (var rewardCategory in rewardCategoryResponse)
                            {
                                var itemCount = 0;
                                foreach (var item in rewardCategory.items)
                                {
                                    itemCount++;
                                    var itemObject = new Rewards();
                                    itemObject = item;
                                    itemObject.CategoryId = rewardCategory.CategoryId;
                                    itemObject.name = rewardCategory.name;
                                    itemObject.MoreBtnVisible = (rewardCategory.items.Count == itemCount);
                                    rewardObject.Add(itemObject);
                                }
                            }

                            RewardCategories = new ObservableCollection<RewardCategoryList>(rewardObject.GroupBy(g => g.name).Select(g => new RewardCategoryList(g.Key, g.ToList())).ToList());
                        }
                        else
                        {
                            var errorMessages = JsonSerializer.Deserialize<ErrorMessageResponse>(rewardsCategoryResponse.Content);
                            DependencyService.Get<IToast>().ShowToastMsg(errorMessages.error);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        return Observable.Return(Unit.Default);
    }
    /// <summary>
    /// Fetches one reward item using the program code from AppConstants.Profile, not ProgramCode.
    /// On success it opens RedeemPage with the response, UserName and ProgramCode; otherwise the
    /// service's error text is shown as a toast. Exceptions are caught.
    /// </summary>
    public async void GetRewardItemById(int id)
    {
        try
        {
            ServiceResponse rewardsItemResponse = await App.redeemService.GetRewardsItemById(AppConstants.Profile.values.programcode, id);
            if (rewardsItemResponse.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    var result = JsonSerializer.Deserialize<RewardItemResponse>(rewardsItemResponse.Content);
                    if (result.success)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.RedeemPage(result, UserName, ProgramCode));
                    }
                    else
                    {
                        var errorMessages = JsonSerializer.Deserialize<ErrorMessageResponse>(rewardsItemResponse.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorMessages.error);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Opens the catalogue page for the given category with this view model's ProgramCode and
    /// UserName; any exception from the push is caught.
    /// </summary>
    public async void GetRewardsByCategoryId(int categoryId)
    {
        try
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.RewardCataloguePage(ProgramCode, categoryId, UserName));
        }
        catch (Exception)
        {
        }
    }
}
