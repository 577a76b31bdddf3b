/*
 * Builds the mechanic profile form page. It caps three date pickers at today and creates its view
 * model from the two constructor arguments. On each activation it wires the form controls to that
 * view model with ReactiveUI bindings. Picker lists and commands flow one way from the view model
 * to the screen. Values, selections, check states, enabled flags, opacities and image sources are
 * bound two-way, so edits reach the view model and view-model changes reach the screen. The
 * bindings and the popup handler are tied to the activation's disposable, so deactivation removes
 * them all and the next activation builds a fresh set.
 */
using System;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using DormeDex.ViewModels;
using DormeDex.Models;
using ReactiveUI.Maui;

namespace DormeDex.Views;

public partial class UpdateMechanicProfilePage : ReactiveContentPage<UpdateMechanicProfileViewModel>
{
    /// <summary>
    /// Takes the program code and user name only to hand them to the view model, and keeps no copy
    /// of its own. No binding exists until the page is activated, because all wiring waits for
    /// WhenActivated.
    /// </summary>
    public UpdateMechanicProfilePage(string programcode, string userName)
    {
        // Must run first. It loads the XAML and assigns the named controls such as dob and
        // anniversarydate, which are null until then, so the date limits below would throw if
        // moved above it.
        InitializeComponent();

        // DateTime.Today is read once, at construction, and gives midnight of the current local
        // day. A page left open past midnight keeps the earlier day as its limit. Setting the
        // limit here, before any binding exists, means no future date of birth can be picked.
        dob.MaximumDate = DateTime.Today;
        // Same cap for the anniversary date, so it can't be set in the future.
        anniversarydate.MaximumDate = DateTime.Today;
        // Same cap for the business incorporation date.
        dobusinessincorp.MaximumDate = DateTime.Today;

        // The view model is created here, not inside WhenActivated, so it outlives each
        // deactivation. Values entered before a deactivation are still present when the bindings
        // are rebuilt on the next activation.
        ViewModel = new UpdateMechanicProfileViewModel(programcode, userName);

        // The callback runs on every activation. The disposable it receives collects everything
        // registered with DisposeWith, and disposing it on deactivation removes every binding at
        // once. Without DisposeWith, a binding would outlive its activation, and a second
        // activation would stack a duplicate on top of it.
        this.WhenActivated(disposable =>
        {
            // The popup's event is static, so this page's handler is added on activation and removed
            // on deactivation.
            MediaOptionPopup.mEventHandler += BackCall;
            // Disposable.Create runs its action when the activation's disposable is disposed.
            // Because the event is static, it holds a reference to this page. A handler left
            // attached would keep the page alive and still run BackCall on it, and each
            // re-activation would add one more copy, so a single popup event would call BackCall
            // several times.
            Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);

            // OneWayBind pushes the command from the view model to the button. A button never
            // writes a command back, so two-way binding isn't needed. The button's enabled state
            // follows the command's CanExecute.
            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);

            // Back navigation is a bound command like the others. It is separate from BackCall,
            // which this page reaches through the popup's event.
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
           
            //basic details
            this.Bind(ViewModel, x => x.MobileNo, x => x.mobileno.Text).DisposeWith(disposable);
            // Bind is two-way: picking a date writes UserDOB, and a new UserDOB moves the picker.
            // The MaximumDate set in the constructor stays in force on the picker while it is
            // bound.
            this.Bind(ViewModel, x => x.UserDOB, x => x.dob.Date).DisposeWith(disposable);

            // The list is bound one-way and before the selection bindings, because a picker can
            // only select an entry that is already in its items. A selection applied first would
            // have no entry to match.
            this.OneWayBind(ViewModel, x => x.MaritalStatus, x => x.maritalstatus.ItemsSource).DisposeWith(disposable);
            // Both the selected item and its index are bound two-way, and the picker keeps them in
            // step. A view-model change to either one moves the picker, which then writes the
            // other property back. For example, index 1 goes with the second item in
            // MaritalStatus.
            this.Bind(ViewModel, x => x.Selectedmaritalstatus, x => x.maritalstatus.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedmaritalstatusIndex, x => x.maritalstatus.SelectedIndex).DisposeWith(disposable);

            this.Bind(ViewModel, x => x.UserDOA, x => x.anniversarydate.Date).DisposeWith(disposable);

            // The anniversary block's visibility comes from MrgAnniversaryVisible. Hiding the
            // block doesn't clear UserDOA, whose binding stays in place.
            this.Bind(ViewModel, x => x.MrgAnniversaryVisible, x => x.AnniversaryBlk.IsVisible).DisposeWith(disposable);

            // Education follows the same order: list first, then item, then index.
            this.OneWayBind(ViewModel, x => x.EducationStatus, x => x.education.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducation, x => x.education.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedEducationIndex, x => x.education.SelectedIndex).DisposeWith(disposable);

            // UserAdharNo and UserPANNo receive the entry text as typed. The page itself applies
            // no format or length check.
            this.Bind(ViewModel, x => x.UserAdharNo, x => x.adharcard.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.UserPANNo, x => x.pan.Text).DisposeWith(disposable);
            // Entry text flows back on each change, so the view model sees partial input such as a
            // half-typed number, not only the final value.
            this.Bind(ViewModel, x => x.NoOfDependents, x => x.noofdependents.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopOwnerName, x => x.mechname.Text).DisposeWith(disposable);

            // Account type uses the same list-then-selection order as the pickers above.
            this.OneWayBind(ViewModel, x => x.AccountType, x => x.acctType.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AccountTypeSelectedItem, x => x.acctType.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AccountTypeSelectedIndex, x => x.acctType.SelectedIndex).DisposeWith(disposable);

            //Vehicle Services
            this.Bind(ViewModel, x => x.Mechanical, x => x.mechanical.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Electrical, x => x.electrical.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyWork, x => x.bodywork.IsChecked).DisposeWith(disposable);

            //GarageTypeDetails
            this.OneWayBind(ViewModel, x => x.GarageTypes, x => x.garagetype.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageType, x => x.garagetype.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageTypeIndex, x => x.garagetype.SelectedIndex).DisposeWith(disposable);
            // One view-model flag, GarageTypeEnable, sets IsEnabled on the garage type picker, the
            // owner name entry and the garage id picker, and on each one's frame. The whole group
            // therefore locks and unlocks together.
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garagetypeframe.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garagetype.IsEnabled).DisposeWith(disposable);

