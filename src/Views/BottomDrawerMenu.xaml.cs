/*
 * A bottom navigation bar for a MAUI page, bound to a ReactiveUI view model. It has five tab
 * blocks whose opacity marks the active one, and a sliding "more" drawer that lists menus from the
 * view model. Setting any of the four opacity properties lights its own block and dims the others
 * to 0.5. Four pieces of state describe whether the drawer is open: count, moreBlk.ClassId
 * ("expand"/"collapse"), moremenus.HeightRequest and bgcolor visibility; each open or close path
 * sets all four together. Tap handlers push pages chosen by menu code and current role, and some
 * first call IsAddedCartItem, which can clear the user's stored cart.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Text.Json;
using DormeDex.Constants;
using DormeDex.Controls;
using DormeDex.DependencyServices;
using DormeDex.Models;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using DormeDex.ViewModels;
using DormeDex.Resources.String;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Extensions;
using Element = Microsoft.Maui.Controls.Element;
using VisualElement = Microsoft.Maui.Controls.VisualElement;
using DependencyService = Microsoft.Maui.Controls.DependencyService;
using Menu = DormeDex.Models.Menu;
using Acr.UserDialogs;
using System.Collections.Generic;

namespace DormeDex.Views;

public partial class BottomDrawerMenu : ReactiveContentView<BottomDrawerMenuViewModel>
{
    	/// <summary>
    	/// Drawer toggle state: 1 means closed; open_Clicked sets it to 2 after opening, and every
    	/// close path puts it back to 1.
    	/// </summary>
    	int count = 1;
        /// <summary>
        /// Cleared while a pan gesture is running and set back to true once the pan completes.
        /// </summary>
        bool isBackdropTapEnabled = true;
        /// <summary>
        /// Last TotalY seen during a running pan; the Completed branch decides between reopening
        /// and closing from this stored value, not from the completion event.
        /// </summary>
        double lastPanY;
        /// <summary>
        /// Animation length in milliseconds passed to TranslateTo, so with 1 the drawer moves
        /// almost instantly.
        /// </summary>
        uint duration = 1;
        /// <summary>
        /// Vertical translation of the drawer when open: 50 on Android, 60 on every other platform.
        /// </summary>
        [Obsolete]
        double openY = Microsoft.Maui.Controls.Device.RuntimePlatform == "Android"
              ? 50
              : 60;

        /// <summary>
        /// Two-way bindable property; its change callback, not the getter or setter, moves the
        /// highlight to the home block.
        /// </summary>
        public static readonly BindableProperty HomeOpacityProperty =
            BindableProperty.Create(
                propertyName: nameof(HomeOpacity),
                returnType: typeof(double),
                declaringType: typeof(BottomDrawerMenu),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: HomeOpacityPropertyChanged);

        /// <summary>
        /// The change callback runs only when the stored value differs, so assigning the same value
        /// again leaves the blocks' opacities as they are.
        /// </summary>
        public double HomeOpacity
        {
            get => (double)GetValue(HomeOpacityProperty);
            set
            {
                SetValue(HomeOpacityProperty, value);
                OnPropertyChanged(nameof(HomeOpacity));
            }
        }

        /// <summary>
        /// The last property changed wins: for example, HomeOpacity = 1 gives homeBlk 1 while
        /// ScanBlk, RewardBlk, moreBlk and promotion all drop to 0.5, whatever their own properties
        /// still hold.
        /// </summary>
        private static void HomeOpacityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bottomDrawerMenu = bindable as BottomDrawerMenu;
            if (bottomDrawerMenu != null && newValue is double homeOpacity)
            {
                // Update the homeBlk opacity
                bottomDrawerMenu.homeBlk.Opacity = homeOpacity;

                // Set all other buttons' opacity back to 0.5
                var otherButtonsOpacity = 0.5;
                bottomDrawerMenu.ScanBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.RewardBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.moreBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.promotion.Opacity = otherButtonsOpacity;
            }
        }

        /// <summary>
        /// Same pattern as HomeOpacityProperty, highlighting ScanBlk instead.
        /// </summary>
        public static readonly BindableProperty ScanOpacityProperty =
            BindableProperty.Create(
                propertyName: nameof(ScanOpacity),
                returnType: typeof(double),
                declaringType: typeof(BottomDrawerMenu),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: ScanOpacityPropertyChanged);

        public double ScanOpacity
        {
            get => (double)GetValue(ScanOpacityProperty);
            set
            {
                SetValue(ScanOpacityProperty, value);
                OnPropertyChanged(nameof(ScanOpacity));
            }
        }

        /// <summary>
        /// Sets ScanBlk to the new value and the other four blocks to 0.5.
        /// </summary>
        private static void ScanOpacityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bottomDrawerMenu = bindable as BottomDrawerMenu;
            if (bottomDrawerMenu != null && newValue is double ScanOpacity)
            {
                // Update the ScanBlk opacity
                bottomDrawerMenu.ScanBlk.Opacity = ScanOpacity;

                // Set all other buttons' opacity back to 0.5
                var otherButtonsOpacity = 0.5;
                bottomDrawerMenu.homeBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.RewardBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.moreBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.promotion.Opacity = otherButtonsOpacity;
            }
        }

        /// <summary>
        /// Same pattern, highlighting RewardBlk.
        /// </summary>
        public static readonly BindableProperty RewardOpacityProperty =
            BindableProperty.Create(
                propertyName: nameof(RewardOpacity),
                returnType: typeof(double),
                declaringType: typeof(BottomDrawerMenu),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: RewardOpacityPropertyChanged);

        public double RewardOpacity
        {
            get => (double)GetValue(RewardOpacityProperty);
            set
            {
                SetValue(RewardOpacityProperty, value);
                OnPropertyChanged(nameof(RewardOpacity));
            }
        }

        /// <summary>
        /// Sets RewardBlk to the new value and the other four blocks to 0.5.
        /// </summary>
        private static void RewardOpacityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bottomDrawerMenu = bindable as BottomDrawerMenu;
            if (bottomDrawerMenu != null && newValue is double rewardOpacity)
            {
                // Update the RewardBlk opacity
                bottomDrawerMenu.RewardBlk.Opacity = rewardOpacity;

                // Set all other buttons' opacity back to 0.5
                var otherButtonsOpacity = 0.5;
                bottomDrawerMenu.homeBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.ScanBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.moreBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.promotion.Opacity = otherButtonsOpacity;
            }
        }

        /// <summary>
        /// Same pattern, highlighting the promotion block.
        /// </summary>
        public static readonly BindableProperty PromotionOpacityProperty =
            BindableProperty.Create(
                propertyName: nameof(PromotionOpacity),
                returnType: typeof(double),
                declaringType: typeof(BottomDrawerMenu),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: PromotionOpacityPropertyChanged);

        public double PromotionOpacity
        {
            get => (double)GetValue(PromotionOpacityProperty);
            set
            {
                SetValue(PromotionOpacityProperty, value);
                OnPropertyChanged(nameof(PromotionOpacity));
            }
        }

        /// <summary>
        /// Sets promotion to the new value and the other four blocks to 0.5.
        /// </summary>
        private static void PromotionOpacityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bottomDrawerMenu = bindable as BottomDrawerMenu;
            if (bottomDrawerMenu != null && newValue is double promotionOpacity)
            {
                // Update the promotion opacity
                bottomDrawerMenu.promotion.Opacity = promotionOpacity;

                // Set all other buttons' opacity back to 0.5
                var otherButtonsOpacity = 0.5;
                bottomDrawerMenu.homeBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.RewardBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.moreBlk.Opacity = otherButtonsOpacity;
                bottomDrawerMenu.ScanBlk.Opacity = otherButtonsOpacity;
            }
        }
        public ObservableCollection<Menu> menus = new ObservableCollection<Menu>();
        public BottomDrawerMenu()
    {
        InitializeComponent();
        // All five blocks start dimmed, so none is highlighted until one of the opacity properties
        // is set.
        homeBlk.Opacity = ScanBlk.Opacity = promotion.Opacity = RewardBlk.Opacity = moreBlk.Opacity = 0.5;
        ViewModel = new BottomDrawerMenuViewModel( );
        // The bindings exist only while the view is activated and are disposed together when it
        // deactivates.
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.Menus, x => x.menulist.ItemsSource).DisposeWith(disposable);	       
            this.OneWayBind(ViewModel, x => x.RoleLogo , x => x.rolelogo.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.MenuLogo, y => y.menulogo.Source).DisposeWith(disposable);
            // Two-way binding, so the view model's PromotionVisible and the promotion block's
            // IsVisible follow each other.
            this.Bind(ViewModel, x => x.PromotionVisible, y => y.promotion.IsVisible).DisposeWith(disposable);            
            
          });
    }

        /// <summary>
        /// Slides the drawer to the open translation openY over duration milliseconds; WhenAll
        /// around a single animation just awaits it.
        /// </summary>
        async Task OpenDrawer()
        {
            await Task.WhenAll(
                moremenus.TranslateTo(0, openY, duration, Easing.SinIn)
            );
        }

        /// <summary>
        /// Slides the drawer down to a translation of 560; callers clear HeightRequest and hide the
        /// backdrop alongside this call.
        /// </summary>
        async Task CloseDrawer()
        {
            await Task.WhenAll(
                moremenus.TranslateTo(0, 560, duration, Easing.SinIn)
            );
        }
 
        /// <summary>
        /// A downward drag moves the drawer with the finger; on release it either snaps back open
        /// or closes, depending on how far it was dragged.
        /// </summary>
        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Running)
            {
                isBackdropTapEnabled = false;
                lastPanY = e.TotalY;

                // Only positive TotalY (dragging down) moves the drawer, offset from openY; upward
                // drags leave it in place.
                if (e.TotalY > 0)
                {
                    moremenus.TranslationY = openY + e.TotalY;
                }
            }
            else if (e.StatusType == GestureStatus.Completed)
            {
                // Threshold in the pan's units: a last drag of 80 snaps back open, while 150
                // closes. A negative (upward) last value is also below 110, so the drawer reopens.
                if (lastPanY < 110)
                {
                    await OpenDrawer();
                }
                else
                {
                    // Same four-part reset as every other close path, so the next open_Clicked tap
                    // opens the drawer again.
                    moreBlk.ClassId = "collapse";
                    moremenus.HeightRequest = 0;
                    bgcolor.IsVisible = false;
                    count = 1;
                    await CloseDrawer();
                }

                isBackdropTapEnabled = true;
            }
        }
        /// <summary>
        /// Closes an expanded drawer first, then navigates by role: msrdsr goes to LandingPage, any
        /// other role to HomePage for the profile's program code.
        /// </summary>
        async void Home_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            if (moreBlk.ClassId == "expand")
            {
                moreBlk.ClassId = "collapse";
                moremenus.HeightRequest = 0;
                bgcolor.IsVisible = false;
                count = 1;
                await CloseDrawer();
            }
            if (AppConstants.Profile.values.currentrole == "msrdsr")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LandingPage());
                return;
            }
            await App.Current.MainPage.Navigation.PushAsync(new HomePage(AppConstants.Profile.values.programcode));
        }

        /// <summary>
        /// Handles taps on sub-items inside a menu entry. Navigation happens only if
        /// IsAddedCartItem returns true, meaning there is no stored cart or the user agreed to
        /// clear it.
        /// </summary>
        async void Expand_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
           
            var expander = sender as Grid;

            // The tapped Grid's binding context is the sub-item; if it is not a Settingsmenu, the
            // tap is ignored.
            var selectedmenu = expander.BindingContext as Settingsmenu;

            if (selectedmenu != null)
            {
              try
                {
                    if (await IsAddedCartItem())
                    {
                        // Walks up from the tapped Grid through its Repeater to the enclosing
                        // Grid, whose binding context is the parent Menu; that parent supplies
                        // programcode for every branch below.
                        var menu = ((expander.Parent as Repeater).Parent as Grid).BindingContext as Menu;

                        if (selectedmenu.code == "dashboard")
                        {
                            
                            await App.Current.MainPage.Navigation.PushAsync(new HomePage(menu.programcode));
                        }
                        else if (selectedmenu.code == "externallinks")
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new ViewWebsitePage(menu.programcode));
                        }
                        else if (selectedmenu.code == "program")
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new ProgramDetailsPage(menu.programcode));
                        }
                        else if (selectedmenu.code == "enroll")
                        {
                            // Enrollment page chosen by case-insensitive program code: tmc, tmg or
                            // tmr; any other code makes no navigation.
                            if (menu.programcode.ToLower() == "tmc")
                            {
                                await App.Current.MainPage.Navigation.PushAsync(new EnrollRetailerPage(menu.programcode, AppConstants.LoginUserName));
                                return;
                            }
                            if (menu.programcode.ToLower() == "tmg")
                            {
                                await App.Current.MainPage.Navigation.PushAsync(new EnrollMechanicPage(menu.programcode, AppConstants.LoginUserName));
                                return;
                            }
                            if (menu.programcode.ToLower() == "tmr")
                            {
                                await App.Current.MainPage.Navigation.PushAsync(new EnrollReborerPage(menu.programcode, AppConstants.LoginUserName));
                                return;
                            }

                        }
                        else if (selectedmenu.code == "earnburn")
                        {

                            await App.Current.MainPage.Navigation.PushAsync(new EarnBurnHistoryPage(menu.programcode, AppConstants.LoginUserName));
                        }
                        else if (selectedmenu.code == "profile")
                        {
                            // Opens a popup over the current page instead of pushing a page.
                            Application.Current.MainPage.ShowPopup(new EnterUserNamePopup(menu.programcode));
                        }
                        else if (selectedmenu.code == "dailyvisit")
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new DailyVisitFormPage(menu.programcode, menu.menuRole));
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Handles taps on top-level drawer entries, closing an expanded drawer before acting on
        /// the entry's code; codes not listed do nothing beyond that close.
        /// </summary>
        async void Menu_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            var menu = sender as Grid;

            var selectedmenu = menu.BindingContext as Menu;

            if (selectedmenu != null)
            {
                if (moreBlk.ClassId == "expand")
                {
                    moreBlk.ClassId = "collapse";
                    moremenus.HeightRequest = 0;
                    bgcolor.IsVisible = false;
                    count = 1;
                    await CloseDrawer();
                }
                if (selectedmenu.code == "logout")
                {
                    // Logout proceeds only if the cart check returns true.
                    if (await IsAddedCartItem())
                    {
                        var response = await App.loginService.Logout();
                        // A non-OK status or a false success flag leaves the user logged in, with
                        // no message.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            var jsonResult = JsonSerializer.Deserialize<Logout>(response.Content);

                            if (jsonResult.success)
                            {
                                // Clears all stored preferences (the cart included) and secure
                                // storage before showing the login page.
                                Microsoft.Maui.Storage.Preferences.Clear();
                                Microsoft.Maui.Storage.SecureStorage.Default.RemoveAll();
                                await Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                                DependencyService.Get<IToast>().ShowToastMsg(AppResources.BottomDrawerMenuLogOut);
                            }
                        }

                    }
                }
                else if (selectedmenu.code == "helpandsupport")
                {
                    await App.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
                }
                else if (selectedmenu.code == "externallinks")
                {
                    await App.Current.MainPage.Navigation.PushAsync(new ViewWebsitePage(AppConstants.Profile.values.programcode));
                }
                else if (selectedmenu.code == "settings")
                {
                    // Passes the entry's own settingsmenu list to the settings page.
                    await App.Current.MainPage.Navigation.PushAsync(new SettingsPage(selectedmenu.settingsmenu));
                }
                else if(selectedmenu.code == "main")
                {
                    await App.Current.MainPage.Navigation.PushAsync(new LandingPage());
                }
                else if(selectedmenu.code == "program")
                {
                    await App.Current.MainPage.Navigation.PushAsync(new ProgramDetailsPage(AppConstants.Profile.values.programcode));
                }
                else if(selectedmenu.code == "earnburn")
                {
                    await App.Current.MainPage.Navigation.PushAsync(new EarnBurnHistoryPage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName));
                }
            }
        }
        /// <summary>
        /// Returns true with no dialog when no "CartItem" preference exists. Otherwise it asks the
        /// user, returns their answer, and on Yes removes only the current user's entries. Callers
        /// treat false as "stay here".
        /// </summary>
        public  async Task<bool> IsAddedCartItem()
        {
            if (Microsoft.Maui.Storage.Preferences.Default.ContainsKey("CartItem"))
            {
                var cartlistString = Microsoft.Maui.Storage.Preferences.Default.Get("CartItem", string.Empty);
                // The stored list holds cart entries for all users; only those whose UserName
                // matches the current user are counted and removed.
                var CartItem = JsonSerializer.Deserialize<List<Cart>>(cartlistString);
                // For msrdsr the cart owner is the stored "RedeemUser"; for other roles it is
                // "loginUserName".
                var user = AppConstants.Profile.values.currentrole == "msrdsr" ? Preferences.Default.Get("RedeemUser", string.Empty) : Preferences.Get("loginUserName", string.Empty);
                var CartList = CartItem.Where(c => c.UserName == user).ToList();
                var cartcount = CartList.Count();
                // The dialog appears whenever the key exists, even when the count for this user is
                // 0.
                var res = await UserDialogs.Instance.ConfirmAsync(AppResources.BottomDrawerMenuYouhave + " " + cartcount.ToString() + " " + AppResources.BottomDrawerMenuitemsin + " " + user + " " + AppResources.BottomDrawerMenuAreyousure, AppResources.BottomDrawerMenuAlert, AppResources.BottomDrawerMenuYes, AppResources.BottomDrawerMenuNo);
                if (res)
                {
                    // Example: 3 stored items, 2 belonging to this user; on Yes those 2 are
                    // removed and the remaining 1 is saved back.
                    foreach (var val in CartList)
                    {
                        CartItem.Remove(val);
                    }

                    // An empty list removes the key, so the next call returns true without
                    // prompting.
                    if (CartItem.Count == 0)
                    {
                        Preferences.Remove("CartItem");
                    }
                    else
                    {
                        string jsonCartList = JsonSerializer.Serialize(CartItem);
                        Preferences.Default.Set("CartItem", jsonCartList);
                    }
                }
                return res;
            }
            return true;
        }

        /// <summary>
        /// Shows a loading indicator and refreshes AppConstants.LoginUserName from preferences. An
        /// msrdsr user gets an OTP popup tagged "Reward"; other roles get the rewards page.
        /// </summary>
        async void Reward_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                AppConstants.LoginUserName = Preferences.Get("loginUserName", string.Empty);
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    var popup = new OTPSubmissionPopup("Reward");
                    Application.Current.MainPage.ShowPopup(popup);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new RewardsCategoryPage(AppConstants.Profile.values.programcode , AppConstants.LoginUserName));
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                // Runs after the push completes, after the popup is shown, and after a caught
                // exception, so the indicator is always dismissed.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Refreshes the login name, shows loading, and pushes PromotionsPage for the profile's
        /// program code; the finally block hides the indicator.
        /// </summary>
        async void Promotions_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            try
            {
                AppConstants.LoginUserName = Preferences.Get("loginUserName", string.Empty);
                UserDialogs.Instance.ShowLoading("loading");
                await Application.Current.MainPage.Navigation.PushAsync(new PromotionsPage(AppConstants.Profile.values.programcode));
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// An msrdsr user gets an OTP popup tagged "Claim"; other roles get ClaimsPointPage with an
        /// empty third argument.
        /// </summary>
        async void QRcode_Tapped(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            try
            {
                AppConstants.LoginUserName = Preferences.Get("loginUserName", string.Empty);
                UserDialogs.Instance.ShowLoading("loading");
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    var popup = new OTPSubmissionPopup("Claim");
                    Application.Current.MainPage.ShowPopup(popup);
                    // Returning inside try still runs the finally block, so the loading indicator
                    // is hidden on the popup path too.
                    return;
                }
                await Application.Current.MainPage.Navigation.PushAsync(new ClaimsPointPage(AppConstants.Profile.values.programcode, AppConstants.LoginUserName, string.Empty));
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        
        /// <summary>
        /// Toggles the drawer by count: a first tap (count 1) expands it to height 300, shows the
        /// backdrop, slides it to openY and sets count to 2; the next tap collapses it and resets
        /// count to 1.
        /// </summary>
        async void open_Clicked(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            
            if (count == 1)
            {
                moreBlk.ClassId = "expand";
                moremenus.HeightRequest = 300;
                bgcolor.IsVisible = true;
                await OpenDrawer();
                count = count + 1;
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
