/*
 * Code-behind for a contact page. The constructor creates its own view model, and each activation
 * binds the contact list, three button commands and the notification badge. A tap on a contact
 * entry reads the phone number from the tapped Frame's ClassId and passes it to the view model to
 * place the call.
 */
using DormeDex.Resources.String;
using DormeDex.ViewModels;

using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;

using Color = Microsoft.Maui.Graphics.Color;
using Grid = Microsoft.Maui.Controls.Grid;
using Label = Microsoft.Maui.Controls.Label;
using ListView = Microsoft.Maui.Controls.ListView;
using TapGestureRecognizer = Microsoft.Maui.Controls.TapGestureRecognizer;

namespace DormeDex.Views;

public partial class ContactUsPage : ReactiveContentPage<ContactUsPageViewModel>
{
    public ContactUsPage()
    {


        InitializeComponent();

        // Set before WhenActivated so the bindings below have a view model to read from when the
        // page activates.
        ViewModel = new ContactUsPageViewModel();
        // The bindings are added to the activation's disposable and released on deactivation, so
        // repeated visits do not stack duplicate bindings.
        this.WhenActivated((disposable) => {
            this.OneWayBind(ViewModel, x => x.ContactDetails, x => x.contactUs.ItemsSource).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);

            //Notification Count
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);


        });
    }

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e) {

        try
        {
            // The number is carried in the Frame's ClassId. If the sender is not a Frame, the cast
            // yields null and reading ClassId throws, which the catch below absorbs.
            var helpNumber = (sender as Frame).ClassId;

            ViewModel.ExecuteHelpLineCall(helpNumber);
        }
        catch (Exception ex) {
            // Any failure, from the cast or from the call itself, is only written to the console,
            // and the tap has no other visible effect.
            Console.WriteLine(ex);        //Not mentioned any action
        }

    }
}
