/*
 * Code-behind for a ReactiveUI page that lists points history for the given program code. On
 * activation it binds the list, notification badge text and visibility (two-way) and three button
 * commands, disposing them on deactivation.
 */
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using DormeDex.Models;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class PromotionsPage : ReactiveContentPage<PromotionsPageViewModel>
{
    public  PromotionsPage(string programCode)
    {
        InitializeComponent();
        // The view model is set before WhenActivated so the bindings have a source once activation
        // runs.
        ViewModel = new PromotionsPageViewModel(programCode);
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.PointsHistory, x => x.pointsHistory.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
        });
     
    }

    private void pointsHistory_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        try
        {
            // Only EarnHistoryDatas items reach GetContestDetail; other tapped items do nothing,
            // and exceptions end here.
            if (e.Item is EarnHistoryDatas itemSelected)
            {
                ViewModel.GetContestDetail(itemSelected);
            }
        }
        catch (Exception)
        {
            
        }
    }

    protected override  void OnAppearing()
    {
        base.OnAppearing();
        // Called on every appearance, not only after construction.
        this.ViewModel!.SetUIComponents();
    }

}
