/*
 * Shows one reward item for redemption and keeps its controls in sync with a RedeemViewModel built
 * from the constructor arguments. The bindings are created each time the page activates and are
 * disposed when it deactivates. Each time the page appears, the cart badge is refreshed from the
 * shared static AppConstants.CartCount. Tapping the cart pushes a CartPage onto the main page's
 * navigation stack.
 */
using System;
using System.Reactive.Disposables;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class RedeemPage : ReactiveContentPage<RedeemViewModel>
{
    public RedeemPage(RewardItemResponse values, string userName, string programCode)
    {
        InitializeComponent();
        // The view model must exist before WhenActivated runs so the bindings have a source.
        ViewModel = new RedeemViewModel(values, userName, programCode);
        this.WhenActivated(disposable =>
        {
            this.Bind(ViewModel, x => x.Brand, x => x.brand.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProductName, x => x.category.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProductCode, x => x.code.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.DisplayPoints, x => x.displaypoints.Text).DisposeWith(disposable);
            // DisplayPoints fills two labels, and OriginalShow and EmptyVisible decide which of
            // them is visible.
            this.Bind(ViewModel, x => x.DisplayPoints, x => x.displayemptyorgpoints.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OriginalShow, x => x.displaypoints.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EmptyVisible, x => x.displayemptyorgpoints.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.DisplayOrgPoints, x => x.displayoriginalpoints.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SavedPoints, x => x.savedpoints.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProductImage, x => x.productImage.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProductDesc, x => x.productDesc.Text).DisposeWith(disposable);
            // Commands are bound one way because the view only reads them.
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.CartCommand, x => x.cart.Command).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.CartBtnEnable, x => x.cartBtnBlck.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.CartCountVisible, x => x.cartFrame.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.CartCount, x => x.cartCount.Text).DisposeWith(disposable);

        });
    }
    private void cartBtn_Clicked(object sender, EventArgs e)
    {
        // The click handler calls the view model's submit method directly instead of going through
        // a bound command.
        ViewModel.ExecuteCartSubmitCommand();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The count is read again on every appearance, so changes made on other pages show when
        // the user returns. For example, a count of 0 gives the text "0" and hides cartFrame.
        ViewModel.CartCount = Constants.AppConstants.CartCount.ToString();
        ViewModel.CartCountVisible = Constants.AppConstants.CartCount > 0;
    }

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // The cast requires MainPage to be a NavigableElement. The program code and user name are
        // passed on from the view model.
        await ((NavigableElement)Application.Current.MainPage).Navigation.PushAsync(new CartPage(ViewModel.ProgramCode, ViewModel.UserName));
    }
}
