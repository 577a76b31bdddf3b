/*
 * Shows one selected notification by wrapping it in a view model and, while the page is active,
 * binding that model's back command, picture, texts and launch URL to the page's named controls.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class NotificationDetailPage : ReactiveContentPage<NotificationDetailViewModel>
{
    public NotificationDetailPage(notificationValueResponse selectionNotification)
    {
        InitializeComponent();
        // Each page builds its own view model from the notification passed in.
        ViewModel = new NotificationDetailViewModel(selectionNotification);

        // Bindings are created on each activation and disposed together on deactivation, so
        // repeated visits do not stack them.
        this.WhenActivated(disposable =>
        {
            // One-way, since the command only flows from the view model to the button.
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BigPicture, x => x.bigpicture.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BigPictureVisible, x => x.bigpicture.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotifyTitle, x => x.title.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SubTitle, x => x.subtitle.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Message, x => x.message.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.LaunchUrl, x => x.launchurl.Text).DisposeWith(disposable);
        });
    }
}
