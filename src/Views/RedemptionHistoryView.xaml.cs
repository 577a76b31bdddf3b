/*
 * Builds the redemption-history view model from a program code and user name, binds its points
 * history to the list while the view is active, and narrows that list as search text changes. The
 * identifiers come from saved preferences for one role and from the logged-in profile for every
 * other role.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Constants;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class RedemptionHistoryView : ReactiveContentView<RedemptionHistoryPageViewModel>
{
    public string UserName { get; set; }
    public string ProgramCode { get; set; }

    public RedemptionHistoryView()
    {
        InitializeComponent();

        // For the "msrdsr" role, identifiers are read from preferences saved under the
        // earn-history keys, defaulting to empty strings when a key is absent.
        if (AppConstants.Profile.values.currentrole == "msrdsr")
        {
            ProgramCode = Microsoft.Maui.Storage.Preferences.Get("EarnHistoryUserRole", string.Empty);
            UserName = Microsoft.Maui.Storage.Preferences.Get("EarnHistoryUserName", string.Empty);
        }
        else
        {
            ProgramCode = AppConstants.Profile.values.programcode;
            UserName = AppConstants.LoginUserName;
        }
        ViewModel = new RedemptionHistoryPageViewModel(ProgramCode, UserName);

        this.WhenActivated(disposable =>
        {
            // The binding is disposed when the view deactivates and rebuilt on each activation.
            this.OneWayBind(ViewModel, x => x.PointsHistory, x => x.pointsHistory.ItemsSource)
            .DisposeWith(disposable);
        });
    }

    void SearhTextClicked(System.Object sender, EventArgs e)
    {
    }

    private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
    {
        var ResourcelistData = ViewModel.PointsHistory.ToObservableCollection();
        pointsHistory.ItemsSource = ResourcelistData;
        // The match is a case-sensitive substring test, so empty search text matches every entry
        // and shows the whole history again.
        var SearchResults = ResourcelistData.Where(a => a.transactiondescription.Contains(e.NewTextValue));
        pointsHistory.ItemsSource = SearchResults;
    }
}
