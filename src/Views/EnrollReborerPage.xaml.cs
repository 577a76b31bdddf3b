/*
 * Drives a data-entry page whose controls all mirror properties of one view model. The constructor
 * stops three date pickers from going past today, creates the view model from the program code and
 * then sets the user name on it. Each activation subscribes BackCall to the media popup event and
 * creates every binding. All of these are added to one disposable, so deactivation removes them
 * together and the next activation builds them again. Picker item lists flow one way into the
 * view, while text, dates, selections, check states, images, labels, visibility and opacity are
 * bound both ways.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData.Binding;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class EnrollReborerPage : ReactiveContentPage<EnrollReborerViewModel>
{
	/// <summary>
	/// The program code must be known when the view model is built, because it is a constructor
	/// argument; the user name is only assigned afterwards.
	/// </summary>
	public EnrollReborerPage(string programcode, string userName)
	{
		InitializeComponent();
        // MaximumDate is today at midnight, so a user opening the picker today cannot choose any
        // later day; the same cap is applied to the anniversary and incorporation dates.
        dob.MaximumDate = DateTime.Today;
        anniversarydate.MaximumDate = DateTime.Today;
        dobusinessincorp.MaximumDate = DateTime.Today;
        // ViewModel is set before WhenActivated runs its block, so every binding below finds a
        // non-null view model at activation.
        ViewModel = new EnrollReborerViewModel(programcode);
        ViewModel.Username = userName;

        // Everything created in this block is added to the same disposable, so the set of bindings
        // exists only while the page is active.
        this.WhenActivated(disposable =>
        {
            // The media popup subscription is made here so it is removed when the page deactivates
            // and made again on the next activation.
            MediaOptionPopup.mEventHandler += BackCall;
            Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);

            // The back button only reads the command, so a one-way binding is enough here.
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
            
            // A two-way image source lets the view model replace the displayed profile picture
            // after a pick.
            this.Bind(ViewModel, x => x.ProfilePicture, x => x.ProfileImage.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.MobileNo, x => x.mobileno.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserDOB, x => x.dob.Date).DisposeWith(disposable);

            // Each picker uses the same pattern: the item list binds one way, then SelectedItem
            // and SelectedIndex both bind two ways. The view model can therefore set either one
            // and the picker keeps the other in step.
            this.OneWayBind(ViewModel, x => x.MaritalStatus, x => x.maritalstatus.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Selectedmaritalstatus, x => x.maritalstatus.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedmaritalstatusIndex, x => x.maritalstatus.SelectedIndex).DisposeWith(disposable);
            
            this.Bind(ViewModel, x => x.UserDOA, x => x.anniversarydate.Date).DisposeWith(disposable);
            // The anniversary block's visibility is bound both ways, so the view model can show or
            // hide it, for example depending on the marital status selection.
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
            
            this.Bind(ViewModel, x => x.GarageOwnerName, x => x.garageownername.Text).DisposeWith(disposable);

            // For this picker SelectedIndex is bound before SelectedItem, the reverse of the other
            // pickers, so on activation the index is applied first.
            this.OneWayBind(ViewModel, x => x.GarageIds, x => x.garageid.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageIDSelectedIndex, x => x.garageid.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageId, x => x.garageid.SelectedItem).DisposeWith(disposable);

            this.Bind(ViewModel, x => x.AddressLine1, x => x.addr1.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AddressLine2, x => x.addr2.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopCity, x => x.shopcity.Text).DisposeWith(disposable);
            
            // State and district are separate pickers, each with its own list; changing the
            // district list is left to the view model.
            this.OneWayBind(ViewModel, x => x.States, x => x.shopstate.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedState, x => x.shopstate.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedStateIndex, x => x.shopstate.SelectedIndex).DisposeWith(disposable);
            
            this.OneWayBind(ViewModel, x => x.Districts, x => x.shopdistrict.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrict, x => x.shopdistrict.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrictIndex, x => x.shopdistrict.SelectedIndex).DisposeWith(disposable);
            
            this.Bind(ViewModel, x => x.ShopPin, x => x.shoppin.Text).DisposeWith(disposable);
            
            // The seven checkboxes each map to their own boolean, so any mix of them can be
            // checked, including All together with the others.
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
            
            this.Bind(ViewModel, x => x.DateofBusinessIncorp, x => x.dobusinessincorp.Date).DisposeWith(disposable);
            
            this.Bind(ViewModel, x => x.ProofType, x => x.prooftype.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.DocProofPicture, x => x.docproof.Source).DisposeWith(disposable);
            
            // The Engine checkbox and the two engine text fields write straight into the view
            // model.
            this.Bind(ViewModel, x => x.Engine, x => x.engine.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineApproxMonth, x => x.engineapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineBuyFrom, x => x.enginebuyfrom.Text).DisposeWith(disposable);
            
            // EngineEnabled drives both engine entries, and EngineOpacity dims six related views
            // at once; if the view model sets 0.5, all six show at half opacity.
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.engineapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.enginebuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuyfromframe.Opacity).DisposeWith(disposable);
            
            // The four document photo images are bound both ways, like the profile picture, so the
            // view model can replace the image each one shows.
            this.Bind(ViewModel, x => x.AadharPicture, x => x.aadharcardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PANPicture, x => x.pancardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopPicture, x => x.garagePhoto.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.WithMSRDSRPicture, x => x.picmsrdsr.Source).DisposeWith(disposable);
            
            // The submit button gets the enroll command one way; whether it can run is left to the
            // command itself.
            this.OneWayBind(ViewModel, x => x.EnrollReborerCommand, x => x.reborerSubmit.Command).DisposeWith(disposable);
            
            // The label texts come from view model properties rather than fixed markup, so the
            // view model can change their wording at run time.
            this.Bind(ViewModel, x => x.Panlabel, x => x.panLabel.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Adharlabel, x => x.adharlabel.Text).DisposeWith(disposable);
            // Count text and visibility are bound separately, so the badge can be hidden while its
            // text still holds a value.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
            
            // The workshop block's visibility and the name shown inside it are two separate
            // properties, so the name can change while the block stays hidden.
            this.Bind(ViewModel, x => x.EngineWorkShopNameVisible, x => x.workshopblk.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageName, x => x.engineworkshopname.Text).DisposeWith(disposable);

        });
    }
}
