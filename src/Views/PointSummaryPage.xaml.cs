/*
 * Shows a point summary for a program code by wiring a ReactiveUI view model to the page's
 * buttons, notification counter and list, and reloads the summary when the date filter popup
 * reports a range. The constructor builds the view model from the program code; every binding and
 * the static event subscription are created on activation and disposed together on deactivation.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Resources.String;
using DormeDex.ViewModels;
using DormeDex.Views;

namespace DormeDex.Views;

public partial class PointSummaryPage : ReactiveContentPage<PointSummaryViewModel>
{
    public PointSummaryPage(string programCode)
    {
        try
        {
            InitializeComponent();
            ViewModel = new PointSummaryViewModel(programCode);
            this.WhenActivated(disposable =>
            {
                // The filter popup raises datehandler with the picked range; BackCall reloads points
                // from it. The handler is attached to the static event only while the page is active.
                DateFilterPopup.datehandler += BackCall;
                // Detaching on deactivation stops the static event from holding this page and
                // calling BackCall after the page has left.
                Disposable.Create(() => DateFilterPopup.datehandler -= BackCall).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.FilterCommand, x => x.filter.Command).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.EmptyPointVisible, x => x.emptyPointSummary.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.PointSummaryVisible, x => x.pointSummaryList.IsVisible).DisposeWith(disposable);
                // One view model flag drives the visibility of both pointSummaryList and
                // SummaryList, so they show and hide together.
                this.Bind(ViewModel, x => x.PointSummaryVisible, x => x.SummaryList.IsVisible).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.PointGrid, x => x.pointSummaryList.Content).DisposeWith(disposable);
            });
        }
        catch (Exception ex)
        {
        }
    }

    private void BackCall(object send, List<string> a)
    {
        if (a != null)
        {
            // The range is read as a[0] and a[1], so the list needs at least two entries; a null
            // list leaves the summary unchanged.
            ViewModel.GetPointSummary(a[0], a[1]);
        } 
    }
}
