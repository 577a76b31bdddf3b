/*
 * A MAUI page for enrolling a mechanic, driven by ReactiveUI. The constructor builds the XAML
 * controls, stops three date pickers from going past today, and creates an EnrollMechanicViewModel
 * from the program code and the user's name. Each time the page activates, it subscribes BackCall
 * to the static MediaOptionPopup event and links dozens of controls to view-model properties.
 * Text, checkboxes, picker selections, dates, images, visibility, enabled state and opacity are
 * bound two-way; picker item lists and commands are bound one-way. Every subscription goes into
 * the activation's disposable, so deactivating the page removes all of them together.
 */
using ReactiveUI;
using ReactiveUI.Maui;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DormeDex.ViewModels;
using Microsoft.Maui.Controls;
using DormeDex.Models;

namespace DormeDex.Views;

public partial class EnrollMechanicPage : ReactiveContentPage<EnrollMechanicViewModel>
{
    /// <summary>
    /// The program code goes to the view model's constructor, while the user name is set on the
    /// view model after it is built, so the view model's constructor runs without seeing the name.
    /// </summary>
    public EnrollMechanicPage(string programcode, string userName)
    {
        // This must run first, because the named control fields used below (dob, anniversarydate,
        // the pickers and entries) are created and assigned from the XAML here and are null before
        // it.
        InitializeComponent();
        // With the maximum set to today, the picker cannot offer a future birth date.
        // DateTime.Today is read once, when the page is built, so a page left open past midnight
        // keeps the previous day as its limit.
        dob.MaximumDate = DateTime.Today;
        anniversarydate.MaximumDate = DateTime.Today;
        // The business incorporation date gets the same limit, so only dates up to the day the
        // page was built can be picked.
        dobusinessincorp.MaximumDate = DateTime.Today;
        // The view model must be assigned before WhenActivated runs, because the bindings read
        // ViewModel as their source. The enrolling user's name is sent with the form.
        ViewModel = new EnrollMechanicViewModel(programcode);
        // Setting the property directly means that anything the view model works out in its own
        // constructor cannot use the name yet.
        ViewModel.Username = userName;
        // This body runs on every activation, and the disposable passed in is disposed on
        // deactivation. Bindings are therefore rebuilt on each visit and never pile up, provided
        // each one is added to the disposable.
        this.WhenActivated(disposable =>
        {
            // The popup event is static, so the handler is removed again when the page deactivates.
            MediaOptionPopup.mEventHandler += BackCall;
            // Without this disposable, each re-activation would add BackCall to the static event
            // again. The event would also keep a reference to a page that is no longer shown.
            Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);

            // Page Controls
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);

            // Personal Information
            this.Bind(ViewModel, x => x.ProfilePicture, x => x.profilePicture.Source).DisposeWith(disposable);
            // Bind is two-way: typing in the entry updates the view-model property, and a value
            // the view model sets, for example on prefill or reset, appears in the entry.
            this.Bind(ViewModel, x => x.MobileNo, x => x.mobileno.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BackupMobileNumber, x => x.backupmobileno.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Email, x => x.email.Text).DisposeWith(disposable);
            // The picker's Date and UserDOB follow each other both ways. The maximum set in the
            // constructor limits what the user can pick.
            this.Bind(ViewModel, x => x.UserDOB, x => x.dob.Date).DisposeWith(disposable);
            // The item list is bound before the selection bindings, so the picker already holds
            // its items when SelectedItem and SelectedIndex receive their starting values from the
            // view model.
            this.OneWayBind(ViewModel, x => x.MaritalStatus, x => x.maritalstatus.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Selectedmaritalstatus, x => x.maritalstatus.SelectedItem).DisposeWith(disposable);
            // Both the selected item and the selected index are bound. The picker keeps the two in
            // step, so a change on either side also updates the other view-model property.
            this.Bind(ViewModel, x => x.SelectedmaritalstatusIndex, x => x.maritalstatus.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserDOA, x => x.anniversarydate.Date).DisposeWith(disposable);
            // The view model decides whether the anniversary block is shown; the page only mirrors
            // that flag onto IsVisible.
            this.Bind(ViewModel, x => x.MrgAnniversaryVisible, x => x.AnniversaryBlk.IsVisible).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.EducationStatus, x => x.education.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducation, x => x.education.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducationIndex, x => x.education.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserAdharNo, x => x.adharcard.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserPANNo, x => x.pan.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NoOfDependents, x => x.noofdependents.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopOwnerName, x => x.mechname.Text).DisposeWith(disposable);

