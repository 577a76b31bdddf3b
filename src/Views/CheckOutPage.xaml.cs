/*
 * Shows a checkout form whose CheckOutViewModel is built from the program code and user name
 * passed in. Entries, pickers and visibility flags are bound to that view model while the page is
 * active. Two radio buttons switch between the primary address and an optional alternate address.
 * Their handler sets which optional sections the view model makes visible, including an optional
 * email section that appears only when the redeem user has no email.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Renderer;
using DormeDex.Resources.String;
using DormeDex.ViewModels;
using Microsoft.Maui.Controls;
using SkiaSharp.Views.Maui.Controls;
using Microsoft.Maui.Storage;

namespace DormeDex.Views
{
    public partial class CheckOutPage : ReactiveContentPage<CheckOutViewModel>
    {
        public CheckOutPage(string programCode, string userName)
        {
            InitializeComponent();
            // ViewModel is assigned before the radio handlers are attached and before no.IsChecked
            // is set, because that assignment already raises the handler, which reads ViewModel.
            ViewModel = new CheckOutViewModel(programCode, userName);

            yes.CheckedChanged += RadioButton_CheckedChanged;
            no.CheckedChanged += RadioButton_CheckedChanged;
            // Setting this after subscribing runs the handler once at construction, so the
            // optional address starts hidden unless this button's ClassId is "Yes".
            // ViewModel.RedeemUser must already be non-null here, since the handler reads its
            // email.
            no.IsChecked = true;

            // These bindings are created when the page activates and are disposed together when it
            // deactivates.
            this.WhenActivated((CompositeDisposable disposable) =>
            {
                this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.CheckOutCartCommand, x => x.checkoutCart.Command).DisposeWith(disposable);

                this.Bind(ViewModel, vm => vm.FirstName, v => v.firstname.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.Address1, v => v.address1.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.Address2, v => v.address2.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.City, v => v.city.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.State, v => v.state.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.Country, v => v.country.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.PostalCode, v => v.postalcode.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.Email, v => v.email.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.Mobile, v => v.mobile.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptFirstName, v => v.name.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptAddress1, v => v.addr1.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptAddress2, v => v.addr2.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptCity, v => v.cityentry.Text).DisposeWith(disposable);
                // ItemsSource is bound before SelectedItem and SelectedIndex, so the picker
                // already has its states when the selection values are pushed.
                this.OneWayBind(ViewModel, vm => vm.States, v => v.stateentry.ItemsSource).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.SelectedState, v => v.stateentry.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.StateSelectedIndex, v => v.stateentry.SelectedIndex).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptCountry, v => v.countryentry.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptPostalCode, v => v.postcode.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptEmail, v => v.emailentry.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.OptMobile, v => v.contactno.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.AlternateOptionVisible, v => v.optionalAddrOption.IsVisible).DisposeWith(disposable);
                // IsOptionalAddress and IsOptionalEmailVisible are also set by the radio handler,
                // and these bindings carry those changes to the sections.
                this.Bind(ViewModel, vm => vm.IsOptionalAddress, v => v.optionalAddr.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.IsOptionalEmailVisible, v => v.optionalmsrdsrAddr.IsVisible).DisposeWith(disposable);
                // This is the second entry two-way bound to OptEmail, so text typed into either
                // entry updates the other.
                this.Bind(ViewModel, vm => vm.OptEmail, v => v.emailentry1.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.NotificationCount, v => v.notificationCount.Text).DisposeWith(disposable);
                this.Bind(ViewModel, vm => vm.NotificationCountVisible, v => v.notificationCount.IsVisible).DisposeWith(disposable);
            });
        }

        /// <summary>
        /// Runs for both radio buttons on every check change, so it fires for the button being
        /// unchecked as well; events from the button being unchecked are ignored, so the result
        /// follows the checked button.
        /// </summary>
        void RadioButton_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
        {
            RadioButton typerb = sender as RadioButton;
            // Events with a null ClassId are ignored, as are events for the button being
            // unchecked.
            if (typerb.ClassId != null && e.Value)
            {
                ViewModel.IsOptionalAddress = (typerb.ClassId == "Yes") ? true : false;
                // Example: if RedeemUser.email is empty, choosing "Yes" shows the alternate
                // address and hides the optional email, and choosing "No" does the reverse. If an
                // email exists, the optional email section stays hidden either way.
                var ISEmailId = string.IsNullOrEmpty(ViewModel.RedeemUser.email) ? true : false;
                ViewModel.IsOptionalEmailVisible = (ISEmailId) ? !ViewModel.IsOptionalAddress : false;
            }
        }
    }
}
