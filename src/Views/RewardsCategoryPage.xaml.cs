/*
 * Shows the reward categories for one program and lets the user search, open items or categories,
 * and reach the cart. The constructor builds the view model from the program code and optional
 * user name, and on activation links the page's controls to its properties and commands. Tap and
 * click handlers pass the chosen reward's id or category id to the view model, and a tap opens the
 * cart page for the same program and user.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class RewardsCategoryPage : ReactiveContentPage<RewardsCategoryViewModel>
{
	public RewardsCategoryPage(string programCode, string userName = null)
	{
		InitializeComponent();
		// The view model is set before WhenActivated so the bindings below have a source when the
		// page activates.
		ViewModel = new RewardsCategoryViewModel(programCode, userName);
        // Each binding is added to the disposable set, so all of them are released when the page
        // deactivates.
        this.WhenActivated(disposable =>
        {
            try {
                this.OneWayBind(ViewModel, vm => vm.RewardCategories, v => v.rewardcategory.ItemsSource)
                .DisposeWith(disposable);
                this.OneWayBind(ViewModel, vm => vm.NotificationCommand, v => v.notification.Command)
                    .DisposeWith(disposable);
                // Bind is two-way, so the label and the view model's BalancePoints stay in step;
                // OneWayBind only pushes view model values to the control.
                this.Bind(ViewModel, vm => vm.BalancePoints, v => v.balPoint.Text)
                    .DisposeWith(disposable);
                this.OneWayBind(ViewModel, vm => vm.HelpSupportCommand, v => v.helpsupport.Command)
                    .DisposeWith(disposable);
                this.OneWayBind(ViewModel, vm => vm.BackRedirectCommand, v => v.Backbtn.Command)
                    .DisposeWith(disposable);
                this.OneWayBind(ViewModel, vm => vm.CartCommand, v => v.cart.Command)
                    .DisposeWith(disposable);
                this.OneWayBind(ViewModel, vm => vm.SearchRewardCommand, v => v.searchReward.Command)
                    .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.SearchText, v => v.searchtext.Text)
                    .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.CleariconVisible, v => v.cleartext.IsVisible)
                    .DisposeWith(disposable);
                // The clear icon runs LoadComponentsCommand.
                this.OneWayBind(ViewModel, vm => vm.LoadComponentsCommand, v => v.cleartext.Command)
                   .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.NotificationCount, v => v.notificationCount.Text)
                   .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.NotificationCountVisible, v => v.notificationCount.IsVisible)
                    .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.CartCountVisible, v => v.cartFrame.IsVisible)
                    .DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.CartCount, v => v.cartCount.Text)
                    .DisposeWith(disposable);
            }
            catch (Exception) {
               
            }
        });
	}    

    private void rewardcategory_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        var cc = e.Item as Rewards;      
        ViewModel.GetRewardItemById(cc.id);
    }

    private void viewmoreBtn_Clicked(object sender, EventArgs e)
    {
        // The button's BindingContext is the reward row it sits in, which identifies the category
        // whose "view more" was pressed.
        var menu = (sender as Button).BindingContext as Rewards;
        if (menu != null)
        {
            ViewModel.GetRewardsByCategoryId(menu.CategoryId);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // This runs every time the page shows, so cart changes made elsewhere appear on return;
        // with a count of 3 the badge reads "3" and is visible, with 0 it is hidden.
        ViewModel.CartCount = AppConstants.CartCount.ToString();
        ViewModel.CartCountVisible = AppConstants.CartCount > 0;
    }

    async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        await App.Current.MainPage.Navigation.PushAsync(new CartPage(ViewModel.ProgramCode, ViewModel.UserName));
    }
}