            // The account type picker follows the same list, item and index pattern as the pickers
            // above.
            this.OneWayBind(ViewModel, x => x.AccountType, x => x.acctType.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AccountTypeSelectedItem, x => x.acctType.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AccountTypeSelectedIndex, x => x.acctType.SelectedIndex).DisposeWith(disposable);
            // Each work-type checkbox maps to its own boolean, so any combination, including none,
            // reaches the view model.
            this.Bind(ViewModel, x => x.Mechanical, x => x.mechanical.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Electrical, x => x.electrical.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyWork, x => x.bodywork.IsChecked).DisposeWith(disposable);

            // The garage type picker uses the same three bindings: list one-way, item and index
            // two-way.
            this.OneWayBind(ViewModel, x => x.GarageTypes, x => x.garagetype.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageType, x => x.garagetype.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageTypeIndex, x => x.garagetype.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageOwnerName, x => x.garageownername.Text).DisposeWith(disposable);
            // For the garage id picker, the index binding comes before the item binding, the
            // reverse of most other pickers here. Both still end up in step through the picker.
            this.OneWayBind(ViewModel, x => x.GarageIds, x => x.garageid.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageIDSelectedIndex, x => x.garageid.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageId, x => x.garageid.SelectedItem).DisposeWith(disposable);
            // The garage name block's visibility comes from a view-model flag, and the name entry
            // below is bound to GarageName whether or not the block is shown.
            this.Bind(ViewModel, x => x.GarageNameVisible, x => x.garageNameBlk.IsVisible).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageName, x => x.garageName.Text).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.GarageOwnLeases, x => x.garageownlease.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageOwnLeases, x => x.garageownlease.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageOwnLeasesIndex, x => x.garageownlease.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageAreaSQFT, x => x.garageareasqft.Text).DisposeWith(disposable);
            // The three diagnostic-tool checkboxes are independent booleans.
            this.Bind(ViewModel, x => x.InSite, x => x.insite.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.TDSLite, x => x.tdsLite.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Others, x => x.other.IsChecked).DisposeWith(disposable);
            // OthersEnabled decides whether the free-text diagnostic entry accepts input, and the
            // entry's text goes to its own view-model property.
            this.Bind(ViewModel, x => x.OthersEnabled, x => x.otherdiagnostic.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AvailabilityofDiagnosticToolsOthers, x => x.otherdiagnostic.Text).DisposeWith(disposable);
            // One opacity value is spread over the label, frame and entry, so the whole "others"
            // row dims together. Each control needs its own Bind call, because one binding links
            // only one pair of properties.
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherdiagnostic.Opacity).DisposeWith(disposable);

            // The address lines, city, tehsil, taluka and pin are plain two-way text bindings.
            this.Bind(ViewModel, x => x.AddressLine1, x => x.addr1.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AddressLine2, x => x.addr2.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopCity, x => x.shopcity.Text).DisposeWith(disposable);
            // States and Districts are bound one-way, so when the view model assigns a new list,
            // the matching picker shows it at once.
            this.OneWayBind(ViewModel, x => x.States, x => x.shopstate.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedState, x => x.shopstate.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedStateIndex, x => x.shopstate.SelectedIndex).DisposeWith(disposable);
            // Whatever the view model puts in Districts is what the district picker offers; the
            // page does not filter it by the selected state.
            this.OneWayBind(ViewModel, x => x.Districts, x => x.shopdistrict.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrict, x => x.shopdistrict.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrictIndex, x => x.shopdistrict.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTehsil, x => x.shoptehsil.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTaluka, x => x.shoptaluka.Text).DisposeWith(disposable);
            // The pin is bound as Text, so the view model receives it as a string exactly as
            // typed.
            this.Bind(ViewModel, x => x.ShopPin, x => x.shoppin.Text).DisposeWith(disposable);

            // Each brand checkbox has its own flag. This page binds All like the others and does
            // not tick or clear the other boxes itself.
            this.Bind(ViewModel, x => x.DormeDex, x => x.dormedex.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AshokLeyland, x => x.ashokleyland.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Eicher, x => x.eicher.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Mahindra, x => x.mahindra.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Amw, x => x.amw.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BharatBenz, x => x.bharatBenz.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.All, x => x.all.IsChecked).DisposeWith(disposable);

            // The vehicle model and type-of-service picker follows the list, item and index
            // pattern.
            this.OneWayBind(ViewModel, x => x.VehicleModelTypeServices, x => x.vehicletypeservice.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeService, x => x.vehicletypeservice.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeServiceIndex, x => x.vehicletypeservice.SelectedIndex).DisposeWith(disposable);

            // The picker for the type of vehicles attended also follows the list, item and index
            // pattern.
            this.OneWayBind(ViewModel, x => x.TypeofVehiclesAttendeds, x => x.typevehicleattend.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttended, x => x.typevehicleattend.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttendedIndex, x => x.typevehicleattend.SelectedIndex).DisposeWith(disposable);

            // The picker's Date and DateofBusinessIncorp follow each other both ways; the user can
            // pick at most the date set as the maximum in the constructor.
            this.Bind(ViewModel, x => x.DateofBusinessIncorp, x => x.dobusinessincorp.Date).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ProofType, x => x.prooftype.Text).DisposeWith(disposable);
            // The image never changes its own Source, so in practice values only flow from the
            // view model into this two-way binding.
            this.Bind(ViewModel, x => x.DocProofPicture, x => x.docproof.Source).DisposeWith(disposable);
            // Spare Parts Information
            this.OneWayBind(ViewModel, x => x.SpareParts, x => x.sparepart.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedSparePartIndex, x => x.sparepart.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedSparePart, x => x.sparepart.SelectedItem).DisposeWith(disposable);

            // Lubricants Information
            this.OneWayBind(ViewModel, x => x.Lubricants, x => x.lubricant.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedLubricantIndex, x => x.lubricant.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedLubricant, x => x.lubricant.SelectedItem).DisposeWith(disposable);



            // The DEF picker binds its list one-way, then its index and item two-way.
            this.OneWayBind(ViewModel, x => x.DEFs, x => x.def.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDEFIndex, x => x.def.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDEF, x => x.def.SelectedItem).DisposeWith(disposable);


            // Each part group has a checkbox, two entries (approximate monthly amount and where it
            // is bought), an Enabled flag shared by both entries, and an Opacity flag spread over
            // six elements. The view model sets Enabled and Opacity, and the page only mirrors
            // them, so the group looks and acts disabled as one.
            this.Bind(ViewModel, x => x.Engine, x => x.engine.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineApproxMonth, x => x.engineapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineBuyFrom, x => x.enginebuyfrom.Text).DisposeWith(disposable);
            // A single Enabled property feeds both entries, so they can never differ in whether
            // they accept input.
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.engineapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.enginebuyfrom.IsEnabled).DisposeWith(disposable);
            // The six opacity bindings cover the two header elements, the two labels and the two
            // frames, so the group dims as a unit.
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuyfromframe.Opacity).DisposeWith(disposable);

            // The gears group has the same checkbox, two entries, shared Enabled flag and six-way
            // Opacity flag as the engine group.
            this.Bind(ViewModel, x => x.Gears, x => x.gear.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearApproxMonth, x => x.gearsapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearBuyFrom, x => x.gearsbuyfrom.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearEnabled, x => x.gearsapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearEnabled, x => x.gearsbuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearsapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearbuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearbuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GearOpacity, x => x.gearsbuyfromframe.Opacity).DisposeWith(disposable);


            // The brake parts group follows the engine layout, with the frame controls named
            // breakapproxmonthframe and breakbuyfromframe.
            this.Bind(ViewModel, x => x.BrakeParts, x => x.brakeparts.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakeApproxMonth, x => x.brakeapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakeBuyFrom, x => x.brakebuyfrom.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakeEnabled, x => x.brakeapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakeEnabled, x => x.brakebuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.brakepartsapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.brakepartsapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.breakapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.brakepartsbuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.brakepartsbuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BrakePartsOpacity, x => x.breakbuyfromframe.Opacity).DisposeWith(disposable);


            // The clutch group follows the engine layout, with its own checkbox, entries, Enabled
            // flag and Opacity flag.
            this.Bind(ViewModel, x => x.Clutches, x => x.clutches.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchApproxMonth, x => x.clutchapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchBuyFrom, x => x.clutchbuyfrom.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchEnabled, x => x.clutchapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchEnabled, x => x.clutchbuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchbuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchbuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ClutchOpacity, x => x.clutchbuyfromframe.Opacity).DisposeWith(disposable);

            // The radiator group follows the engine layout, with its own checkbox, entries,
            // Enabled flag and Opacity flag.
            this.Bind(ViewModel, x => x.Radiator, x => x.radiator.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorApproxMonth, x => x.radiatorapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorBuyFrom, x => x.radiatorbuyfrom.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorEnabled, x => x.radiatorapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorEnabled, x => x.radiatorbuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorbuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorbuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RadiatorOpacity, x => x.radiatorbuyfromframe.Opacity).DisposeWith(disposable);

            // The electrical work group follows the engine layout; its checkbox and entries are
            // named elctricalwork, while some opacity targets use electricwork.
            this.Bind(ViewModel, x => x.ElectricWork, x => x.elctricalwork.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricApproxMonth, x => x.elctricalworkapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricBuyFrom, x => x.elctricalworkbuyfrom.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricEnabled, x => x.elctricalworkapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricEnabled, x => x.elctricalworkbuyfrom.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.electricworkapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.electricworkapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.elctricalworkapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.electricworkbuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.electricworkbuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ElectricWorkOpacity, x => x.elctricalworkbuyfromframe.Opacity).DisposeWith(disposable);


            // The service groups from here on have one entry each. A Status checkbox, the entry's
            // text, an Enabled flag for that entry, and an Opacity flag spread over its grid,
            // label and frame.
            this.Bind(ViewModel, x => x.SuspensionStatus, x => x.suspension.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Suspension, x => x.suspensionentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionEnabled, x => x.suspensionentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensiongrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensionlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensionframe.Opacity).DisposeWith(disposable);



            // The body parts group follows the single-entry pattern: checkbox, entry, Enabled flag
            // and three-way Opacity flag.
            this.Bind(ViewModel, x => x.BodyPartStatus, x => x.bodyParts.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPart, x => x.bodyPartsentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartEnabled, x => x.bodyPartsentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodypartsgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodypartslabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodyPartsframe.Opacity).DisposeWith(disposable);


            // The general service group follows the single-entry pattern.
            this.Bind(ViewModel, x => x.GeneralServiceStatus, x => x.generalService.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralService, x => x.generalServiceentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceEnabled, x => x.generalServiceentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServicegrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServicelabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServiceframe.Opacity).DisposeWith(disposable);



            // The oil filter service group follows the single-entry pattern.
            this.Bind(ViewModel, x => x.OilFilterServiceStatus, x => x.oilfilterService.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterService, x => x.oilfilterServiceentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceEnabled, x => x.oilfilterServiceentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfiltergrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfilterlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfilterServiceframe.Opacity).DisposeWith(disposable);


            // The rear axle repair group follows the single-entry pattern.
            this.Bind(ViewModel, x => x.RearAxleRepairStatus, x => x.rearAxleRepair.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepair, x => x.rearAxleRepairentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairEnabled, x => x.rearAxleRepairentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearaxleRepairgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearaxleRepairlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearAxleRepairframe.Opacity).DisposeWith(disposable);


            // The propeller shaft repair group uses the single-entry pattern. Its opacity property
            // is PropellerShaftRepairOpacity, while the other three properties use
            // PropellerShaftRepairs.
            this.Bind(ViewModel, x => x.PropellerShaftRepairsStatus, x => x.propellerShaftRepairs.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairs, x => x.propellerShaftRepairsentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairsEnabled, x => x.propellerShaftRepairsentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellershaftgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellershaftlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellerShaftRepairsframe.Opacity).DisposeWith(disposable);

            // The document and shop photos are image sources bound two-way. Since images do not
            // change their own Source, whatever the view model assigns is what is shown.
            this.Bind(ViewModel, x => x.AadharPicture, x => x.aadharcardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PANPicture, x => x.pancardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopPicture, x => x.garagePhoto.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.WithMSRDSRPicture, x => x.picmsrdsr.Source).DisposeWith(disposable);


            // The submit button runs EnrollMechanicCommand; its enabled state follows the
            // command's CanExecute.
            this.OneWayBind(ViewModel, x => x.EnrollMechanicCommand, x => x.guruEnrollSubmit.Command).DisposeWith(disposable);

            // The PAN and Aadhaar label texts come from the view model, so it can change the
            // caption next to those fields while the page is shown.
            this.Bind(ViewModel, x => x.Panlabel, x => x.panLabel.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Adharlabel, x => x.adharlabel.Text).DisposeWith(disposable);
            // The notification count's text and its visibility are separate properties, so the
            // view model can hide the badge without clearing the number.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
        });
    }
}