            this.Bind(ViewModel, x => x.GarageOwnerName, x => x.garageownername.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageownername.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageownernameframe.IsEnabled).DisposeWith(disposable);

            // For garage id, the index is bound before the item, but the list still comes first so
            // both have entries to refer to.
            this.OneWayBind(ViewModel, x => x.GarageIds, x => x.garageid.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageIDSelectedIndex, x => x.garageid.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageId, x => x.garageid.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageid.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GarageTypeEnable, x => x.garageidframe.IsEnabled).DisposeWith(disposable);

            // The own/lease picker follows the list, item, index order.
            this.OneWayBind(ViewModel, x => x.GarageOwnLeases, x => x.garageownlease.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageOwnLeases, x => x.garageownlease.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedGarageOwnLeasesIndex, x => x.garageownlease.SelectedIndex).DisposeWith(disposable);

            // GarageAreaSQFT takes the area as plain text, with no unit handling on the page.
            this.Bind(ViewModel, x => x.GarageAreaSQFT, x => x.garageareasqft.Text).DisposeWith(disposable);

            //Diagnostic Tools
            this.Bind(ViewModel, x => x.InSite, x => x.insite.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.TDSLite, x => x.tdsLite.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Others, x => x.other.IsChecked).DisposeWith(disposable);
            // OthersEnabled, not the Others box itself, decides whether the free-text entry
            // accepts input. The page doesn't link the two, so whatever sets OthersEnabled keeps
            // them in line.
            this.Bind(ViewModel, x => x.OthersEnabled, x => x.otherdiagnostic.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AvailabilityofDiagnosticToolsOthers, x => x.otherdiagnostic.Text).DisposeWith(disposable);

