/*
 * Code-behind for a page built from a program code and user name; while active, it links the view
 * model's help, notification and back commands to buttons and syncs the notification badge.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class RedemptionHistoryPage
{

    public RedemptionHistoryPage(string programCode, string userName)
    {
        InitializeComponent();
        ViewModel = new RedemptionHistoryPageViewModel(programCode, userName);

        // Each binding is disposed with the activation's disposable, so it is removed when the
        // page deactivates and set up again on the next activation.
        this.WhenActivated(disposable =>
        {
            this.OneWayBind(ViewModel, x=>x.HelpSupportCommand,x=> x.helpsupport.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
                .DisposeWith(disposable);

            this.OneWayBind(ViewModel,x=>x.BackRedirectCommand,x=> x.Backbtn.Command)
                .DisposeWith(disposable);

            // Bind is two-way, unlike the command bindings above, so changes to the badge's Text
            // or IsVisible also flow back to the view model.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text)
                .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible)
                .DisposeWith(disposable);
        });
    }
}
