/*
 * Shows a checkout success screen whose view model is built from the constructor's three strings,
 * and binds the OK button and message label to it while the page is active.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class CheckOutSuccessPage : ReactiveContentPage<CheckOutSuccessViewModel>
{
	public CheckOutSuccessPage(string programcode, string username, string successmessage)
	{
		InitializeComponent();
		this.ViewModel = new CheckOutSuccessViewModel(programcode, username, successmessage);
		// These bindings are disposed when the page deactivates and are made again on each
		// activation.
		this.WhenActivated(disposable =>
		{
			this.OneWayBind(this.ViewModel, x => x.BackRedirectCommand, x => x.okBtn.Command).DisposeWith(disposable);
			this.Bind(this.ViewModel, x => x.SuccessMessage, x => x.successMessage.Text).DisposeWith(disposable);
		});

    }
}
