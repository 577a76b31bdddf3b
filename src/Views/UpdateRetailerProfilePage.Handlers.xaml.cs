/*
 * Lets the user pick photos for a retailer profile and writes each picked image back into the view
 * model. Each upload button opens a MediaOptionPopup labelled with a tag string. BackCall later
 * receives a Base64ImageSource carrying that same tag and routes it to the matching preview
 * property and the matching base64 field on EditUser. The two picker handlers keep dependent
 * view-model state in step with the chosen state and marital status.
 */
using CommunityToolkit.Maui.Views;
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class UpdateRetailerProfilePage : ReactiveContentPage<UpdateRetailerProfileViewModel>
{
    /// <summary>
    /// Each recognised tag sets two things: a preview ImageSource built from the raw bytes, and the
    /// base64 text saved on EditUser. A null image or an unknown tag leaves the view model
    /// unchanged.
    /// </summary>
    void BackCall(object send, Base64ImageSource image)
    {
        if (image != null)
        {
            if (image.imagetype == "ProfilePic")
            {
                // FromStream takes a factory, so a fresh MemoryStream over the same bytes is
                // created whenever the image is loaded.
                ViewModel.ProfilePicture = ImageSource.FromStream(() =>new MemoryStream(image.SrcByte));
                ViewModel.EditUser.photo = image.base64Src;
            }
            else if (image.imagetype == "Adhar")
            {
                ViewModel.AadharPicture = ImageSource.FromStream(() => new MemoryStream(image.SrcByte));
                ViewModel.EditUser.adharcardscannedcopy = image.base64Src;
            }
            else if (image.imagetype == "Pan")
            {
                ViewModel.PANPicture = ImageSource.FromStream(() => new MemoryStream(image.SrcByte));
                ViewModel.EditUser.pancardscannedcopy = image.base64Src;
            }
            else if (image.imagetype == "Shop")
            {
                ViewModel.ShopPicture = ImageSource.FromStream(() => new MemoryStream(image.SrcByte));
                ViewModel.EditUser.shopphoto = image.base64Src;
            }
            // This check stands apart from the chain above, but the tags all differ, so at most
            // one branch runs.
            if (image.imagetype == "PicMSRDSR")
            {
                ViewModel.WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(image.SrcByte));
                ViewModel.EditUser.picWithMsrDsr = image.base64Src;
            }
        }
    }
    private void pan_TextChanged(object sender, TextChangedEventArgs e)
    {

    }

    private void shopstate_SelectedIndexChanged(object sender, EventArgs e)
    {
        State State=(sender as Renderer.BorderlessPicker).SelectedItem as State;
        // Districts reload for the chosen state; State.value must parse as an integer. A cleared
        // picker loads no districts.
        if (State != null)
            ViewModel.GetDistrictList(Convert.ToInt32(State.value));
    }

    private void maritalstatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = sender as Renderer.BorderlessPicker;
        // The selection is stored first so the visibility check below reads the new value.
        ViewModel.Selectedmaritalstatus = picker.SelectedItem as MaritalStatus;
        // The anniversary field is hidden only for status value "2" and shown for every other
        // value. A null selection hides it.
        ViewModel.MrgAnniversaryVisible = ViewModel.Selectedmaritalstatus != null && ViewModel.Selectedmaritalstatus.value != "2";
    }

    private void resultImage1_Clicked(object sender, EventArgs e)
    {
        // The tag must match a string that BackCall compares, or the picked image is ignored.
        var popup = new MediaOptionPopup("ProfilePic");
        Application.Current.MainPage.ShowPopup(popup);
    }

    private void adharupload_Clicked(object sender, EventArgs e)
    {
        var popup = new MediaOptionPopup("Adhar");
        Application.Current.MainPage.ShowPopup(popup);

    }

    private void panBtn_Clicked(object sender, EventArgs e)
    {
        var popup = new MediaOptionPopup("Pan");
        Application.Current.MainPage.ShowPopup(popup);
    }

    private void shopphotoupload_Clicked(object sender, EventArgs e)
    {
        var popup = new MediaOptionPopup("Shop");
        Application.Current.MainPage.ShowPopup(popup);
    }
    private void picmsrdsrBtn_Clicked(object sender, EventArgs e)
    {
        var popup = new MediaOptionPopup("PicMSRDSR");
        Application.Current.MainPage.ShowPopup(popup);
    }
}
