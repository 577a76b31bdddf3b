/*
 * Shows a login form whose username and password fields are bound two-way to a LoginPageViewModel,
 * with its buttons taking commands from that view model. Bindings exist only while the page is
 * active. The back button is intercepted and pushes a new LoginPage instead of leaving.
 */
using CommunityToolkit.Maui.Core;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.Renderer;
using DormeDex.ViewModels;
using DormeDex.Views;

namespace DormeDex
{
    public partial class LoginPage : ReactiveContentPage<LoginPageViewModel>
    {

        public LoginPage()
        {
            InitializeComponent();
            ViewModel = new LoginPageViewModel();
            // Bindings are created on each activation and disposed on deactivation, so repeated
            // visits don't stack duplicate bindings.
            this.WhenActivated(disposable =>
            {
                // Two-way binding: typed text updates the view model, and view-model changes
                // refill the entry.
                this.Bind(ViewModel, x => x.Username, x => x.txtUsername.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.Password, x => x.txtPassword.Text).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.LoginCommand, x => x.loginBtn.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.ForgotPasswordCommand, x => x.forgotpwdBtn.Command).DisposeWith(disposable);
            });
        }

        /// <summary>
        /// Pushes the reset page; forgotpwdBtn runs the bound ForgotPasswordCommand instead, so one
        /// tap pushes one page.
        /// </summary>
        private async void clickedForgotPassword(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ForgotPasswordPage());
        }

        protected override bool OnBackButtonPressed()
        {

            // The push is queued on the UI thread to run after this override has returned.
            Dispatcher.Dispatch(async () =>
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            });
            // Returning true marks the press as handled, so the platform's default back action
            // does not run.
            return true;
        }

    }
}
