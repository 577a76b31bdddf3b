/*
 * Shows the shopping cart for a program code and user name, creating its own CartViewModel and,
 * each time the page activates, binding the view model's commands, points balance, cart list,
 * checkout state and notification and cart badges to the named controls. The bindings are added to
 * the activation's disposable so they are released when the page deactivates. Per-item buttons
 * find their Cart through the button's BindingContext and check quantity locally before handing
 * the item to the view model.
 */
using System.Reactive.Disposables;
using DormeDex.ViewModels;
using DormeDex.Models;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Constants;
using Acr.UserDialogs;

namespace DormeDex.Views;

public partial class CartPage : ReactiveContentPage<CartViewModel>
{
	public CartPage(string programCode, string userName)
	{
		InitializeComponent();

        // The view model is assigned before WhenActivated so the bindings below have a source when
        // activation runs.
        this.ViewModel = new CartViewModel(programCode, userName);

		this.WhenActivated((CompositeDisposable disposable) =>
		{
            this.OneWayBind(this.ViewModel,vm => vm.NotificationCommand, v => v.notification.Command).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.BalancePoints, v => v.balPoint.Text).DisposeWith(disposable);
            this.OneWayBind(this.ViewModel, vm => vm.HelpSupportCommand, v => v.helpsupport.Command).DisposeWith(disposable);


            this.OneWayBind(this.ViewModel, vm => vm.BackRedirectCommand, v => v.Backbtn.Command).DisposeWith(disposable);
            this.OneWayBind(this.ViewModel, vm => vm.ContinueShoppingCommand, v => v.shopping.Command).DisposeWith(disposable);
            this.OneWayBind(this.ViewModel, vm => vm.CheckoutCommand, v => v.checkoutBtn.Command).DisposeWith(disposable);
            this.OneWayBind(this.ViewModel, vm => vm.CartList, v => v.cartlist.ItemsSource).DisposeWith(disposable);
            // CheckOutBtnEnable drives both checkoutBlk and checkoutBtn, so the two always enable
            // together.
            this.Bind(this.ViewModel, vm => vm.CheckOutBtnEnable, v => v.checkoutBlk.IsEnabled).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.CheckOutBtnEnable, v => v.checkoutBtn.IsEnabled).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.CheckOutBtnOpacity, v => v.checkoutBtn.Opacity).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.NotificationCount, v => v.notificationCount.Text).DisposeWith(disposable);

            this.Bind(this.ViewModel, vm => vm.NotificationCountVisible, v => v.notificationCount.IsVisible).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.CartCountVisible, v => v.cartFrame.IsVisible).DisposeWith(disposable);
           
        });
	}

    private void decreaseitem_Clicked(object sender, EventArgs e)
    {
        var cartItem = (sender as Button).BindingContext as Cart;
        // The quantity is lowered first and checked afterwards: at quantity 1 it becomes 0, is put
        // back to 1, and an alert is shown without calling QuantityChange.
        cartItem.quantity = cartItem.quantity - 1;
        if (cartItem.quantity <= 0)
        {
            cartItem.quantity = 1;
            Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.CartPageAlertMinimumoneunit,
                        DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert,
                        DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
            return;
        }
        ViewModel.QuantityChange(cartItem, "decrease");
    }

    private void increaseitem_Clicked(object sender, EventArgs e)
    {
        var cartItem = (sender as Button).BindingContext as Cart;
        // Compares the item's points with BalancedPoint, which must be strictly greater: with 50
        // points per item and a balance of 50, the quantity stays unchanged and the alert is
        // shown.
        if (cartItem.points < ViewModel.BalancedPoint)
        {
            // The quantity is raised here before the view model is told about the change.
            cartItem.quantity = cartItem.quantity + 1;
            ViewModel.QuantityChange(cartItem, "increase");
        }
        else
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.CartViewModelAlertNotsufficientpoints,
                        DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert,
                        DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
        }
    }

    private void removeitem_Clicked(object sender, EventArgs e)
    {
        var cartItem = (sender as Button).BindingContext as Cart;
        ViewModel.RemoveCartItem(cartItem);
    }

    private void cartClear_Tapped(object sender, TappedEventArgs e)
    {
      ViewModel.RemoveAllCartItem();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.CartCount = AppConstants.CartCount.ToString();
        // The cart badge shows only when AppConstants.CartCount is above zero.
        ViewModel.CartCountVisible = AppConstants.CartCount > 0;
    }

}
