/*
 * Shows one reward item and adds it to a cart kept as JSON in Preferences, while tracking a
 * per-user points balance that is also stored there. The constructor copies display fields from
 * the reward and reads the user's starting balance from the "Accounts" key. It then calls
 * SetBalancePointsForCartItem without a deduction, so BalancePoints picks up any earlier
 * deductions kept under "AccountSummary", or seeds that key. ExecuteCartSubmitCommand checks the
 * profile status and the balance, increments or appends a cart line under "CartItem", deducts the
 * price, and then navigates to the catalogue. AppConstants.CartCount is shared state, and the
 * badge properties mirror it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class RedeemViewModel : ReactiveObject
    {
        #region proprties

        private string _brand;
        public string Brand
        {
            get => _brand;

            set => this.RaiseAndSetIfChanged(ref _brand, value);
        }

        private string _productName;
        public string ProductName
        {
            get => _productName;

            set => this.RaiseAndSetIfChanged(ref _productName, value);
        }

        private string _productCode;
        public string ProductCode
        {
            get => _productCode;

            set => this.RaiseAndSetIfChanged(ref _productCode, value);
        }

        /// <summary>
        /// Backing field for DisplayPoints, taken as text straight from the reward's displayPoints.
        /// </summary>
        private string _points;
        public string DisplayPoints
        {
            get => _points;

            set => this.RaiseAndSetIfChanged(ref _points, value);
        }

        private bool _originalShow;
        public bool OriginalShow
        {
            get => _originalShow;

            set => this.RaiseAndSetIfChanged(ref _originalShow, value);
        }

        private bool _emptyVisible;
        public bool EmptyVisible
        {
            get => _emptyVisible;

            set => this.RaiseAndSetIfChanged(ref _emptyVisible, value);
        }


        private string _orpoints;
        public string DisplayOrgPoints
        {
            get => _orpoints;

            set => this.RaiseAndSetIfChanged(ref _orpoints, value);
        }


        private string _savepoints;
        public string SavedPoints
        {
            get => _savepoints;

            set => this.RaiseAndSetIfChanged(ref _savepoints, value);
        }

        private string _prodcutImage;
        public string ProductImage
        {
            get => _prodcutImage;

            set => this.RaiseAndSetIfChanged(ref _prodcutImage, value);
        }

        private string _productDesc;
        public string ProductDesc
        {
            get => _productDesc;

            set => this.RaiseAndSetIfChanged(ref _productDesc, value);
        }

        /// <summary>
        /// Set from the reward's allowredeem flag in SetUIComponents.
        /// </summary>
        private bool _cartBtnEnable;
        public bool CartBtnEnable
        {
            get => _cartBtnEnable;

            set => this.RaiseAndSetIfChanged(ref _cartBtnEnable, value);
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

        /// <summary>
        /// CartCount and CartCountVisible are copied from AppConstants.CartCount each time the
        /// stored cart changes. They count cart lines, not quantities.
        /// </summary>
        private string _cartCount;
        public string CartCount
        {
            get => _cartCount;

            set => this.RaiseAndSetIfChanged(ref _cartCount, value);
        }

        private bool _cartCountVisible;
        public bool CartCountVisible
        {
            get => _cartCountVisible;

            set => this.RaiseAndSetIfChanged(ref _cartCountVisible, value);
        }

        #endregion

        #region commands
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> CartCommand { get; }
        /// <summary>
        /// Source of every product field and of the price used by CartPoints; the constructor
        /// dereferences RewardItem.values directly.
        /// </summary>
        public RewardItemResponse RewardItem { get; set; }
        /// <summary>
        /// Remaining balance for UserName after stored deductions. It is written only by
        /// SetBalancePointsForCartItem and checked against the price before each add.
        /// </summary>
        public int BalancePoints { get; set; }
        public string UserName { get; set; }
        public string ProgramCode { get; set; }
        /// <summary>
        /// Starting balance read from "Accounts". It is 0 when that key is empty, holds "[]", or
        /// has no entry for UserName. It seeds "AccountSummary" only when that key does not exist
        /// yet.
        /// </summary>
        public int OrgBalancePoints { get; set; }
        #endregion

        #region constructor


        /// <summary>
        /// Order matters: SetUIComponents must fill OrgBalancePoints before
        /// SetBalancePointsForCartItem runs, because a first-time seed of "AccountSummary" stores
        /// that value.
        /// </summary>
        public RedeemViewModel(RewardItemResponse reward, string userName, string programCode)
        {
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            CartCommand = ReactiveCommand.Create(() => { ExecuteCartCommand(); });

            RewardItem = reward;
            UserName = userName;
            ProgramCode = programCode;
            SetUIComponents();
            SetBalancePointsForCartItem(RewardItem.values, false);
        }

        void SetUIComponents()
        {
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0;
            CartCount = AppConstants.CartCount.ToString();
            CartCountVisible = AppConstants.CartCount > 0;
            Brand = RewardItem.values.brand;
            ProductName = RewardItem.values.productname;
            ProductCode = RewardItem.values.productcode;
            DisplayPoints = RewardItem.values.displayPoints;
            DisplayOrgPoints = RewardItem.values.displayOrgPoints;
            SavedPoints = RewardItem.values.SavedPoints;
            OriginalShow = RewardItem.values.OriginalShow;
            EmptyVisible = RewardItem.values.EmptyVisible;
            ProductImage = RewardItem.values.safeimageurl;
            ProductDesc = RewardItem.values.productdescription;
            CartBtnEnable = RewardItem.values.allowredeem;
            // A missing key yields string.Empty through the default argument.
            var balancestr = Preferences.Default.Get<string>("Accounts", string.Empty);
            OrgBalancePoints = 0;
            // An empty string and the literal "[]" both skip parsing and leave the balance at 0.
            if (balancestr != "[]" && !string.IsNullOrEmpty(balancestr))
            {
                // FirstOrDefault gives null when no entry matches UserName, so an empty summary
                // with a zero balance stands in for it.
                LocalAccountSummary balanceitems = System.Text.Json.JsonSerializer.Deserialize<List<LocalAccountSummary>>(balancestr).Where(o => o.Username == this.UserName).FirstOrDefault() ?? new LocalAccountSummary();
                OrgBalancePoints = balanceitems.BalancePoints;
            }
        }

        /// <summary>
        /// A profile Status other than 1 shows an alert and returns without touching the cart or
        /// navigating. Example: with BalancePoints 500 and originalpoints "300", the first tap adds
        /// the item and leaves 200; a second tap fails 200 &gt;= 300 and shows the not-sufficient
        /// alert.
        /// </summary>
        public async void ExecuteCartSubmitCommand()
        {
            if (AppConstants.Profile.values.Status != 1)
            {
                UserDialogs.Instance.Alert(Resources.String.AppResources.RedeemViewModelAlertYouarenot, Resources.String.AppResources.BottomDrawerMenuAlert, Resources.String.AppResources.CheckOutSuccessPageOk);
                return;
            }
            else
            {
                // Compares against the price that SetBalancePointsForCartItem deducts.
                if (BalancePoints >= CartPoints(RewardItem.values))
                {
                    List<Cart> CartItem = new List<Cart>();
                    // Each tap adds exactly one unit.
                    int quantity = 1;
                    // Without a "CartItem" key, AddNewCart writes a cart holding only this line.
                    if (Preferences.Default.ContainsKey("CartItem"))
                    {
                        var cartstr = Preferences.Default.Get("CartItem", string.Empty);
                        if (!string.IsNullOrEmpty(cartstr) || cartstr != "[]")
                        {
                            CartItem = System.Text.Json.JsonSerializer.Deserialize<List<Cart>>(cartstr);
                        }
                        // The badge is refreshed from the stored line count before this item is
                        // added. Incrementing an existing line does not change the count.
                        AppConstants.CartCount = CartItem.Count;
                        this.CartCount = AppConstants.CartCount.ToString();
                        this.CartCountVisible = AppConstants.CartCount > 0;

                        // Matches on product and user, as the increment below does.
                        if(CartItem.Any(x => x.productid == RewardItem.values.id && x.UserName == UserName))
                        {
                            // Select is used only for its side effect, and ToList forces it to
                            // run. It mutates the matching Cart objects inside CartItem, for
                            // example quantity 2 becomes 3, and the resulting list is discarded.
                            CartItem.Where(x => x.productid == RewardItem.values.id && x.UserName == UserName).Select(y => { y.quantity = y.quantity + quantity; return y; }).ToList();
                            var list = System.Text.Json.JsonSerializer.Serialize(CartItem);
                            Preferences.Default.Set("CartItem", list);
                            UserDialogs.Instance.Alert(Resources.String.AppResources.RedeemViewModelAlertItemquantity, Resources.String.AppResources.CheckOutSuccessPageSuccess, Resources.String.AppResources.CheckOutSuccessPageOk);
                            // The balance deduction follows the cart write in all three branches,
                            // so a failure while saving the cart leaves the balance untouched.
                            SetBalancePointsForCartItem(RewardItem.values, true);
                        }
                        else
                        {
                            AddExtraCart(CartItem, quantity);
                            SetBalancePointsForCartItem(RewardItem.values, true);
                        }
                    }
                    else
                    {
                        AddNewCart(CartItem, quantity);
                        SetBalancePointsForCartItem(RewardItem.values, true);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(Resources.String.AppResources.RedeemViewModelAlertNotsufficient, Resources.String.AppResources.BottomDrawerMenuAlert, Resources.String.AppResources.CheckOutSuccessPageOk);
                    return;
                }

            }
            // Reached only after a successful add, because both alert branches return first.
            await App.Current.MainPage.Navigation.PushAsync(new RewardCataloguePage(this.ProgramCode, RewardItem.values.categoryid,this.UserName));
        }
        /// <summary>
        /// The price a cart line costs: originalpoints when present, else points. Convert.ToInt32
        /// throws a FormatException on a non-numeric originalpoints string.
        /// </summary>
        private static int CartPoints(RewardItem values) => !string.IsNullOrEmpty(values.originalpoints) ? Convert.ToInt32(values.originalpoints) : values.points;

        /// <summary>
        /// With cartadded false this only reads the stored balance into BalancePoints; with true it
        /// subtracts CartPoints(values) and saves the result. Since the constructor's call seeds
        /// the "AccountSummary" key, later calls take the first branch. The seeding branch applies
        /// no deduction.
        /// </summary>
        private void SetBalancePointsForCartItem(RewardItem values,bool cartadded)
        {
            var list = new List<LocalAccountSummary>();
            LocalAccountSummary currentaccount = new LocalAccountSummary();
            if (Preferences.Default.ContainsKey("AccountSummary"))
            {
                var str = Preferences.Default.Get("AccountSummary", string.Empty);
                if (!string.IsNullOrEmpty(str) || str != "[]")
                {
                    list = System.Text.Json.JsonSerializer.Deserialize<List<LocalAccountSummary>>(str);
                    // If other users are stored but UserName is not, the balance starts at 0
                    // rather than at OrgBalancePoints.
                    currentaccount = list.Where(x => x.Username == this.UserName).FirstOrDefault() ?? new LocalAccountSummary();
                    if (cartadded)
                    {
                        int subcrateitempoints = CartPoints(values);
                        currentaccount.BalancePoints = currentaccount.BalancePoints - subcrateitempoints;
                    }
                    // Writes the new balance onto every entry whose Username matches. When none
                    // matches, nothing is written back, but BalancePoints still takes the computed
                    // value; for example, a price of 100 gives -100.
                    list.Where(x => x.Username == this.UserName).Select(x => { x.BalancePoints = currentaccount.BalancePoints; return x; }).ToList();
                    var AccountSummaryitem = System.Text.Json.JsonSerializer.Serialize(list);
                    Preferences.Default.Set("AccountSummary", AccountSummaryitem);
                }
            }
            else
            {
                var balancelist = new List<LocalAccountSummary>();
                currentaccount.Username = this.UserName;
                currentaccount.BalancePoints = OrgBalancePoints;
                balancelist.Add(currentaccount);
                var AccountSummaryitem = System.Text.Json.JsonSerializer.Serialize(balancelist);
                Preferences.Default.Set("AccountSummary", AccountSummaryitem);
            }
            BalancePoints = currentaccount.BalancePoints;
        }

        /// <summary>
        /// Appends a new line to the loaded cart, keeping every existing line, including lines for
        /// other users. It then sets the badge to the total line count and saves the whole list.
        /// </summary>
        private void AddExtraCart(List<Cart> CartItem, int quantity)
        {
            Cart cart = new Cart();
            // The line price is stored as a number via CartPoints, so a later change to the
            // reward's points does not affect lines already in the cart.
            cart.points = CartPoints(RewardItem.values);
            cart.productid = RewardItem.values.id;
            cart.productcode = RewardItem.values.productcode;
            cart.productname = RewardItem.values.productname;
            cart.brand = RewardItem.values.brand;
            cart.UserName = this.UserName;
            cart.imageurl = RewardItem.values.imageurl;
            cart.quantity = quantity;
            cart.addedon = DateTime.Now;
            CartItem.Add(cart);
            AppConstants.CartCount = CartItem.Count;
            this.CartCount = AppConstants.CartCount.ToString();
            this.CartCountVisible = AppConstants.CartCount > 0;
            var list = System.Text.Json.JsonSerializer.Serialize(CartItem);
            Preferences.Default.Set("CartItem", list);
            UserDialogs.Instance.Alert(Resources.String.AppResources.RedeemViewModelAlertItemadded, Resources.String.AppResources.CheckOutSuccessPageSuccess, Resources.String.AppResources.CheckOutSuccessPageOk);
        }

        /// <summary>
        /// Builds the cart from a new empty list, ignoring the contents of the list argument. The
        /// saved cart therefore holds just this line and the badge becomes 1.
        /// </summary>
        private void AddNewCart(List<Cart> CartItem, int quantity)
        {
            CartItem = new List<Cart>();
            Cart cart = new Cart();
            cart.points = CartPoints(RewardItem.values);
            cart.productid = RewardItem.values.id;
            cart.productcode = RewardItem.values.productcode;
            cart.productname = RewardItem.values.productname;
            cart.brand = RewardItem.values.brand;
            cart.UserName = this.UserName;
            cart.imageurl = RewardItem.values.imageurl;
            cart.quantity = quantity;
            // Stamped with local device time.
            cart.addedon = DateTime.Now;
            CartItem.Add(cart);
            AppConstants.CartCount = CartItem.Count;
            this.CartCount = AppConstants.CartCount.ToString();
            this.CartCountVisible = AppConstants.CartCount > 0;
            var list = System.Text.Json.JsonSerializer.Serialize(CartItem);
            Preferences.Default.Set("CartItem", list);
            UserDialogs.Instance.Alert(Resources.String.AppResources.RedeemViewModelAlertItemadded, Resources.String.AppResources.CheckOutSuccessPageSuccess, Resources.String.AppResources.CheckOutSuccessPageOk);
        }

        #endregion commands
        #region commands
        /// <summary>
        /// Same pattern as the other pages: the navigation is queued on the main thread and a
        /// completed observable is returned at once.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new NotificationPage());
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
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Opens the cart for this program and user, so CartPage receives the same identifiers that
        /// filter cart lines and balances here.
        /// </summary>
        private IObservable<Unit> ExecuteCartCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.Current.MainPage.Navigation.PushAsync(new CartPage(ProgramCode, UserName));
            });
            return Observable.Return(Unit.Default);
        }

        #endregion commands
    }
}
