/*
 * Runs a password-change screen whose entry texts, error-label visibility, frame border colours,
 * notification badge and button commands stay in sync with an UpdatePasswordViewModel the
 * constructor creates. The bindings are made each time the page activates and are disposed
 * together when it deactivates. Focus events on the three entries go to matching view model
 * methods, and any exception is written to the console instead of escaping the event.
 */
using DormeDex.Services;
using DormeDex.ViewModels;
using DormeDex.Renderer;
using ReactiveUI.Maui;
using System.Reactive;
using System.Reactive.Disposables;
using System.Runtime;
using System;
using Microsoft.Maui.Animations;
using ReactiveUI;
using Microsoft.Maui.Controls;


namespace DormeDex.Views;

public partial class UpdatePasswordPage : ReactiveContentPage<UpdatePasswordViewModel>
{

    public UpdatePasswordPage()
    {
        // Creates the named controls, such as NewPasswordEntry, that the bindings below refer to.
        InitializeComponent();

        // Each page instance makes its own view model, so its state is not shared with other
        // pages.
        ViewModel = new UpdatePasswordViewModel();

        // Each binding joins the disposable group, so leaving the page removes all of them and
        // coming back adds them again without duplicates.
        this.WhenActivated(disposable =>
        {
            this.Bind(ViewModel, x => x.NewPassword, x => x.NewPasswordEntry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ConfirmPassword, x => x.ConfrimPasswordEntry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.CurrentPassword, x => x.currentPassword.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PasswordDisclaimerText, x => x.PasswordDisclaimer.Text).DisposeWith(disposable);
            // These two bindings target IsVisible, so the view model values decide whether the
            // error labels show.
            this.Bind(ViewModel, x => x.PasswordWrongEntryText, x => x.PasswordWrongEntry.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ConfrimPasswordWrongEntryText, x => x.ConfrimPasswordWrongEntry.IsVisible).DisposeWith(disposable);
            // The view model's OTPEntryFrame property sets the current-password frame's border
            // colour.
            this.Bind(ViewModel, x => x.OTPEntryFrame, x => x.currentPwdFrame.BorderColor).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NewPasswordEntryFrame, x => x.NewPasswordEntryFrame.BorderColor).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ConfrimPasswordEntryFrame, x => x.ConfrimPasswordEntryFrame.BorderColor).DisposeWith(disposable);
            // Commands bind one way because the view never writes a command back.
            this.OneWayBind(ViewModel, x => x.UpdatePasswordCommand, x => x.updatePwdBtn.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
        });

    }

    private void ConfrimPasswordEntry_Focused(object sender, FocusEventArgs e)
    {
        // An exception from the view model is logged rather than thrown out of the focus event.
        try
        {
            ViewModel.ExecuteFocusForChangePassword();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

    private void NewPasswordEntry_Focused(object sender, FocusEventArgs e)
    {
        try
        {
            ViewModel.ExecuteFocusForNewPassword();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }

    }
    private void OTPEntry_Focused(object sender, FocusEventArgs e)
    {
        try
        {
            ViewModel.ExecuteFocusOTP();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }

    }

}
