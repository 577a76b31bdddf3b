/*
 * Code-behind for a profile edit form. The constructor builds the view model from its two
 * arguments and caps three date pickers at today's date. Each time the page activates, it
 * subscribes BackCall to a static popup event and links named XAML controls to view-model
 * properties with ReactiveUI bindings. Commands and item lists flow one way, from view model to
 * view; fields, selections, flags and pictures are two-way. Every binding and the subscription are
 * added to the activation's disposable, so they are removed on deactivation and set up again on
 * the next activation.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Compatibility;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Disposables;
using DormeDex.Models;
using DormeDex.Services;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class UpdateReborerProfilePage : ReactiveContentPage<UpdateReborerProfileViewModel>
{
    /// <summary>
    /// Both arguments go unchanged to the view model; the page itself keeps neither of them.
    /// </summary>
    public UpdateReborerProfilePage(string programcode, string UserName)
    {
        // Creates the named controls declared in XAML. It must run before the next lines, because
        // dob, anniversarydate and dobusinessincorp are null until it has run.
        InitializeComponent();
        // DateTime.Today is read once, when the page is constructed. A page left open past
        // midnight keeps the earlier day as its limit.
        dob.MaximumDate = DateTime.Today;
        anniversarydate.MaximumDate = DateTime.Today;
        dobusinessincorp.MaximumDate = DateTime.Today;
        #region Initialize view and views model for XAML binding.
        // A new view model is created for each page instance, so no field values carry over
        // between separate openings of the page.
        ViewModel = new UpdateReborerProfileViewModel(programcode, UserName);
        // ReactiveUI runs this block on every activation and disposes everything added to the
        // disposable on deactivation. Bindings are therefore rebuilt each time the page becomes
        // active again.
        this.WhenActivated(disposable =>
        {
            // The handler for the static event on MediaOptionPopup is added on activation and
            // removed with it, so only the active page receives its callbacks.
            MediaOptionPopup.mEventHandler += BackCall;
            // A static event keeps a reference to every handler subscribed to it. Without this
            // removal, the page would stay reachable, and BackCall would keep firing after the
            // user navigated away.
            Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);
            // Commands use OneWayBind because a button never writes its Command back to the view
            // model.
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            // Bind is two-way: typing updates MobileNo, and setting MobileNo in the view model
            // refreshes the entry.
            this.Bind(ViewModel, x => x.MobileNo, x => x.mobileno.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserDOB, x => x.dob.Date).DisposeWith(disposable);

            // The ItemsSource binding comes before the selection bindings, so the picker already
            // has its items when SelectedItem or SelectedIndex is pushed to it.
            this.OneWayBind(ViewModel, x => x.MaritalStatus, x => x.maritalstatus.ItemsSource).DisposeWith(disposable);
            // The selected item and the index each have their own view-model property. A picker
            // change updates both properties, for example choosing the second entry sets the item
            // and sets the index to 1.
            this.Bind(ViewModel, x => x.Selectedmaritalstatus, x => x.maritalstatus.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedmaritalstatusIndex, x => x.maritalstatus.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserDOA, x => x.anniversarydate.Date).DisposeWith(disposable);
            // Visibility is bound two-way, so the anniversary block shows or hides as the view
            // model sets MrgAnniversaryVisible.
            this.Bind(ViewModel, x => x.MrgAnniversaryVisible, x => x.AnniversaryBlk.IsVisible).DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.EducationStatus, x => x.education.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducation, x => x.education.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducationIndex, x => x.education.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserAdharNo, x => x.adharcard.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserPANNo, x => x.pan.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NoOfDependents, x => x.noofdependents.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopOwnerName, x => x.reborername.Text).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.GarageTypes, x => x.garagetype.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageType, x => x.garagetype.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageTypeIndex, x => x.garagetype.SelectedIndex).DisposeWith(disposable);
            // One flag, GarageTypeEnable, enables or disables the garage type, owner name and ID
            // pickers together with their frames.
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garagetypeframe.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garagetype.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageOwnerName, x => x.garageownername.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageownername.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageownernameframe.IsEnabled).DisposeWith(disposable);
            // Here the index is bound before the item, the reverse of the other pickers. Both end
            // up in step once the picker reports its selection.
            this.OneWayBind(ViewModel, x => x.GarageIds, x => x.garageid.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageIDSelectedIndex, x => x.garageid.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageId, x => x.garageid.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageid.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageidframe.IsEnabled).DisposeWith(disposable);
            // Shows or hides the workshop-name block, depending on EngineWorkShopNameVisible.
            this.Bind(ViewModel, x => x.EngineWorkShopNameVisible, x => x.workshopblk.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageName, x => x.engineworkshopname.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AddressLine1, x => x.addr1.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AddressLine2, x => x.addr2.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopCity, x => x.shopcity.Text).DisposeWith(disposable);
            // States and districts are separate lists. When the view model replaces Districts, the
            // district picker receives the new list through this one-way binding.
            this.OneWayBind(ViewModel, x => x.States, x => x.shopstate.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedState, x => x.shopstate.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedStateIndex, x => x.shopstate.SelectedIndex).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.Districts, x => x.shopdistrict.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrict, x => x.shopdistrict.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrictIndex, x => x.shopdistrict.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTehsil, x => x.shoptehsil.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTaluka, x => x.shoptaluka.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopPin, x => x.shoppin.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Username, x => x.username.Text).DisposeWith(disposable);
            // Each brand checkbox and the All box bind two-way to a separate bool; this page adds
            // no link between them.
            this.Bind(ViewModel, x => x.DormeDex, x => x.dormedex.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AshokLeyland, x => x.ashokleyland.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Eicher, x => x.eicher.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Mahindra, x => x.mahindra.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Amw, x => x.amw.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BharatBenz, x => x.bharatBenz.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.All, x => x.all.IsChecked).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.VehicleModelTypeServices, x => x.vehicletypeservice.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeService, x => x.vehicletypeservice.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeServiceIndex, x => x.vehicletypeservice.SelectedIndex).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.TypeofVehiclesAttendeds, x => x.typevehicleattend.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttended, x => x.typevehicleattend.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttendedIndex, x => x.typevehicleattend.SelectedIndex).DisposeWith(disposable);
            // The same today's-date cap set in the constructor applies to this picker.
            this.Bind(ViewModel, x => x.DateofBusinessIncorp, x => x.dobusinessincorp.Date).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProofType, x => x.prooftype.Text).DisposeWith(disposable);
            // Image sources are bound two-way, so assigning a new ImageSource in the view model
            // replaces the shown proof picture.
            this.Bind(ViewModel, x => x.DocProofPicture, x => x.docproof.Source).DisposeWith(disposable);
            // The Engine checkbox writes to the view model. The entries below follow the separate
            // EngineEnabled and EngineOpacity properties rather than the checkbox itself.
            this.Bind(ViewModel, x => x.Engine, x => x.engine.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineApproxMonth, x => x.engineapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineBuyFrom, x => x.enginebuyfrom.Text).DisposeWith(disposable);
            // EngineEnabled blocks input into both engine entries together.
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.engineapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.enginebuyfrom.IsEnabled).DisposeWith(disposable);
            // One EngineOpacity value dims the engine labels, entries and frames together, so all
            // of them fade by the same amount.
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuyfromframe.Opacity).DisposeWith(disposable);
            // Aadhaar, PAN, shop and MSR/DSR pictures each feed their own image control.
            this.Bind(ViewModel, x => x.AadharPicture, x => x.aadharcardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PANPicture, x => x.pancardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopPicture, x => x.garagePhoto.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.WithMSRDSRPicture, x => x.picmsrdsr.Source).DisposeWith(disposable);
            // The submit button's CanExecute follows the command's own state, and it runs only
            // while the page is active.
            this.OneWayBind(ViewModel, x => x.ReborerProfileUpdateCommand, x => x.reborerSubmit.Command).DisposeWith(disposable);
            // Label texts come from the view model, so it can change the PAN and Aadhaar captions
            // at run time.
            this.Bind(ViewModel, x => x.Panlabel, x => x.panLabel.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Adharlabel, x => x.adharlabel.Text).DisposeWith(disposable);
            // Count text and its visibility are separate properties, so the badge can be hidden
            // while still holding a value.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            #endregion Initialize view and views model for XAML binding.
        });
       
    }

}
