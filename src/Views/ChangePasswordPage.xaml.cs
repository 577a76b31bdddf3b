/*
 * Shows a change-password form whose fields are bound both ways to a ChangePasswordViewModel built
 * from the orgCode and userMobileNumber passed in. The bindings exist only while the page is
 * active. Focus and submit events are forwarded to the view model, and any exception they raise is
 * written to the console rather than shown or rethrown.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.ViewModels;
using System.Reactive.Disposables;
using DormeDex.Resources.String;
using Microsoft.Maui.Graphics;


namespace DormeDex.Views;

public partial class ChangePasswordPage : ReactiveContentPage<ChangePasswordViewModel>
{
	public ChangePasswordPage(string orgCode, string userMobileNumber)
	{
		InitializeComponent();
		// ViewModel is set before activation so the bindings below have a source.
		ViewModel = new ChangePasswordViewModel(orgCode, userMobileNumber);
		// Each binding is added to disposable, so all of them are removed when the page
		// deactivates and created again on the next activation.
		this.WhenActivated(disposable =>
		{
				this.Bind(ViewModel,
					x => x.OTPEntryText,
					x => x.OTPEntry.Text)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.NewPasswordEntryText,
					x => x.NewPasswordEntry.Text)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.ConfrimPasswordEntryText,
					x => x.ConfrimPasswordEntry.Text)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.PasswordDisclaimerText,
					x => x.PasswordDisclaimer.Text)
					.DisposeWith(disposable);
				// From here on, view model values set the visibility of the error labels and the
				// border colours of the frames, not text.
				this.Bind(ViewModel,
					x => x.PasswordWrongEntryText,
					x => x.PasswordWrongEntry.IsVisible)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.ConfrimPasswordWrongEntryText,
					x => x.ConfrimPasswordWrongEntry.IsVisible)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.OTPEntryFrame,
					x => x.OTPEntryFrame.BorderColor)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.NewPasswordEntryFrame,
					x => x.NewPasswordEntryFrame.BorderColor)
					.DisposeWith(disposable);
				this.Bind(ViewModel,
					x => x.ConfrimPasswordEntryFrame,
					x => x.ConfrimPasswordEntryFrame.BorderColor)
					.DisposeWith(disposable);
		});
	}

	[Obsolete]
	private void Submit_Clicked(object sender, EventArgs e)
	{
		try
		{
			// Focus leaves the confirm field before the change request runs.
			ConfrimPasswordEntry.Unfocus();
			ViewModel.ExecuteChangePassword();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
		}
	}

	/// <summary>
	/// Each Focused handler tells the view model which field has just gained focus.
	/// </summary>
	private void ConfrimPasswordEntry_Focused(object sender, FocusEventArgs e)
	{
		try
		{
			ViewModel.ExecuteFocusForChangePassword();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
		}
	}


	[Obsolete]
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

	[Obsolete]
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
