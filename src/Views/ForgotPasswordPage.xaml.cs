/*
 * Lets a user request a one-time password, or move on to changing the password when one is already
 * in hand. While the page is active, it two-way binds its username and OrgCode entries to the view
 * model.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;

using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class ForgotPasswordPage : ReactiveContentPage<ForgotPasswordViewModel> {
	public ForgotPasswordPage() {
		InitializeComponent();
		ViewModel = new ForgotPasswordViewModel();
		// Bindings live only while the page is active and are disposed on deactivation.
		this.WhenActivated(disposable =>
		{
			this.Bind(
				ViewModel,
				x => x.userNameEntryText,
				x => x.userNameEntry.Text
			).DisposeWith(disposable);
            this.Bind(
				ViewModel,
				x => x.OrgCodeEntryText,
				x => x.OrgCodeEntry.Text
			).DisposeWith(disposable);
		});
	}

	private async void AlreadyHaveOtp_Clicked(object sender, EventArgs e) {
		try {
			// Navigation needs both fields; ChangePasswordPage takes the OrgCode first, then the
			// username.
			if (!string.IsNullOrEmpty(userNameEntry.Text) && !string.IsNullOrEmpty(OrgCodeEntry.Text)) {
                await Navigation.PushAsync(new ChangePasswordPage(OrgCodeEntry.Text, userNameEntry.Text));
            }
            else if (string.IsNullOrEmpty(userNameEntry.Text)) {
				Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.ForgotPasswordPageAlertUsernameis, DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert, DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
			}
            else if (string.IsNullOrEmpty(userNameEntry.Text) || string.IsNullOrEmpty(OrgCodeEntry.Text))
            {
                // Reached only when the username is filled but the OrgCode is empty, since an
                // empty username is caught above.
                Acr.UserDialogs.UserDialogs.Instance.Alert(DormeDex.Resources.String.AppResources.ForgotPasswordPageAlertPleaseenterboth, DormeDex.Resources.String.AppResources.BottomDrawerMenuAlert, DormeDex.Resources.String.AppResources.CheckOutSuccessPageOk);
            }
        }
		catch (Exception ex) {
			Console.WriteLine(ex);
		}
	}
    private void ReqOTPBtn_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The view model works from the bound entry values; any exception is only written to
            // the console.
            ViewModel.ExecuteReqOTP();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
}
