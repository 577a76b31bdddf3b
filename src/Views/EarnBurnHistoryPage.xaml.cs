/*
 * Shows a points history list for one program code and user name, with a search box and drill-down
 * to a detail page. The constructor builds the view model and, on activation, binds its list,
 * notification badge and three commands to named controls, disposing those bindings on
 * deactivation. Tapping a row stores its user name and the program code in preferences, then
 * pushes the detail page.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using ReactiveUI;
using ReactiveUI.Maui;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class EarnBurnHistoryPage : ReactiveContentPage<EarnBurnHistoryPageViewModel>
{
    public string ProgramCode { get; set; }
    public string UserName { get; set; }
    public EarnBurnHistoryPage(string programCode, string userName)
    {
        InitializeComponent();

        ProgramCode = programCode;
        UserName = userName;

        // The view model is set before WhenActivated so the bindings already have a source when
        // activation runs.
        this.ViewModel = new EarnBurnHistoryPageViewModel(programCode, userName);


        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x => x.PointsHistory, x => x.pointsHistory.ItemsSource).DisposeWith(disposable);

            // This binding is two-way, so a change to the badge text also flows back into
            // NotificationCount.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
        });
    }

    private async void EarbBurnDetailClicked(object sender, EventArgs e)
    {
        // The tapped button's BindingContext is the row item taken from PointsHistory.
        Models.EarnBurnDatas item = (sender as Button)?.BindingContext as Models.EarnBurnDatas;

        Preferences.Set("EarnHistoryUserName", item.username);
        // The key named for a user role receives the program code.
        Preferences.Set("EarnHistoryUserRole", ProgramCode);

        await Application.Current.MainPage.Navigation.PushAsync(new EarnBurnDetailPage(ProgramCode, item.username));
    }

    private void SearhTextClicked(object sender, EventArgs e)
    {
        var searhdata = txtSearch.Text;
        string txt_GarageRetail = "";
        string txtsalesdate = "";
        string txttxnnos = "";

        // The page's program code and the search bar text are passed; the other two filters always go as empty strings.
        ViewModel.SearchTexted(ProgramCode, txtsalesdate, txt_GarageRetail, searhdata);


    }
}
