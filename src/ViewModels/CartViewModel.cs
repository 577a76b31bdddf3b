/*
 * Backs a per-user shopping cart screen whose rows and point balances live in device preferences
 * as JSON: the cart under "CartItem" holds rows for every user, and per-user balances sit under
 * "AccountSummary". The constructor loads the rows belonging to UserName and shows the current
 * balance. QuantityChange and RemoveCartItem then edit rows and move points between cart and
 * balance through SetBalancePoints, writing both keys back after each change. RemoveAllCartItem
 * drops one user's rows, chosen by role from preferences, and refreshes the balance from the
 * redeem service. The remaining commands only queue page navigation on the main thread.
 */
using Acr.UserDialogs;
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Resources.String;
using DormeDex.Views;
using DormeDex.Models.ServiceModel;
using System.Net;

namespace DormeDex.ViewModels
{
    public class CartViewModel: ReactiveObject
    {
        private string _balancepoints;
        /// <summary>
        /// Display text of the form label + " : " + balance, built by SetBalancePoints and
        /// SetEmptyBalancePoints; the numeric balance is kept separately in BalancedPoint.
        /// </summary>
        public string BalancePoints
        {
            get => _balancepoints;
            set => this.RaiseAndSetIfChanged(ref _balancepoints, value);
        }

        private ObservableCollection<Cart> _cartList;
        public ObservableCollection<Cart> CartList
        {
            get => _cartList;
            set => this.RaiseAndSetIfChanged(ref _cartList, value);
        }

        public bool _checkOutBtnEnable = false;
        /// <summary>
        /// Every path that changes CartList resets this flag: it is true when CartList has at least
        /// one row, and CheckOutBtnOpacity follows it, 1 when enabled and 0.5 when not.
        /// </summary>
        public bool CheckOutBtnEnable
        {
            get => _checkOutBtnEnable;
            set => this.RaiseAndSetIfChanged(ref _checkOutBtnEnable, value);
        }

        private double _checkOutBtnOpacity = 0;
        public double CheckOutBtnOpacity
        {
            get => _checkOutBtnOpacity;
            set => this.RaiseAndSetIfChanged(ref _checkOutBtnOpacity, value);
        }

        private string _notificationCount = default!;
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }

