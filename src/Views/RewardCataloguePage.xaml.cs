/*
 * Code-behind for a reward catalogue page. It builds its view model from a program code, category
 * id and user name, then, while the page is active, binds view model properties and commands to
 * named controls. Tapping a catalogue item hands that item's id to the view model, and each
 * appearance refreshes the cart badge from a shared app-wide count.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class RewardCataloguePage
{

    public RewardCataloguePage(String programCode, int categoryId, String userName)
    {
        InitializeComponent();
        // The view model is assigned before WhenActivated, so it exists when the bindings below
        // attach to it.
        ViewModel = new RewardCatalogueViewModel(programCode, categoryId, userName);

        // Everything added to this disposable is released when the page deactivates and is bound
        // again on the next activation.
        this.WhenActivated((CompositeDisposable disposable) =>
        {
            /* Handle Bindings here */
            this.OneWayBind(ViewModel, x => x.RewardCatelogueItem, x => x.rewardcategory.ItemsSource)
                .DisposeWith(disposable);


            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
                .DisposeWith(disposable);

            // Bind is two-way, so text edited in balPoint is written back to BalancePoints.
            this.Bind(ViewModel, x => x.BalancePoints, x => x.balPoint.Text).DisposeWith(disposable);


            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command)
              .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command)
              .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.CartCommand, x => x.cart.Command)
              .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.SearchRewardCommand, x => x.searchReward.Command)
              .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.SearchText, x => x.searchtext.Text).DisposeWith(disposable);

            // The clear icon's visibility follows CleariconVisible, and tapping it runs
            // LoadComponentsCommand.
            this.Bind(ViewModel, x => x.CleariconVisible, x => x.cleartext.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.LoadComponentsCommand, x => x.cleartext.Command).DisposeWith(disposable);            

            this.Bind(ViewModel, x => x.NoRecordVisible, x => x.norecord.IsVisible).DisposeWith(disposable);

            // The balance stack and the search frame share one flag, so they are shown or hidden
            // together.
            this.Bind(ViewModel, x => x.BalanceAndSearchVisible, x => x.balstack.IsVisible).DisposeWith(disposable);

            this.Bind(ViewModel, x => x.BalanceAndSearchVisible, x => x.searchFrame.IsVisible).DisposeWith(disposable);


            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);


            this.Bind(ViewModel, x => x.CartCountVisible, x => x.cartFrame.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.CartCount, x => x.cartCount.Text).DisposeWith(disposable);

        });
    }
    

    void rewardcategory_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        // The as-cast yields null for items that are not RewardItem, and those taps are ignored.
        var item = e.Item as DormeDex.Models.RewardItem;
        if(item != null)
        {
            // Handle the item tap here
            ViewModel.GetRewardItemById(item.id);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The count is read on every appearance, not only at construction. A count of 3 shows "3"
        // with the badge visible, while 0 shows "0" with the badge hidden.
        ViewModel.CartCount = Constants.AppConstants.CartCount.ToString();
        ViewModel.CartCountVisible = Constants.AppConstants.CartCount > 0;
    }

    async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // The cart page is given the same program code and user name this page was built with.
        await Application.Current?.MainPage.Navigation.PushAsync(new CartPage(ViewModel.ProgramCode, ViewModel.UserName));
    }


}
