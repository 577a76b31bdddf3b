/*
 * Handlers for the mechanic profile update page that copy control state into its view model. The
 * picker handlers load districts for a chosen state and show or hide the anniversary field. The
 * checkbox handlers copy each box into a boolean. For the part and service boxes they also enable
 * or dim the matching inputs, and clear their text when the box is unchecked. Upload buttons open
 * a MediaOptionPopup tagged with an image-slot string, and BackCall uses that same tag to route a
 * Base64ImageSource into a preview image and a base64 field on EditUser. Every handler
 * dereferences ViewModel, so it must be set before any event fires.
 */
using DormeDex.Renderer;
using ReactiveUI.Maui;
using CommunityToolkit.Maui.Views;
using DormeDex.ViewModels;
using System.Reactive;

namespace DormeDex.Views;

public partial class UpdateMechanicProfilePage : ReactiveContentPage<UpdateMechanicProfileViewModel>
{
	/// <summary>
	/// The direct cast on sender means this handler fits only a BorderlessPicker; any other sender
	/// throws InvalidCastException before the state check runs.
	/// </summary>
	private void shopstate_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The selected item must be a Models.State. Its value is converted with Convert.ToInt32,
		// so a non-numeric value throws a FormatException and a null value becomes 0. A cleared
		// picker loads no districts.
		var stateResp = ((BorderlessPicker)sender).SelectedItem as Models.State;
		if (stateResp != null)
			ViewModel.GetDistrictList(Convert.ToInt32(stateResp.value));
	}

    private void maritalstatus_SelectedIndexChanged(object sender, EventArgs e)
    {
		// A selected item that is not a Models.MaritalStatus becomes null through the as cast, so
		// it counts as no selection.
		var picker = sender as BorderlessPicker;
		ViewModel.Selectedmaritalstatus = picker.SelectedItem as Models.MaritalStatus;
        // The anniversary field is hidden only when the status value is exactly "2". Any other
        // value shows it. A null selection hides it.
        ViewModel.MrgAnniversaryVisible = ViewModel.Selectedmaritalstatus != null && ViewModel.Selectedmaritalstatus.value != "2";
    }

    /// <summary>
    /// Matches the image tag with exact, case-sensitive string comparison. A null argument or a tag
    /// with no branch leaves the view model unchanged. Each tag is one of the strings that the
    /// click handlers below pass to MediaOptionPopup.
    /// </summary>
    private void BackCall(object send, Models.Base64ImageSource e)
    {
        if (e != null)
        {
            if (e.imagetype == "MechProfilePic")
            {
                // FromStream takes a factory, so every image load opens a new MemoryStream over
                // the same bytes instead of rereading a stream that is already consumed.
                ViewModel.ProfilePicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                // The preview and the base64 string are set together, so the image on screen and
                // EditUser stay in step for this slot.
                ViewModel.EditUser.photo = e.base64Src;
            }
            else if (e.imagetype == "MechAdhar")
            {
                ViewModel.AadharPicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                ViewModel.EditUser.adharcardscannedcopy = e.base64Src;
            }
            else if (e.imagetype == "MechPan")
            {
                ViewModel.PANPicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                ViewModel.EditUser.pancardscannedcopy = e.base64Src;
            }
            else if (e.imagetype == "MechGarage")
            {
                ViewModel.ShopPicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                ViewModel.EditUser.garagePhoto = e.base64Src;
            }
            else if (e.imagetype == "MechPicMSRDSR")
            {
                ViewModel.WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                ViewModel.EditUser.picWithMsrDsr = e.base64Src;
            }
            else if (e.imagetype == "DocProof")
            {
                // DocProof is the only tag without the Mech prefix; its click handler,
                // docproof_Clicked, uses the same unprefixed string.
                ViewModel.DocProofPicture = ImageSource.FromStream(() => new MemoryStream(e.SrcByte));
                ViewModel.EditUser.DocumentProof = e.base64Src;
            }
        }
    }

    private void adharupload_Clicked(object sender, EventArgs e)
    {
        // The constructor string picks the BackCall branch that receives the result. Changing it
        // on only one side leaves the Aadhaar slot unfilled.
        MediaOptionPopup _popup = new MediaOptionPopup("MechAdhar");
        // A new popup is built on every click and shown over the application's main page rather
        // than over this page instance.
        Application.Current.MainPage.ShowPopup(_popup);
    }

    private void panBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup _popup = new MediaOptionPopup("MechPan");
        Application.Current.MainPage.ShowPopup(_popup);
    }
	private void garagephotoupload_Clicked(object sender, EventArgs e)
	{
		MediaOptionPopup _popup = new MediaOptionPopup("MechGarage");
		Application.Current.MainPage.ShowPopup(_popup);
	}
    private void picmsrdsrBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup _popup = new MediaOptionPopup("MechPicMSRDSR");
        Application.Current.MainPage.ShowPopup(_popup);
    }

    private void mechanical_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Reads IsChecked from the sender instead of e.Value. Both hold the new state once
        // CheckedChanged fires.
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Mechanical = checkBox.IsChecked;
    }

    private void electrical_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Electrical = checkBox.IsChecked;
    }

    private void bodywork_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.BodyWork = checkBox.IsChecked;
    }

    private void dormedex_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.DormeDex = checkBox.IsChecked;
    }

    private void ashokleyland_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.AshokLeyland = checkBox.IsChecked;
    }

    private void eicher_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Eicher = checkBox.IsChecked;
    }

    private void mahindra_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Mahindra = checkBox.IsChecked;
    }

    private void amw_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Amw = checkBox.IsChecked;
    }

    private void bharatBenz_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        ViewModel.BharatBenz = checkBox.IsChecked;
    }

    private void all_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        // Sets only its own flag; the other brand boxes are not ticked or cleared here.
        ViewModel.All = checkBox.IsChecked;
    }

    private void docproof_Clicked(object sender, EventArgs e)
	{
        MediaOptionPopup _popup = new MediaOptionPopup("DocProof");
        Application.Current.MainPage.ShowPopup(_popup);
    }

    private void resultImage1_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup _popup = new MediaOptionPopup("MechProfilePic");
        Application.Current.MainPage.ShowPopup(_popup);
    }

    private void engine_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // For example, unchecking sets Engine and EngineEnabled to false, empties
        // EngineApproxMonth and EngineBuyFrom, and dims the row to 0.5. Checking it again restores
        // true and opacity 1, but the two text fields stay empty.
        var status = sender as CheckBox;
        ViewModel.Engine = status.IsChecked;
        ViewModel.EngineEnabled = status.IsChecked;
        // Clearing happens only on uncheck, so text typed for an unselected part is not kept in
        // the view model.
        if(!status.IsChecked)
        {
            ViewModel.EngineApproxMonth = string.Empty;
            ViewModel.EngineBuyFrom = string.Empty;
            ViewModel.EngineOpacity = 0.5;
        }
        else
        {
            ViewModel.EngineOpacity = 1;
        }
    }

    private void gear_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Same pattern as engine: the flag, the enabled state and the dimming follow the box, and
        // both gear text fields are emptied on uncheck.
        var status = sender as CheckBox;
        ViewModel.Gears = status.IsChecked;
        ViewModel.GearEnabled = status.IsChecked;
        if (!status.IsChecked)
        {
            ViewModel.GearApproxMonth = string.Empty;
            ViewModel.GearBuyFrom = string.Empty;
            ViewModel.GearOpacity = 0.5;
        }
        else
        {
            ViewModel.GearOpacity = 1;
        }
    }

    private void breakparts_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // The box sets BrakeParts, but its opacity property is BrakePartsOpacity, unlike the
        // shorter Opacity names used for engine and gear.
        var status = sender as CheckBox;
        ViewModel.BrakeParts = status.IsChecked;
        ViewModel.BrakeEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.BrakeApproxMonth = string.Empty;
            ViewModel.BrakeBuyFrom = string.Empty;
            ViewModel.BrakePartsOpacity = 0.5;
        }
        else
        {
            ViewModel.BrakePartsOpacity = 1;
        }
    }

    private void clutches_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Clutch follows the engine pattern: unchecking empties ClutchApproxMonth and
        // ClutchBuyFrom and dims the row.
        var status = sender as CheckBox;
        ViewModel.Clutches = status.IsChecked;
        ViewModel.ClutchEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.ClutchApproxMonth = string.Empty;
            ViewModel.ClutchBuyFrom = string.Empty;
            ViewModel.ClutchOpacity = 0.5;
        }
        else
        {
            ViewModel.ClutchOpacity = 1;
        }
    }

    private void radiator_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Radiator follows the same pattern, with its own month and buy-from fields.
        var status = sender as CheckBox;
        ViewModel.Radiator = status.IsChecked;
        ViewModel.RadiatorEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.RadiatorApproxMonth = string.Empty;
            ViewModel.RadiatorBuyFrom = string.Empty;
            ViewModel.RadiatorOpacity = 0.5;
        }
        else
        {
            ViewModel.RadiatorOpacity = 1;
        }
    }

    private void elctricalwork_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // The box sets ElectricWork and ElectricEnabled, and on uncheck it clears
        // ElectricApproxMonth and ElectricBuyFrom.
        var status = sender as CheckBox;
        ViewModel.ElectricWork = status.IsChecked;
        ViewModel.ElectricEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.ElectricApproxMonth = string.Empty;
            ViewModel.ElectricBuyFrom = string.Empty;
            ViewModel.ElectricWorkOpacity = 0.5;
        }
        else
        {
            ViewModel.ElectricWorkOpacity = 1;
        }
    }

    private void suspension_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Service rows like this have one text value instead of a month and a buy-from pair. The
        // boolean is SuspensionStatus, and Suspension itself is the string that gets cleared.
        var status = sender as CheckBox;
        ViewModel.SuspensionStatus = status.IsChecked;
        ViewModel.SuspensionEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.Suspension = string.Empty;
            ViewModel.SuspensionOpacity = 0.5;
        }
        else
        {
            ViewModel.SuspensionOpacity = 1;
        }
    }

    private void bodyParts_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var status = sender as CheckBox;
        // BodyPartStatus is the flag and BodyPart the text, which is emptied when the box is
        // unchecked.
        ViewModel.BodyPartStatus = status.IsChecked;
        ViewModel.BodyPartEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.BodyPart = string.Empty;
            ViewModel.BodyPartsOpacity = 0.5;
        }
        else
        {
            ViewModel.BodyPartsOpacity = 1;
        }
    }

    private void generalService_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var status = sender as CheckBox;
        // General service follows the single-text pattern of suspension.
        ViewModel.GeneralServiceStatus = status.IsChecked;
        ViewModel.GeneralServiceEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.GeneralService = string.Empty;
            ViewModel.GeneralServiceOpacity = 0.5;
        }
        else
        {
            ViewModel.GeneralServiceOpacity = 1;
        }
    }

    private void oilfilterService_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var status = sender as CheckBox;
        // Unchecking empties OilFilterService and dims its row to 0.5.
        ViewModel.OilFilterServiceStatus = status.IsChecked;
        ViewModel.OilFilterServiceEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.OilFilterService = string.Empty;
            ViewModel.OilFilterServiceOpacity = 0.5;
        }
        else
        {
            ViewModel.OilFilterServiceOpacity = 1;
        }
    }

    private void rearAxleRepair_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var status = sender as CheckBox;
        // Rear axle repair uses the same Status, Enabled, text and opacity set as the other
        // single-text services.
        ViewModel.RearAxleRepairStatus = status.IsChecked;
        ViewModel.RearAxleRepairEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.RearAxleRepair = string.Empty;
            ViewModel.RearAxleRepairOpacity = 0.5;
        }
        else
        {
            ViewModel.RearAxleRepairOpacity = 1;
        }
    }

    private void propellerShaftRepairs_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var status = sender as CheckBox;
        // The opacity property here is PropellerShaftRepairOpacity, singular, while the text and
        // flag use the plural PropellerShaftRepairs name.
        ViewModel.PropellerShaftRepairsStatus = status.IsChecked;
        ViewModel.PropellerShaftRepairsEnabled = status.IsChecked;
        if(!status.IsChecked)
        {
            ViewModel.PropellerShaftRepairs = string.Empty;
            ViewModel.PropellerShaftRepairOpacity = 0.5;
        }
        else
        {
            ViewModel.PropellerShaftRepairOpacity = 1;
        }
    }

    private void tdsLite_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Sets only the flag; this box has no enabled state or opacity to keep in step.
        CheckBox checkBox = sender as CheckBox;
        ViewModel.TDSLite = checkBox.IsChecked;
    }

    private void other_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // Enables and dims its input like the part boxes, but clears no text on uncheck, so an
        // earlier entry stays in the view model.
        CheckBox checkBox = sender as CheckBox;
        ViewModel.Others = checkBox.IsChecked;
        ViewModel.OthersEnabled = checkBox.IsChecked;
        if(checkBox.IsChecked)
        {
            ViewModel.OtherOpacity = 1;
        }
        else
        {
            ViewModel.OtherOpacity = 0.5;
        }
    }

    private void insite_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        CheckBox checkBox = sender as CheckBox;
        // Sets only the InSite flag, with no dependent inputs.
        ViewModel.InSite = checkBox.IsChecked;
    }
}