            // One OtherOpacity value dims the label, frame and entry together, so the greyed look
            // matches across the three. Opacity is visual only and doesn't block input; that is
            // IsEnabled's job.
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OtherOpacity, x => x.otherdiagnostic.Opacity).DisposeWith(disposable);

            //Address
            this.Bind(ViewModel, x => x.AddressLine1, x => x.addr1.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AddressLine2, x => x.addr2.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopCity, x => x.shopcity.Text).DisposeWith(disposable);

            // States and districts are separate lists, each bound on its own. The page doesn't
            // filter districts by the selected state.
            this.OneWayBind(ViewModel, x => x.States, x => x.shopstate.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedState, x => x.shopstate.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedStateIndex, x => x.shopstate.SelectedIndex).DisposeWith(disposable);


            this.OneWayBind(ViewModel, x => x.Districts, x => x.shopdistrict.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrict, x => x.shopdistrict.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDistrictIndex, x => x.shopdistrict.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTehsil, x => x.shoptehsil.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopTaluka, x => x.shoptaluka.Text).DisposeWith(disposable);
            // The pin code is bound as text, so leading zeros and partial input reach the view
            // model unchanged.
            this.Bind(ViewModel, x => x.ShopPin, x => x.shoppin.Text).DisposeWith(disposable);

            //Access of vehicles
            this.Bind(ViewModel, x => x.Username, x => x.username.Text).DisposeWith(disposable);

            //Purchased from
            this.Bind(ViewModel, x => x.DormeDex, x => x.dormedex.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.AshokLeyland, x => x.ashokleyland.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Eicher, x => x.eicher.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Mahindra, x => x.mahindra.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Amw, x => x.amw.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BharatBenz, x => x.bharatBenz.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.All, x => x.all.IsChecked).DisposeWith(disposable);

            // The vehicle model service picker follows the list, item, index order.
            this.OneWayBind(ViewModel, x => x.VehicleModelTypeServices, x => x.vehicletypeservice.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeService, x => x.vehicletypeservice.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedVehicleModelTypeServiceIndex, x => x.vehicletypeservice.SelectedIndex).DisposeWith(disposable);

            // The type of vehicles attended picker follows the same order.
            this.OneWayBind(ViewModel, x => x.TypeofVehiclesAttendeds, x => x.typevehicleattend.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttended, x => x.typevehicleattend.SelectedItem).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedTypeofVehiclesAttendedIndex, x => x.typevehicleattend.SelectedIndex).DisposeWith(disposable);

            // The incorporation date is bound two-way, and the constructor caps its picker at
            // today.
            this.Bind(ViewModel, x => x.DateofBusinessIncorp, x => x.dobusinessincorp.Date).DisposeWith(disposable);

            //Address Proof
            this.Bind(ViewModel, x => x.ProofType, x => x.prooftype.Text).DisposeWith(disposable);

            //Upload address proof
            this.Bind(ViewModel, x => x.DocProofPicture, x => x.docproof.Source).DisposeWith(disposable);

            //Spare Parts
            this.OneWayBind(ViewModel, x => x.SpareParts, x => x.sparepart.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedSparePartIndex, x => x.sparepart.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedSparePart, x => x.sparepart.SelectedItem).DisposeWith(disposable);

            //Lubricants
            this.OneWayBind(ViewModel, x => x.Lubricants, x => x.lubricant.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedLubricantIndex, x => x.lubricant.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedLubricant, x => x.lubricant.SelectedItem).DisposeWith(disposable);

            //DEF
            this.OneWayBind(ViewModel, x => x.DEFs, x => x.def.ItemsSource).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDEFIndex, x => x.def.SelectedIndex).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SelectedDEF, x => x.def.SelectedItem).DisposeWith(disposable);

            //Input Sources
            this.Bind(ViewModel, x => x.Engine, x => x.engine.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineApproxMonth, x => x.engineapproxmonth.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineBuyFrom, x => x.enginebuyfrom.Text).DisposeWith(disposable);
            // EngineEnabled, not the Engine box, decides whether the two entries accept input.
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.engineapproxmonth.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineEnabled, x => x.enginebuyfrom.IsEnabled).DisposeWith(disposable);
            // EngineOpacity is shared by six elements, so both halves of the row dim together.
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapprox.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.engineapproxmonthframe.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuy.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuylabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.EngineOpacity, x => x.enginebuyfromframe.Opacity).DisposeWith(disposable);

            // Gears repeat the engine pattern with their own properties.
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

            // Brake parts repeat the same pattern.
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

            // Clutches repeat the same pattern.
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

            // The radiator group repeats the same pattern.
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

            // Electrical work repeats the same pattern.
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

            // From suspension on, each row has a check box with a Status property, a single entry,
            // an Enabled flag, and an Opacity shared by grid, label and frame. The box binds to
            // SuspensionStatus, while Suspension carries the entry text.
            this.Bind(ViewModel, x => x.SuspensionStatus, x => x.suspension.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Suspension, x => x.suspensionentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionEnabled, x => x.suspensionentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensiongrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensionlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.SuspensionOpacity, x => x.suspensionframe.Opacity).DisposeWith(disposable);

            // Body parts use the single-entry pattern.
            this.Bind(ViewModel, x => x.BodyPartStatus, x => x.bodyParts.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPart, x => x.bodyPartsentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartEnabled, x => x.bodyPartsentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodypartsgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodypartslabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.BodyPartsOpacity, x => x.bodyPartsframe.Opacity).DisposeWith(disposable);

            // General service uses the single-entry pattern.
            this.Bind(ViewModel, x => x.GeneralServiceStatus, x => x.generalService.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralService, x => x.generalServiceentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceEnabled, x => x.generalServiceentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServicegrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServicelabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.GeneralServiceOpacity, x => x.generalServiceframe.Opacity).DisposeWith(disposable);

            // Oil filter service uses the single-entry pattern.
            this.Bind(ViewModel, x => x.OilFilterServiceStatus, x => x.oilfilterService.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterService, x => x.oilfilterServiceentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceEnabled, x => x.oilfilterServiceentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfiltergrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfilterlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.OilFilterServiceOpacity, x => x.oilfilterServiceframe.Opacity).DisposeWith(disposable);

            // Rear axle repair uses the single-entry pattern.
            this.Bind(ViewModel, x => x.RearAxleRepairStatus, x => x.rearAxleRepair.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepair, x => x.rearAxleRepairentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairEnabled, x => x.rearAxleRepairentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearaxleRepairgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearaxleRepairlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.RearAxleRepairOpacity, x => x.rearAxleRepairframe.Opacity).DisposeWith(disposable);

            // Propeller shaft repairs use the single-entry pattern.
            this.Bind(ViewModel, x => x.PropellerShaftRepairsStatus, x => x.propellerShaftRepairs.IsChecked).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairs, x => x.propellerShaftRepairsentry.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairsEnabled, x => x.propellerShaftRepairsentry.IsEnabled).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellershaftgrid.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellershaftlabel.Opacity).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PropellerShaftRepairOpacity, x => x.propellerShaftRepairsframe.Opacity).DisposeWith(disposable);

            // The four document and photo images are shown from view-model properties. The page
            // binds them but sets none of them itself.
            this.Bind(ViewModel, x => x.AadharPicture, x => x.aadharcardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.PANPicture, x => x.pancardCopy.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.ShopPicture, x => x.garagePhoto.Source).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.WithMSRDSRPicture, x => x.picmsrdsr.Source).DisposeWith(disposable);
            // Submit is bound one-way like the other commands. When it runs, the view model
            // already holds every edit, because each two-way binding above writes changes back as
            // they happen.
            this.OneWayBind(ViewModel, x => x.MechanicProfileUpdateCommand, x => x.guruSubmit.Command).DisposeWith(disposable);

            // The PAN and Aadhaar label texts come from the view model, so their wording can
            // change at run time.
            this.Bind(ViewModel, x => x.Panlabel, x => x.panLabel.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.Adharlabel, x => x.adharlabel.Text).DisposeWith(disposable);
            // The count's text and its visibility are separate properties. The page hides the
            // badge only when NotificationCountVisible says so, not when the count is zero.
            this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
            this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);
        });
    }
}
