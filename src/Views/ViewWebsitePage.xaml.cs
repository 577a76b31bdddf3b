/*
 * Code-behind that builds its own view model from a program code, then, while the page is active,
 * binds the view model's web source, three commands and notification badge to named controls.
 */
using ReactiveUI;
using DormeDex.ViewModels;
using DormeDex.Models;
using Microsoft.Maui.Controls;
using System.Reactive.Disposables;

namespace DormeDex.Views;

public partial class ViewWebsitePage : ReactiveUI.Maui.ReactiveContentPage<ViewWebsiteViewModel>
{
    public ViewWebsitePage(string programCode)
    {
        InitializeComponent();

        ViewModel = new ViewWebsiteViewModel(programCode);

        // The bindings are made on each activation and disposed on deactivation, so they don't
        // outlive the page's active period.
        this.WhenActivated(disposable =>
        {
            // Web Page & Indicator
            this.OneWayBind(ViewModel, x => x.Source, x => x.visitePageSrc.Source)
                .DisposeWith(disposable);

            // Commands
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
                .DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command)
                .DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command)
                .DisposeWith(disposable);

            // Notification
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text)
                .DisposeWith(disposable);
            // Like the count above, this is a two-way Bind, so a change to the badge's visibility
            // is written back to the view model.
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible)
                .DisposeWith(disposable);
        });
    }
}
