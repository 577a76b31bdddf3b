/*
 * Runs a bottom drawer menu that slides a panel between an open offset and a closed offset of 560,
 * and routes menu taps to pages. The view model's menus and logos are bound only while the view is
 * active. Three handlers open or close the drawer: a drag, a tap on the backdrop block and the
 * open button. They share the block's "expand"/"collapse" ClassId, the backdrop visibility and the
 * count toggle. Before leaving for a page or logging out, a tap first runs IsAddedCartItem, which
 * can ask to discard the current user's stored cart.
 */
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Text.Json;
using DormeDex.Constants;
using DormeDex.Controls;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class LandingMenuView : ReactiveContentView<BottomDrawerMenuViewModel>
{
    /// <summary>
    /// Holds the drag distance from the last Running update, because the Completed branch decides
    /// open or close from this stored value.
    /// </summary>
    double lastPanY;
    public ObservableCollection<Menu> menus = new();
    /// <summary>
    /// The slide runs in 1 ms, so the drawer jumps into place instead of animating.
    /// </summary>
    uint duration = 1;

    [Obsolete]
    double openY = Device.RuntimePlatform == "Android" ? 50 : 60;
    /// <summary>
    /// Set to false while a drag is running and back to true once it ends.
    /// </summary>
    bool isBackdropTapEnabled = true;
    /// <summary>
    /// Toggle for open_Clicked: 1 means the next press opens the drawer, and 2 means the next press
    /// closes it.
    /// </summary>
    int count = 1;
    public LandingMenuView()
	{
		InitializeComponent();
		this.ViewModel = new BottomDrawerMenuViewModel();
        // The bindings are disposed when the view deactivates and made again when it is next
        // activated.
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.Menus, x => x.menulist.ItemsSource).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.RoleLogo, x => x.rolelogo.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.MenuLogo, x => x.menulogo.Source).DisposeWith(disposable);
        });
    }


    async Task OpenDrawer()
    {
        // Awaits a single translation, so callers resume only after the panel has reached openY.
        await Task.WhenAll(new[]
          {
            moremenus.TranslateTo(0, openY, duration, Easing.SinIn)
        });
    }

    async Task CloseDrawer()
    {
        // Moves the panel down to a fixed offset of 560, no matter what the platform's open offset
        // is.
        await Task.WhenAll(new[]
          {           
            moremenus.TranslateTo(0,560,duration, Easing.SinIn)
        });
    }

    /// <summary>
    /// Only downward drags move the panel, measured from the open offset. For example, on Android a
    /// drag of 80 sets TranslationY to 130. An upward drag leaves the panel where it is.
    /// </summary>
    async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        if(e.StatusType == GestureStatus.Running) 
        {
            isBackdropTapEnabled = false;
            lastPanY = e.TotalY;
            if (e.TotalY > 0)
                moremenus.TranslationY = openY + e.TotalY;
        }
        else if(e.StatusType == GestureStatus.Completed)
        {
            // On release, a drag shorter than 110 snaps the panel back open. For example, a drag
            // of 100 reopens the drawer, while a drag of 150 collapses it and resets its state.
            if (lastPanY < 110)
                await OpenDrawer();
            else
            {
                moreBlk.ClassId = "collapse";
                moremenus.HeightRequest = 0;
                bgcolor.IsVisible = false;
                // Resetting count makes the next press of the open button open the drawer again.
                count = 1;
                await CloseDrawer();
            }
            isBackdropTapEnabled = true;
        }
    }

    async void TapGestureRecognizer_Tapped(System.Object sender, TappedEventArgs e)
    {
        // Chooses the action from the tapped grid's ClassId but updates moreBlk. Unlike
        // open_Clicked, this handler leaves HeightRequest and count unchanged.
        if ((sender as Grid).ClassId == "collapse")
        {
            moreBlk.ClassId = "expand";
            bgcolor.IsVisible = true;
            await OpenDrawer();
        }
        else
        {
            moreBlk.ClassId = "collapse";
            bgcolor.IsVisible = false;
            await CloseDrawer();
        }
    }

    /// <summary>
    /// Returns true when no cart is stored or the user agrees to discard it, and false when the
    /// user declines. The dialog appears whenever the key exists, even when the user has 0 items.
    /// </summary>
    public async Task<bool> IsAddedCartItem()
    {
        if (Preferences.Default.ContainsKey("CartItem"))
        {
            string CartItems = Preferences.Default.Get<string>("CartItem", string.Empty);
            List<Cart> CartItem = JsonSerializer.Deserialize<List<Cart>>(CartItems);

            // The msrdsr role matches cart entries against the stored redeem user, and every other
            // role matches against the login user name.
            string user = AppConstants.Profile.values.currentrole == "msrdsr" ? Preferences.Default.Get<string>("RedeemUser", string.Empty) : Preferences.Get("loginUserName", string.Empty);

            // Entries that belong to other users stay in the list and are written back.
            List<Cart> CartList = CartItem.Where(c => c.UserName == user).ToList();

            int count = CartList.Count;
            bool isConfirmed = await UserDialogs.Instance.ConfirmAsync(AppResources.BottomDrawerMenuYouhave + " " + count + " " + AppResources.BottomDrawerMenuitemsin +" "+ user+ " "+  AppResources.BottomDrawerMenuAreyousure, AppResources.BottomDrawerMenuAlert, AppResources.BottomDrawerMenuYes, AppResources.BottomDrawerMenuNo);
            if (isConfirmed)
            {
                foreach (var cart in CartList)
                {
                    CartItem.Remove(cart);
                }

                // When nothing is left, the key is removed instead of storing an empty list, so
                // the next check takes the fast path that returns true.
                if (CartItem.Count == 0)
                {
                    Preferences.Remove("CartItem");
                }
                else
                {
                    string cart = JsonSerializer.Serialize(CartItem);
                    Preferences.Default.Set<string>("CartItem", cart);
                }

            }
            return isConfirmed;
        }
        else
            return true;
    }

    /// <summary>
    /// Handles a tap on a submenu item. The item comes from the tapped grid's Settingsmenu context,
    /// and the program code comes from the parent Menu two levels up. Any exception is caught and
    /// ignored, so the tap then has no visible effect.
    /// </summary>
    async void Expand_Tapped(System.Object sender, TappedEventArgs e)
    {
        var expander = sender as Grid;
        var selectedmenu = expander.BindingContext as Settingsmenu;
        if (selectedmenu != null)
        {
            try
            {
                var cartitem = await IsAddedCartItem();
                if (cartitem)
                {
                    // Walks from the Repeater to its parent Grid to get the owning Menu. If either
                    // cast fails this value is null, and the following dereference is caught by
                    // the empty catch.
                    var emntcode = ((expander.Parent as Repeater)?.Parent as Grid)?.BindingContext as Menu;

                    if (selectedmenu.code == "dashboard")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new HomePage(emntcode.programcode));
                    }
                    else if (selectedmenu.code == "externallinks")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ViewWebsitePage(emntcode.programcode));
                    }
                    else if (selectedmenu.code == "program")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new ProgramDetailsPage(emntcode.programcode));
                    }
                    else if (selectedmenu.code == "enroll")
                    {
                        // Compares the program code in lower case to pick an enrollment page.
                        // Codes other than tmc, tmg and tmr navigate nowhere.
                        if (emntcode.programcode.ToLower() == "tmc")
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new EnrollRetailerPage(emntcode.programcode, AppConstants.LoginUserName));
                        }
                        else if (emntcode.programcode.ToLower() == "tmg")
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new EnrollMechanicPage(emntcode.programcode, AppConstants.LoginUserName));
                        }
                        else if (emntcode.programcode.ToLower() == "tmr")
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new EnrollReborerPage(emntcode.programcode, AppConstants.LoginUserName));
                        }
                    }
                    else if (selectedmenu.code == "dailyvisit")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new DailyVisitFormPage(emntcode.programcode, emntcode.menuRole));
                    }
                    else if (selectedmenu.code == "earnburn")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new EarnBurnHistoryPage(emntcode.programcode, AppConstants.LoginUserName));
                    }
                    else if (selectedmenu.code == "profile")
                    {
                        // The profile item shows a popup over the current page and does not push a
                        // page.
                        Application.Current.MainPage.ShowPopup(new EnterUserNamePopup(emntcode.programcode));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Handles a tap on a top-level menu item. If the tapped grid is marked "expand", the drawer
    /// closes before the item's action runs.
    /// </summary>
    async void Menu_Tapped(System.Object sender, TappedEventArgs e)
    {
        var gridmenu = sender as Grid;
        Menu selectedmenu = gridmenu.BindingContext as Menu;
        if (selectedmenu != null)
        {
            if (gridmenu.ClassId == "expand")
            {
                moreBlk.ClassId = "collapse";
                bgcolor.IsVisible = false;
                await CloseDrawer();
            }

            if (selectedmenu.code == "logout")
            {
                // Logout goes ahead only after the cart check passes. Local data is cleared only
                // when the server replies with HTTP OK and the body's success flag is true.
                var cartitem = await IsAddedCartItem();
                if (cartitem)
                {
                    ServiceResponse response = await App.loginService.Logout();
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Logout value = JsonSerializer.Deserialize<Logout>(response.Content);
                        if (value.success)
                        {
                            // Clearing every preference also removes any stored cart and user
                            // names, along with everything held in SecureStorage.
                            Preferences.Clear();
                            SecureStorage.Default.RemoveAll();
                            await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                            DependencyService.Get<IToast>().ShowToastMsg(AppResources.LandingMenuViewToastYouareLoggedout);
                        }
                    }
                }
            }
            else if (selectedmenu.code == "helpandsupport")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            }
            else if (selectedmenu.code == "externallinks")
            {
                // Top-level items take the program code from the stored profile, where submenu
                // items take it from their parent menu.
                await Application.Current.MainPage.Navigation.PushAsync(new ViewWebsitePage(AppConstants.Profile.values.programcode));
            }
            else if (selectedmenu.code == "settings")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new SettingsPage(selectedmenu.settingsmenu));

            }
            else if (selectedmenu.code == "program")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ProgramDetailsPage(AppConstants.Profile.values.programcode));
            }
            else if (selectedmenu.code == "earnburn")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new EarnBurnHistoryPage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
            }
        }
    }

    /// <summary>
    /// Toggles the drawer with count. When count is 1, the handler opens the drawer with a height
    /// of 300 and sets count to 2. On the next press, count is 2, so the second branch closes the
    /// drawer with a height of 0 and resets count to 1.
    /// </summary>
    async void open_Clicked(System.Object sender, EventArgs e)
    {
        if (count == 1)
        {
            moreBlk.ClassId = "expand";
            moremenus.HeightRequest = 300;
            bgcolor.IsVisible = true;
            await OpenDrawer();
            this.count++;
        }
        else if (count >= 1)
        {
            moreBlk.ClassId = "collapse";
            bgcolor.IsVisible = false;
            moremenus.HeightRequest = 0;
            await CloseDrawer();
            count = 1;

        }
    }
}
