/*
 * Shows a retailer enrollment form whose controls mirror properties of an EnrollRetailerViewModel
 * built from the program code passed to the constructor. The constructor caps the three date
 * pickers at today and creates the view model. The activation block attaches a handler to
 * MediaOptionPopup's static event and binds the form's fields, pickers, images, labels and
 * commands to the view model. Every subscription and binding is added to the activation
 * disposable, so all of them are torn down together when the page deactivates and rebuilt if it
 * activates again.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views
{
    public partial class EnrollRetailerPage : ReactiveContentPage<EnrollRetailerViewModel>
    {
        /// <summary>
        /// Only programcode reaches the view model. The bindings below are created later, on
        /// activation, so the view model must already be set by then.
        /// </summary>
        public EnrollRetailerPage(string programcode, string userName)
        {
            // InitializeComponent must run first, because it creates the named controls (dob,
            // anniversarydate, dobdependent and the rest) that the following lines and the
            // bindings refer to.
            InitializeComponent();
            // DateTime.Today has a midnight time part, so today itself stays selectable while any
            // later day is blocked. The same cap applies to the anniversary and dependent birth
            // dates on the next two lines.
            dob.MaximumDate = DateTime.Today;
            anniversarydate.MaximumDate = DateTime.Today;
            dobdependent.MaximumDate = DateTime.Today;

            // The view model is assigned before WhenActivated registers its callback, so the
            // bindings always have a view model to attach to.
            ViewModel = new EnrollRetailerViewModel(programcode);

            // Everything registered through disposable in this block lives only while the page is
            // active.
            this.WhenActivated(disposable =>
            {
                // The static popup event is subscribed on activation and removed on deactivation,
                // so a closed page is not kept reachable and does not receive popup events.
                MediaOptionPopup.mEventHandler += BackCall;
                // Wrapping the unsubscribe in Disposable.Create ties the removal of the static
                // handler to the same lifetime as the bindings. Dropping this line would leave the
                // page subscribed after it closes.
                Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);
                // Commands are bound one way because the button only needs to read the command
                // from the view model.
                this.OneWayBind(ViewModel,
                    x => x.BackRedirectCommand,
                    x => x.Backbtn.Command
                    ).DisposeWith(disposable);
                // Image sources are bound two way, so a picture set by the view model after a
                // capture or pick shows at once, and a source changed on the control flows back to
                // the view model.
                this.Bind(ViewModel,
                    x => x.ProfilePicture,
                    x => x.ProfileImage.Source
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.MobileNo,
                    x => x.mobileno.Text
                    ).DisposeWith(disposable);
                // The date picker's Date flows both ways. A value from the view model later than
                // today is subject to the cap set in the constructor.
                this.Bind(ViewModel,
                    x => x.UserDOB,
                    x => x.dob.Date
                    ).DisposeWith(disposable);
                // The option list is bound one way and registered before the two selection
                // bindings, so the picker already has its items when selection values arrive. The
                // same order is kept for education, account type, state and district.
                this.OneWayBind(ViewModel,
                    x => x.MaritalStatus,
                    x => x.maritalstatus.ItemsSource
                    ).DisposeWith(disposable);
                // Both SelectedItem and SelectedIndex are bound two way. The picker keeps the two
                // in step, so setting either one on the view model also updates the other property
                // through the picker.
                this.Bind(ViewModel,
                    x => x.Selectedmaritalstatus,
                    x => x.maritalstatus.SelectedItem
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedmaritalstatusIndex,
                    x => x.maritalstatus.SelectedIndex
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.UserDOA,
                    x => x.anniversarydate.Date
                    ).DisposeWith(disposable);
                // Visibility of the anniversary block is driven from the view model, and no code
                // here changes it.
                this.Bind(ViewModel,
                    x => x.MrgAnniversaryVisible,
                    x => x.AnniversaryBlk.IsVisible
                    ).DisposeWith(disposable);
                this.OneWayBind(ViewModel,
                    x => x.EducationStatus,
                    x => x.education.ItemsSource
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedEducation,
                    x => x.education.SelectedItem
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedEducationIndex,
                    x => x.education.SelectedIndex
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.UserAdharNo,
                    x => x.adharcard.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.UserPANNo,
                    x => x.pan.Text
                    ).DisposeWith(disposable);
                this.OneWayBind(ViewModel,
                    x => x.AccountType,
                    x => x.acctType.ItemsSource
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.AccountTypeSelectedItem,
                    x => x.acctType.SelectedItem
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.AccountTypeSelectedIndex,
                    x => x.acctType.SelectedIndex
                    ).DisposeWith(disposable);
                // This Text binding passes values in both directions between the entry and
                // LubricantCount.
                this.Bind(ViewModel,
                    x => x.LubricantCount,
                    x => x.lubricantsmonth.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.Championcode,
                    x => x.championcode.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.ShopOwnerName,
                    x => x.shopowner.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.RetailShopName,
                    x => x.retailshopname.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.AddressLine1,
                    x => x.addr1.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.AddressLine2,
                    x => x.addr2.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.ShopCity,
                    x => x.shopcity.Text
                    ).DisposeWith(disposable);
                // The state list uses the same list-then-selection order as the other pickers, and
                // its bindings are registered before the district bindings.
                this.OneWayBind(ViewModel,
                    x => x.States,
                    x => x.shopstate.ItemsSource
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedState,
                    x => x.shopstate.SelectedItem
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedStateIndex,
                    x => x.shopstate.SelectedIndex
                    ).DisposeWith(disposable);
                this.OneWayBind(ViewModel,
                    x => x.Districts,
                    x => x.shopdistrict.ItemsSource
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedDistrict,
                    x => x.shopdistrict.SelectedItem
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.SelectedDistrictIndex,
                    x => x.shopdistrict.SelectedIndex
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.ShopPin,
                    x => x.shoppin.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.DependentGarage,
                    x => x.dependentgarage.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.DependentName,
                    x => x.dependentName.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.DependentYOS,
                    x => x.yearofservice.Text
                    ).DisposeWith(disposable);
                // The dependent's birth date is subject to the today cap set in the constructor.
                this.Bind(ViewModel,
                    x => x.DependentDOB,
                    x => x.dobdependent.Date
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.AadharPicture,
                    x => x.aadharcardCopy.Source
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.PANPicture,
                    x => x.pancardCopy.Source
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.ShopPicture,
                    x => x.shopPhoto.Source
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.WithMSRDSRPicture,
                    x => x.picmsrdsr.Source
                    ).DisposeWith(disposable);
                // Submitting runs EnrollRetailerCommand. If the command reports that it cannot
                // execute, the button is disabled.
                this.OneWayBind(ViewModel,
                    x => x.EnrollRetailerCommand,
                    x => x.retailerSubmit.Command
                    ).DisposeWith(disposable);
                // The PAN and Aadhaar labels take their text from the view model, so their wording
                // can change at runtime.
                this.Bind(ViewModel,
                    x => x.Panlabel,
                    x => x.panLabel.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.Adharlabel,
                    x => x.adharlabel.Text
                    ).DisposeWith(disposable);
                // The notification badge text and its visibility are separate view model
                // properties.
                this.Bind(ViewModel,
                    x => x.NotificationCount,
                    x => x.notificationCount.Text
                    ).DisposeWith(disposable);
                this.Bind(ViewModel,
                    x => x.NotificationCountVisible,
                    x => x.notificationCount.IsVisible
                    ).DisposeWith(disposable);
            });
        }
    }
}
