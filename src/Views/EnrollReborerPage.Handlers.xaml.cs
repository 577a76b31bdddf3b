/*
 * Event handlers for an enrollment page copy what the user picks, ticks or uploads into the page's
 * view model. Each image button opens a MediaOptionPopup labelled with a tag string. BackCall
 * takes a Base64ImageSource and uses its imagetype tag to choose which preview image and which
 * EditUser field receive the picture. Picker handlers reload districts, show or hide the
 * anniversary and workshop-name fields, and set the garage name. Check box handlers mirror each
 * box's checked state into a view model flag, and the engine box also clears and dims its related
 * inputs.
 */
using CommunityToolkit.Maui.Views;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.Renderer;
using DormeDex.ViewModels;


namespace DormeDex.Views;


public partial class EnrollReborerPage : ReactiveContentPage<EnrollReborerViewModel>
{
    /// <summary>
    /// BackCall compares imagetype against six fixed strings. A null argument, or a tag matching
    /// none of them, leaves the view model unchanged. Each matched branch sets a preview
    /// ImageSource and the matching base64 field together, so what is shown and what is stored on
    /// EditUser come from the same image.
    /// </summary>
    private void BackCall(object send, Base64ImageSource a)

    {
        if (a != null)
        {
            if (a.imagetype == "EnrollReborerProfilePic")
            {
                // The lambda builds a new MemoryStream over SrcByte every time it is invoked, so a
                // repeated read of the image gets a fresh stream positioned at the start.
                ViewModel.ProfilePicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.photo = a.base64Src;
            }
            else if (a.imagetype == "EnrollReborerAdhar")
            {
                ViewModel.AadharPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.adharcardscannedcopy = a.base64Src;
            }
            else if (a.imagetype == "EnrollReborerPan")
            {
                ViewModel.PANPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.pancardscannedcopy = a.base64Src;
            }
            else if (a.imagetype == "EnrollReborerPicMSRDSR")
            {
                ViewModel.WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.picWithMsrDsr = a.base64Src;
            }
            else if (a.imagetype == "EnrollReborerDocProof")
            {
                ViewModel.DocProofPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.DocumentProof = a.base64Src;
            }
            else if (a.imagetype == "EnrollReborerGarage")
            {
                ViewModel.ShopPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.workshopPhoto = a.base64Src;
            }
        }
    }

    private void garagephotoupload_Clicked(object sender, EventArgs e)
    {
        // The string given to the popup names the image slot. BackCall picks its branch by
        // comparing a Base64ImageSource's imagetype with strings of this form. The popup opens
        // over the application's current main page.
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerGarage");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void resultImage1_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerProfilePic");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void adharupload_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerAdhar");
        Application.Current.MainPage.ShowPopup(pop);
    }

    private void panBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerPan");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void shopphotoupload_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerShop");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void picmsrdsrBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerPicMSRDSR");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void docproof_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup pop = new MediaOptionPopup("EnrollReborerDocProof");
        Application.Current.MainPage.ShowPopup(pop);
    }
    private void shopstate_SelectedIndexChanged(object sender, EventArgs e)
    {
        var state = (sender as BorderlessPicker).SelectedItem as State;
        // The state value is held as a string and converted to an int before the district list is
        // reloaded for that state. A cleared picker has no item and loads no districts.
        if (state != null)
            ViewModel.GetDistrictList(Convert.ToInt32(state.value));
    }
    private void maritalstatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        var state = sender as BorderlessPicker;
        ViewModel.Selectedmaritalstatus = state.SelectedItem as MaritalStatus;
        // The anniversary field is hidden only when the marital status value is "2"; every other
        // value shows it. A null selection hides it.
        ViewModel.MrgAnniversaryVisible = ViewModel.Selectedmaritalstatus != null && ViewModel.Selectedmaritalstatus.value != "2";
    }
    private void dormedex_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        // Each brand box only copies its own state; none of these handlers changes any other flag.
        ViewModel.DormeDex = check.IsChecked;
    }
    private void ashokleyland_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.AshokLeyland = check.IsChecked;
    }
    private void eicher_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.Eicher = check.IsChecked;
    }
    private void mahindra_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.Mahindra = check.IsChecked;
    }
    private void amw_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.Amw = check.IsChecked;
    }
    private void bharatBenz_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.BharatBenz = check.IsChecked;
    }
    private void all_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        // Checking All sets only the All flag here; the individual brand flags keep their values.
        ViewModel.All = check.IsChecked;

    }
    private void engine_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var check = sender as CheckBox;
        ViewModel.Engine = check.IsChecked;
        // Engine and EngineEnabled both follow the box, so the engine inputs become editable
        // exactly when it is ticked.
        ViewModel.EngineEnabled = check.IsChecked;
        // Unchecking clears the month and buy-from text, so stale values are not kept, and dims
        // the section to half opacity. Ticking the box again restores full opacity but not the
        // cleared text.
        if (check.IsChecked == false)
        {
            ViewModel.EngineApproxMonth = string.Empty;
            ViewModel.EngineBuyFrom = string.Empty;
            ViewModel.EngineOpacity = 0.5d;
        }
        else
        {
            ViewModel.EngineOpacity = 1;
        }
    }
    private void garageid_SelectedIndexChanged(object sender, EventArgs e)
    {
        var state = (sender as BorderlessPicker).SelectedItem as GarageIDS;
        // A picker with no selected item leaves visibility and GarageName as they were.
        if (state == null)
            return;
        // A value of "0" shows the workshop-name field and empties GarageName. Any other value
        // hides the field and copies the option's text into GarageName. For example, an option
        // with value "3" and text "X" gives visible false and GarageName "X".
        ViewModel.EngineWorkShopNameVisible = state.value.Equals("0");
        ViewModel.GarageName = state.value.Equals("0") ? string.Empty : state.text;
    }
}
