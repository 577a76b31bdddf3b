/*
 * Builds the page for editing a retailer's profile. The constructor caps three date pickers at
 * today, creates the view model from the program code and user name, and registers an activation
 * block. Each time the page activates, that block wires every named control to a view model
 * property or command. Every binding and the popup handler are added to the activation's
 * disposable, so they are released together when the page deactivates.
 */
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using System;
using System.Reactive.Disposables;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class UpdateRetailerProfilePage : ReactiveContentPage<UpdateRetailerProfileViewModel>
{
   
	/// <summary>
	/// Both strings go unchanged to the view model; the page itself keeps neither.
	/// </summary>
	public UpdateRetailerProfilePage( string programcode,string userName)

	{
		try
        {
            
            // This has to run first because it creates the named controls such as dob and
            // mobileno; touching them earlier would dereference null.
            InitializeComponent();
            // Setting MaximumDate to today keeps users from choosing a future birth, anniversary
            // or dependent birth date.
            dob.MaximumDate = DateTime.Today;
            anniversarydate.MaximumDate = DateTime.Today;
            dobdependent.MaximumDate = DateTime.Today;
            // The view model must be assigned before activation, because every binding below reads
            // its properties from ViewModel.
            ViewModel = new UpdateRetailerProfileViewModel(programcode, userName);
            // The callback can run on each activation. Disposing the group on deactivation lets a
            // later activation bind again without stacking duplicate subscriptions.
            this.WhenActivated(disposable =>
            {
                // The handler for the static-looking event on MediaOptionPopup is added on activation
                // and removed with it, so only the active page receives its callbacks.
                MediaOptionPopup.mEventHandler += BackCall;
                Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);
                // Commands are bound one way only, since a button never hands a command back to
                // the view model.
                this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
                
                // Two-way Bind sends the user's edits back into the view model and also shows the
                // view model's values in the controls.
                this.Bind(ViewModel, x => x.MobileNo, x => x.mobileno.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UserDOB, x => x.dob.Date).DisposeWith(disposable);
                // The option list is bound one way, before the selection, so the picker already
                // holds its items when the selection bindings below push their values.
                this.OneWayBind(ViewModel, x => x.MaritalStatus, x => x.maritalstatus.ItemsSource).DisposeWith(disposable);
                // Selection is bound both as an item and as an index, so the view model receives
                // both forms and must keep them in agreement.
                this.Bind(ViewModel, x => x.Selectedmaritalstatus, x => x.maritalstatus.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedmaritalstatusIndex, x => x.maritalstatus.SelectedIndex).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UserDOA, x => x.anniversarydate.Date).DisposeWith(disposable);
                // Whether the anniversary block is shown is decided by this view model flag, not
                // by the page.
                this.Bind(ViewModel, x => x.MrgAnniversaryVisible, x => x.AnniversaryBlk.IsVisible).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.EducationStatus, x => x.education.ItemsSource).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedEducation, x => x.education.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedEducationIndex, x => x.education.SelectedIndex).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UserAdharNo, x => x.adharcard.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UserPANNo, x => x.pan.Text).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.AccountType, x => x.acctType.ItemsSource).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.AccountTypeSelectedItem, x => x.acctType.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.AccountTypeSelectedIndex, x => x.acctType.SelectedIndex).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.LubricantCount, x => x.lubricantsmonth.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.Championcode, x => x.championcode.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.ShopOwnerName, x => x.shopowner.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.RetailShopName, x => x.retailshopname.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.AddressLine1, x => x.addr1.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.AddressLine2, x => x.addr2.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.ShopCity, x => x.shopcity.Text).DisposeWith(disposable);
           
                // States and districts are separate lists in the view model, so any filtering of
                // districts by state is done there, not in this page.
                this.OneWayBind(ViewModel, x => x.States, x => x.shopstate.ItemsSource).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedState, x => x.shopstate.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedStateIndex, x => x.shopstate.SelectedIndex).DisposeWith(disposable);

                this.OneWayBind(ViewModel, x => x.Districts, x => x.shopdistrict.ItemsSource).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedDistrict, x => x.shopdistrict.SelectedItem).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.SelectedDistrictIndex, x => x.shopdistrict.SelectedIndex).DisposeWith(disposable);

                // Tehsil, taluka and PIN are plain text fields with no input checks in this page.
                this.Bind(ViewModel, x => x.ShopTehsil, x => x.shoptehsil.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.ShopTaluka, x => x.shoptaluka.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.ShopPin, x => x.shoppin.Text).DisposeWith(disposable);
                

                // This group maps the dependent's garage, name, years of service and birth date;
                // the birth date uses the picker capped at today.
                this.Bind(ViewModel, x => x.DependentGarage, x => x.dependentgarage.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.DependentName, x => x.dependentName.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.DependentYOS, x => x.yearofservice.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.DependentDOB, x => x.dobdependent.Date).DisposeWith(disposable);

                // Image sources are bound to the view model's picture properties, so a picture set
                // there appears in its preview control.
                this.Bind(ViewModel, x => x.AadharPicture, x => x.aadharcardCopy.Source).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.PANPicture, x => x.pancardCopy.Source).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.ShopPicture, x => x.shopPhoto.Source).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.WithMSRDSRPicture, x => x.picmsrdsr.Source).DisposeWith(disposable);

                // Submitting the updated profile goes entirely through the view model command
                // bound here.
                this.OneWayBind(ViewModel, x => x.RetailerProfileUpdateCommand, x => x.retailerSubmit.Command).DisposeWith(disposable);
                // The view model supplies these label and button texts, so their wording can
                // change while the page is open.
                this.Bind(ViewModel, x => x.Panlabel, x => x.panLabel.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.Adharlabel, x => x.adharlabel.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.PanBtn, x => x.panBtn.Text).DisposeWith(disposable);
                // The notification count and the badge's visibility are bound separately, so each
                // one follows its own view model property.
                this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            });
        }
        catch (Exception)
        {
        }
	}
   
}