        private bool _notificationCountVisible = false;
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }

        private string _cartCount = default!;
        public string CartCount
        {
            get => _cartCount;
            set => this.RaiseAndSetIfChanged(ref _cartCount, value);
        }

        private bool _cartCountVisible = false;
        public bool CartCountVisible
        {
            get => _cartCountVisible;
            set => this.RaiseAndSetIfChanged(ref _cartCountVisible, value);
        }

        /// <summary>
        /// Numeric balance of the stored summary for UserName; it is updated only when an
        /// "AccountSummary" entry was read, so without one it keeps its previous value.
        /// </summary>
        public int BalancedPoint { get; set; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> ContinueShoppingCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckoutCommand { get; }

        public string UserName { get; set; }

        public string ProgramCode { get; set; }


        /// <summary>
        /// Every user's cart rows as last loaded from preferences; CartList holds only the rows for
        /// UserName, which is why saves serialize this list and not CartList.
        /// </summary>
        private List<Cart> CartItem { get; set; }

        /// <summary>
        /// ProgramCode and UserName must be assigned before SetUIComponents runs, because loading
        /// filters the stored rows by UserName and the balance lookup matches on it.
        /// </summary>
        public CartViewModel(string programCode, string userName)
        {
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            ContinueShoppingCommand = ReactiveCommand.Create(() => { ExecuteContinueShoppingCommand(); });
            CheckoutCommand = ReactiveCommand.Create(() => { ExecuteCheckoutCommand(); });
            CartList = new ObservableCollection<Cart>();
            CartItem = new List<Cart>();

            ProgramCode = programCode;
            UserName = userName;
            SetUIComponents();
        }

        /// <summary>
        /// Builds the initial screen state from AppConstants and preferences; it runs once, from
        /// the constructor.
        /// </summary>
        private void SetUIComponents()
        {
            CheckOutBtnOpacity = 1;
            NotificationCount = AppConstants.NotificationCount.ToString();
            // The badge is shown only for a positive count, so a count of 0 keeps it hidden even
            // though its text reads "0".
            NotificationCountVisible = AppConstants.NotificationCount > 0 ? true : false;

            if (Preferences.Default.ContainsKey("CartItem") == true)
            {
                string cart = Preferences.Default.Get("CartItem", string.Empty);
                if(!string.IsNullOrEmpty(cart) || cart != "[]")
                {
                    CartItem = JsonSerializer.Deserialize<List<Cart>>(cart);
                    // Only rows whose UserName equals this view model's user reach the screen; for
                    // example, stored rows for users A, B and A give user A a list of two.
                    CartList = new ObservableCollection<Cart>(CartItem.Where(c => c.UserName == UserName).ToList());
                }
            }
            // With no change requested, SetBalancePoints only reads the stored balance and
            // refreshes BalancePoints and BalancedPoint, saving nothing.
            SetBalancePoints(0, false, string.Empty);
            CheckOutBtnEnable = CartList.Count > 0 ? true : false;
            CheckOutBtnOpacity = CheckOutBtnEnable ? 1 : 0.5;
            // The shared AppConstants.CartCount holds the number of rows shown here, and the badge
            // is visible only when it is above 0.
            AppConstants.CartCount = CartList.Count;
            CartCount = "X";
            CartCountVisible = AppConstants.CartCount > 0 ? true : false;
        }

        /// <summary>
        /// Adjusts the stored balance for one user: "increase" spends points, any other text
        /// refunds them. With a balance of 500 and points 120, "increase" leaves 380 and "decrease"
        /// leaves 620. Returns false when the spend is refused.
        /// </summary>
        private bool SetBalancePoints(int points,bool Ischange, string quantityadded)
        {
            // When the key is absent, currentaccount stays a new summary, so the display falls
            // back to a balance of 0 and BalancedPoint is left unchanged.
            var hasAccounts = Preferences.Default.ContainsKey("AccountSummary");
            List<LocalAccountSummary> accounts = new List<LocalAccountSummary>();
            LocalAccountSummary currentaccount = new LocalAccountSummary();
            if (hasAccounts)
            {
                string analytics = Preferences.Default.Get("AccountSummary", string.Empty);
                if (!string.IsNullOrEmpty(analytics) || analytics != "[]")
                {
                    accounts = JsonSerializer.Deserialize<List<LocalAccountSummary>>(analytics);
                    // FirstOrDefault gives null when no saved summary matches UserName, so an empty
                    // summary with a zero balance stands in for it.
                    currentaccount = accounts.Where(x => x.Username == UserName).FirstOrDefault() ?? new LocalAccountSummary();
                    if (Ischange)
                    {
                        if (quantityadded == "increase")
                        {
                            // A spend larger than the balance is refused before anything is saved:
                            // with a balance of 100 and points 120, the user sees an alert and the
                            // method returns false.
                            if ((currentaccount.BalancePoints) < (points))
                            {
                                UserDialogs.Instance.Alert(Resources.String.AppResources.CartViewModelAlertNotsufficientpoints, Resources.String.AppResources.BottomDrawerMenuAlert, Resources.String.AppResources.CheckOutSuccessPageOk);
                                return false;
                            }
                            currentaccount.BalancePoints -= points;

                        }
                        else
                        {
                            currentaccount.BalancePoints += (points);
                        }
                        //re calculate point based on quantity change

                        accounts.Where(x => x.Username == UserName).Select(x => { x.BalancePoints = currentaccount.BalancePoints; return x; }).ToList();
                        // The ToList on the query just above is what runs its Select, copying the
                        // new balance onto every row for UserName before the list is saved back.
                        analytics = JsonSerializer.Serialize<List<LocalAccountSummary>>(accounts);
                        Preferences.Default.Set("AccountSummary", analytics);
                    }

                    BalancedPoint = currentaccount.BalancePoints;
                }
            }
            // A balance of 0 or below is shown as 0: a stored 380 gives the label followed by " :
            // 380", and a stored -5 gives " : 0".
            BalancePoints = currentaccount.BalancePoints > 0 ? Resources.String.AppResources.InternalCSPageTextBalancePoints + " : " + currentaccount.BalancePoints.ToString() : Resources.String.AppResources.InternalCSPageTextBalancePoints + " : 0";
            return true;
        }

        /// <summary>
        /// Each navigation command posts its work to the main thread and returns a completed Unit
        /// at once, so the command finishes before the page push or pop does.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current!.MainPage!.Navigation.PushAsync(new NotificationPage());
            });

            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteCheckoutCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The checkout page receives the same program code and user name this cart was
                // opened with.
                await Application.Current!.MainPage!.Navigation.PushAsync(new CheckOutPage(ProgramCode,UserName));
            });

            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current!.MainPage!.Navigation.PushAsync(new ContactUsPage());
            });

            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pops the current page, returning to whatever page pushed the cart.
                await Application.Current!.MainPage!.Navigation.PopAsync();
            });

            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteContinueShoppingCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                await Application.Current!.MainPage!.Navigation.PushAsync(new RewardsCategoryPage(ProgramCode, UserName));
            });

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Applies a one-unit quantity change made on a row. The row's new quantity goes into
        /// CartList, and then one unit's points are spent ("increase") or refunded (any other
        /// text). If the spend is refused, the row's quantity is lowered by one and nothing is
        /// saved. Exceptions are swallowed, so a failure leaves the state wherever it stopped.
        /// </summary>
        public void QuantityChange(Cart selectedcart, string quantityadded)
        {
            if (selectedcart != null)
            {
                try
                {
                    // The Select writes the selected quantity onto the CartList row with the same
                    // productid; FirstOrDefault gives null when no row has that productid.
                    Cart cartitem = CartList.Where(c => c.productid == selectedcart.productid).Select(c => { c.quantity =selectedcart.quantity; return c; }).FirstOrDefault();
                    // DynamicData's Replace puts cartitem at the position of selectedcart in the
                    // bound collection.
                    CartList.Replace(selectedcart, cartitem);

                    // Only one unit's points are moved per call: with points 40, "increase" takes
                    // 40 from the balance and "decrease" returns 40, whatever the row's total
                    // quantity.
                    int points = (selectedcart.points);
                    if (!SetBalancePoints(points, true, quantityadded))
                    {
                        selectedcart.quantity = selectedcart.quantity - 1;
                        CartList.Replace(selectedcart, selectedcart);
                        return;
                    }
                    // All users' rows are serialized here, so other users' saved carts are kept.
                    string json = JsonSerializer.Serialize(CartItem);
                    Preferences.Set("CartItem", json);
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes one row from both CartList and the stored cart,
        /// refunds its full points and refreshes the checkout and badge state. It is async void, so
        /// callers cannot await it and its exceptions are not returned to them.
        /// </summary>
        public async void RemoveCartItem(Cart selectedcart)
        {
            if (selectedcart != null)
            {
                bool answer = await UserDialogs.Instance.ConfirmAsync(AppResources.CartPageThiswillRemovethisItemfromCart, AppResources.CartPageAreyouSure, AppResources.BottomDrawerMenuYes, AppResources.BottomDrawerMenuNo);
                if (answer)
                {
                    // templist is the same collection instance as CartList, so the row is removed
                    // from the bound collection itself.
                    ObservableCollection<Cart> templist = CartList;
                    templist.Remove(selectedcart);
                    CartList = templist;

                    CartItem.Remove(selectedcart);
                    string json = JsonSerializer.Serialize(CartItem);
                    Preferences.Set("CartItem", json);

                    // The refund covers every unit of the row: 50 points at quantity 3 gives 150
                    // back to the balance.
                    int points = (selectedcart.points) * (selectedcart.quantity);
                    SetBalancePoints(points, true,"decrease");
                    CheckOutBtnEnable = CartList.Count > 0 ? true : false;
                    CheckOutBtnOpacity = CheckOutBtnEnable ? 1 : 0.5;
                    AppConstants.CartCount = CartList.Count;
                    CartCountVisible = AppConstants.CartCount > 0 ? true : false;
                }
            }
        }

        /// <summary>
        /// After confirmation, removes every stored row for one user and resets the screen to an
        /// empty cart. The user comes from preferences and not from UserName: "RedeemUser" when the
        /// profile's current role is "msrdsr", "loginUserName" otherwise.
        /// </summary>
        public async void RemoveAllCartItem()
        {
            bool answer = await UserDialogs.Instance.ConfirmAsync(AppResources.CartPageAllyourCartitemsRemoved, AppResources.CartPageAreyouSure, AppResources.BottomDrawerMenuYes, AppResources.BottomDrawerMenuNo);
            if (answer){
                string json = Preferences.Default.Get("CartItem", string.Empty);
                // The stored cart is read afresh here instead of using CartItem, and an empty
                // value yields an empty list.
                List<Cart> cartItem = string.IsNullOrEmpty(json) ? new List<Cart>() : JsonSerializer.Deserialize<List<Cart>>(json);
            var user = AppConstants.Profile.values.currentrole == "msrdsr" ? Preferences.Default.Get("RedeemUser", string.Empty) : Preferences.Get("loginUserName", string.Empty);

            // ToList takes a snapshot of the matching rows first, so removing them from cartItem
            // inside the loop does not change the sequence being enumerated.
            foreach (var car in cartItem.Where(c=>c.UserName == user).ToList())
            {
                cartItem.Remove(car);
            }
            // When no rows from other users remain, the key is removed instead of storing an empty
            // array.
            if (cartItem.Count == 0)
            {
                Preferences.Remove("CartItem");
            }
            else
            {
                Preferences.Set("CartItem", JsonSerializer.Serialize(cartItem));
            }
            CheckOutBtnEnable = false;
                AppConstants.CartCount = 0;
                CartCountVisible = false;
                CheckOutBtnOpacity = 0.5;
                CartList = new ObservableCollection<Cart>();
                // Called without await, so the balance refresh from the service completes after
                // this method has already returned.
                SetEmptyBalancePoints();
            }
        }
        /// <summary>
        /// Reloads the balance from the redeem service and writes it both to BalancePoints and to
        /// the stored summary for UserName. It does anything only when an "AccountSummary" key
        /// exists, and any exception, including a failed request, is only written to the console.
        /// </summary>
        private async void SetEmptyBalancePoints()
        {
            try
            {
                var hasAccounts = Preferences.Default.ContainsKey("AccountSummary");
                List<LocalAccountSummary> accounts = new List<LocalAccountSummary>();
                LocalAccountSummary currentaccount = new LocalAccountSummary();
                if (hasAccounts)
                {
                    string analytics = Preferences.Default.Get("AccountSummary", string.Empty);
                    if (!string.IsNullOrEmpty(analytics) || analytics != "[]")
                    {
                        accounts = JsonSerializer.Deserialize<List<LocalAccountSummary>>(analytics);
                        currentaccount = accounts.Where(x => x.Username == UserName).FirstOrDefault();
                        // The service's answer, not the locally stored value, becomes the new
                        // balance; a non-OK status or an unsuccessful response leaves both the
                        // display and storage unchanged.
                        var result = await App.redeemService.GetAccountSummary(ProgramCode, UserName);
                        if (result.StatusCode == HttpStatusCode.OK)
                        {
                            AccountSummary acctData = JsonSerializer.Deserialize<AccountSummary>(result.Content);
                            if (acctData.success)
                            {
                                BalancePoints = Resources.String.AppResources.InternalCSPageTextBalancePoints + " : " + acctData.values.BalancePoints;
                                // ToList runs the Select so the matching rows receive the service
                                // balance, converted to an int with Convert.ToInt32, before they
                                // are saved.
                                accounts.Where(x => x.Username == UserName).Select(x => { x.BalancePoints = Convert.ToInt32(acctData.values.BalancePoints); return x; }).ToList();
                                analytics = JsonSerializer.Serialize<List<LocalAccountSummary>>(accounts);
                                Preferences.Default.Set("AccountSummary", analytics);
                            }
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
