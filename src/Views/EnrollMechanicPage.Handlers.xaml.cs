/*
 * Event handlers for the enroll-mechanic page that copy control input into the view model. Each
 * upload button opens a MediaOptionPopup tagged with a string key. BackCall takes a
 * Base64ImageSource and matches its imagetype against those same keys to set a preview image and a
 * base64 field on EditUser. Checkbox handlers copy IsChecked into view-model flags.
 * Service-category checkboxes also set an Enabled flag and an opacity of 1 or 0.5, and clear their
 * dependent text when unchecked. Picker handlers load districts, toggle the anniversary field, or
 * fill the garage name.
 */
using CommunityToolkit.Maui.Views;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Linq;
using DormeDex.Models;
using DormeDex.Renderer;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class EnrollMechanicPage : ReactiveContentPage<EnrollMechanicViewModel>
{
    /// <summary>
    /// The key given to the popup must equal, character for character, the string BackCall tests
    /// for this slot; with any other key the chosen image is never stored.
    /// </summary>
    private void adharupload_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollAdhar");
        // The popup is shown over Application.Current.MainPage rather than over this page
        // instance.
        Application.Current.MainPage.ShowPopup(popup);
    }

    private void panBtn_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollPan");
        Application.Current.MainPage.ShowPopup(popup);
    }

    private void garagephotoupload_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollGarage");
        Application.Current.MainPage.ShowPopup(popup);
    }

    private void picmsrdsrBtn_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollPicMSRDSR");
        Application.Current.MainPage.ShowPopup(popup);
    }

    /// <summary>
    /// Checkbox handlers cast sender with `as`, so they must only be attached to CheckBox controls;
    /// any other sender gives null and reading IsChecked then throws NullReferenceException.
    /// </summary>
    private void mechanical_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Mechanical = checkBox.IsChecked;
    }

    private void electrical_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Electrical = checkBox.IsChecked;
    }

    private void bodywork_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.BodyWork = checkBox.IsChecked;
    }

    private void dormedex_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.DormeDex = checkBox.IsChecked;
    }

    private void ashokleyland_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.AshokLeyland = checkBox.IsChecked;
    }

    private void eicher_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Eicher = checkBox.IsChecked;
    }

    private void mahindra_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Mahindra = checkBox.IsChecked;
    }

    private void amw_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Amw = checkBox.IsChecked;
    }

    private void bharatBenz_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.BharatBenz = checkBox.IsChecked;
    }

    /// <summary>
    /// Only the All flag is set here; the individual brand flags keep whatever values their own
    /// checkboxes gave them.
    /// </summary>
    private void all_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.All = checkBox.IsChecked;
    }

    private void docproof_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollDocProof");
        Application.Current.MainPage.ShowPopup(popup);
    }

    /// <summary>
    /// Engine and EngineEnabled both follow the checkbox. Unchecking empties the month and source
    /// fields and dims the row to 0.5. Rechecking restores opacity 1 but does not bring back
    /// cleared text. For example, month "6" becomes "" on uncheck and stays "" after recheck.
    /// </summary>
    private void engine_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Engine = checkBox.IsChecked;
        ViewModel.EngineEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.EngineApproxMonth = string.Empty;
            ViewModel.EngineBuyFrom = string.Empty;
            ViewModel.EngineOpacity = 0.5d;
        }
        else
        {
            ViewModel.EngineOpacity = 1d;
        }


    }

    private void resultImage1_Clicked(System.Object sender, System.EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("MechEnrollProfilePic");
        Application.Current.MainPage.ShowPopup(popup);
    }


    /// <summary>
    /// Same pattern as the engine row, applied to the gear flag, enabled state, month, source and
    /// opacity.
    /// </summary>
    private void gear_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Gears = checkBox.IsChecked;
        ViewModel.GearEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.GearApproxMonth = string.Empty;
            ViewModel.GearBuyFrom = string.Empty;
            ViewModel.GearOpacity = 0.5d;
        }
        else
        {
            ViewModel.GearOpacity = 1d;
        }
    }

    /// <summary>
    /// Same pattern for brake parts; the flag, enabled state and cleared fields use Brake names,
    /// and the opacity is BrakePartsOpacity.
    /// </summary>
    private void breakparts_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.BrakeParts = checkBox.IsChecked;
        ViewModel.BrakeEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.BrakeApproxMonth = string.Empty;
            ViewModel.BrakeBuyFrom = string.Empty;
            ViewModel.BrakePartsOpacity = 0.5d;
        }
        else
        {
            ViewModel.BrakePartsOpacity = 1d;
        }

    }

    /// <summary>
    /// Same pattern for clutches: unchecking clears ClutchApproxMonth and ClutchBuyFrom and sets
    /// opacity to 0.5.
    /// </summary>
    private void clutches_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Clutches = checkBox.IsChecked;
        ViewModel.ClutchEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.ClutchApproxMonth = string.Empty;
            ViewModel.ClutchBuyFrom = string.Empty;
            ViewModel.ClutchOpacity = 0.5d;
        }
        else
        {
            ViewModel.ClutchOpacity = 1d;
        }
    }

    /// <summary>
    /// Same pattern for the radiator row.
    /// </summary>
    private void radiator_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Radiator = checkBox.IsChecked;
        ViewModel.RadiatorEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.RadiatorApproxMonth = string.Empty;
            ViewModel.RadiatorBuyFrom = string.Empty;
            ViewModel.RadiatorOpacity = 0.5d;
        }
        else
        {
            ViewModel.RadiatorOpacity = 1d;
        }
    }

    /// <summary>
    /// Same pattern for electrical work; it sets ElectricWork, which is a different flag from
    /// Electrical set in electrical_CheckedChanged.
    /// </summary>
    private void elctricalwork_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.ElectricWork = checkBox.IsChecked;
        ViewModel.ElectricEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.ElectricApproxMonth = string.Empty;
            ViewModel.ElectricBuyFrom = string.Empty;
            ViewModel.ElectricWorkOpacity = 0.5d;
        }
        else
        {
            ViewModel.ElectricWorkOpacity = 1d;
        }
    }

    /// <summary>
    /// This row and the ones after it use a single text field instead of a month and source pair.
    /// Unchecking empties Suspension and dims the row, and rechecking only restores opacity.
    /// </summary>
    private void suspension_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.SuspensionStatus = checkBox.IsChecked;
        ViewModel.SuspensionEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.Suspension = string.Empty;
            ViewModel.SuspensionOpacity = 0.5d;
        }
        else
        {
            ViewModel.SuspensionOpacity = 1d;
        }

    }

    /// <summary>
    /// Single-field pattern: BodyPartStatus and BodyPartEnabled follow the box, and unchecking
    /// clears BodyPart.
    /// </summary>
    private void bodyParts_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.BodyPartStatus = checkBox.IsChecked;
        ViewModel.BodyPartEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.BodyPart = string.Empty;
            ViewModel.BodyPartsOpacity = 0.5d;
        }
        else
        {
            ViewModel.BodyPartsOpacity = 1d;
        }

    }

    /// <summary>
    /// Single-field pattern for general service.
    /// </summary>
    private void generalService_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.GeneralServiceStatus = checkBox.IsChecked;
        ViewModel.GeneralServiceEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.GeneralService = string.Empty;
            ViewModel.GeneralServiceOpacity = 0.5d;
        }
        else
        {
            ViewModel.GeneralServiceOpacity = 1d;
        }

    }

    /// <summary>
    /// Single-field pattern for oil filter service.
    /// </summary>
    private void oilfilterService_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.OilFilterServiceStatus = checkBox.IsChecked;
        ViewModel.OilFilterServiceEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.OilFilterService = string.Empty;
            ViewModel.OilFilterServiceOpacity = 0.5d;
        }
        else
        {
            ViewModel.OilFilterServiceOpacity = 1d;
        }
    }

    /// <summary>
    /// Single-field pattern for rear axle repair.
    /// </summary>
    private void rearAxleRepair_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.RearAxleRepairStatus = checkBox.IsChecked;
        ViewModel.RearAxleRepairEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.RearAxleRepair = string.Empty;
            ViewModel.RearAxleRepairOpacity = 0.5d;
        }
        else
        {
            ViewModel.RearAxleRepairOpacity = 1d;
        }
    }

    /// <summary>
    /// Single-field pattern for propeller shaft repairs; the opacity property uses the singular
    /// name PropellerShaftRepairOpacity.
    /// </summary>
    private void propellerShaftRepairs_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.PropellerShaftRepairsStatus = checkBox.IsChecked;
        ViewModel.PropellerShaftRepairsEnabled = checkBox.IsChecked;
        if (!checkBox.IsChecked)
        {
            ViewModel.PropellerShaftRepairs = string.Empty;
            ViewModel.PropellerShaftRepairOpacity = 0.5d;
        }
        else
        {
            ViewModel.PropellerShaftRepairOpacity = 1d;
        }
    }

    /// <summary>
    /// Every non-null state choice requests that state's districts by numeric id; a State whose
    /// value is "7" calls GetDistrictList(7).
    /// </summary>
    private void shopstate_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        var picker = sender as BorderlessPicker;
        var selected = picker.SelectedItem as State;
        // The state value must parse as an integer. A picker cleared when its list arrives has no
        // item and loads no districts.
        if (selected != null)
            ViewModel.GetDistrictList(Convert.ToInt32(selected.value));
    }

    private void maritalstatus_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        var picker = sender as BorderlessPicker;
        // The selection is stored first because the next line reads it back from the view model.
        ViewModel.Selectedmaritalstatus = picker.SelectedItem as MaritalStatus;
        // The anniversary field shows for any selected status whose value is not "2" and hides
        // when nothing is selected. For example, value "1" shows it, while "2" or null hides it.
        ViewModel.MrgAnniversaryVisible = ViewModel.Selectedmaritalstatus != null && ViewModel.Selectedmaritalstatus.value != "2";
    }

    /// <summary>
    /// Routes a picked image by its imagetype key. A null argument is ignored, as is a key that
    /// matches none of the six strings. The keys are distinct, so at most one branch runs. A
    /// matching branch sets the view model's preview ImageSource from SrcByte and stores base64Src
    /// in the matching EditUser field.
    /// </summary>
    private void BackCall(object send, Base64ImageSource e)
    {
        if (e != null)
        {
            if (e.imagetype ==  "MechEnrollProfilePic")
            {
                // The factory lambda opens a fresh MemoryStream over SrcByte each time it is
                // invoked, so the image source can be read more than once.
                ViewModel.ProfilePicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.photo = e.base64Src;
            }
            // The Aadhar key fills AadharPicture for preview and adharcardscannedcopy with the
            // base64 text.
            if (e.imagetype ==  "MechEnrollAdhar")
            {
                ViewModel.AadharPicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.adharcardscannedcopy = e.base64Src;
            }
            if (e.imagetype ==  "MechEnrollPan")
            {
                ViewModel.PANPicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.pancardscannedcopy = e.base64Src;
            }
            if (e.imagetype ==  "MechEnrollGarage")
            {
                ViewModel.ShopPicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.garagePhoto = e.base64Src;
            }
            // The MSRDSR key fills WithMSRDSRPicture and picWithMsrDsr.
            if (e.imagetype ==  "MechEnrollPicMSRDSR")
            {
                ViewModel.WithMSRDSRPicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.picWithMsrDsr = e.base64Src;
            }
            // The document-proof key fills DocProofPicture and DocumentProof.
            if (e.imagetype ==  "MechEnrollDocProof")
            {
                ViewModel.DocProofPicture = ImageSource.FromStream(()=> new MemoryStream(e.SrcByte));
                ViewModel.EditUser.DocumentProof = e.base64Src;
            }
        }
    }

    /// <summary>
    /// TDSLite is a plain flag with no enabled state or opacity tied to it.
    /// </summary>
    private void tdsLite_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.TDSLite = checkBox.IsChecked;
    }

    /// <summary>
    /// Unlike the service rows, unchecking Others only disables and dims the row; it clears no
    /// text, so earlier input stays in the view model.
    /// </summary>
    private void other_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.Others = checkBox.IsChecked;
        ViewModel.OthersEnabled = checkBox.IsChecked;
        if (checkBox.IsChecked)
        {
            ViewModel.OtherOpacity = 1d;
        }
        else
        {
            ViewModel.OtherOpacity = 0.5d;

        }
    }

    /// <summary>
    /// InSite is a plain flag that mirrors the checkbox.
    /// </summary>
    private void insite_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
    {
        var checkBox = sender as CheckBox;
        ViewModel.InSite = checkBox.IsChecked;
    }

    /// <summary>
    /// A null selection returns early and leaves GarageNameVisible and GarageName as they were.
    /// </summary>
    private void garageid_SelectedIndexChanged(System.Object sender, System.EventArgs e)
    {
        var picker = sender as BorderlessPicker;
        var selected = picker.SelectedItem as GarageIDS;
        if (selected == null)
            return;
        // Value "0" shows the garage-name entry and empties it so it can be typed in. Any other
        // value hides the entry and copies the item's text. For example, value "12" with text
        // "North Bay" sets GarageName to "North Bay" and GarageNameVisible to false.
        ViewModel.GarageNameVisible = selected.value.Equals("0");
        ViewModel.GarageName = selected.value.Equals("0") ? string.Empty : selected.text;
    }
}
