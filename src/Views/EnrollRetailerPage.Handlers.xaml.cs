/*
 * Lets the user attach five enrollment images and react to two picker selections. Each upload
 * button opens a media option popup tagged with a fixed string. BackCall receives a
 * Base64ImageSource and uses that tag to pick which preview image on the view model and which
 * base64 field on EditUser to fill. The state picker loads districts for the chosen state, and the
 * marital status picker stores the choice and sets whether the anniversary date is shown.
 */
using System.Net.Http.Headers;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using System.Reactive.Subjects;
using Microsoft.Maui.ApplicationModel;
using DormeDex.ViewModels;
using DormeDex.Models;
using DormeDex.Renderer;
using CommunityToolkit.Maui.Core.Extensions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DormeDex.Views;

    public partial class EnrollRetailerPage : ReactiveContentPage<EnrollRetailerViewModel>
    {
    /// <summary>
    /// A null argument, or a tag matching none of the five strings, changes nothing. Each tag must
    /// match exactly, case included, the string that the matching button handler passes to
    /// MediaOptionPopup.
    /// </summary>
    private void BackCall(object send, Models.Base64ImageSource a)
    {
        if(a != null)
        {
            if (a.imagetype == "EnrollRetailerProfilePic")
            {
                // The stream factory builds a new MemoryStream over SrcByte each time it runs, so
                // the image can be loaded again without reusing a consumed stream. The base64 text
                // on the next line is what goes into the user record.
                ViewModel.ProfilePicture  = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.photo = a.base64Src;                
            }
            else if (a.imagetype == "EnrollRetailerAdhar")
            {
                
                ViewModel.AadharPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.adharcardscannedcopy = a.base64Src;

            }
            else if (a.imagetype == "EnrollRetailerPan")
            {

                ViewModel.PANPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.pancardscannedcopy = a.base64Src;

            }
            else if (a.imagetype == "EnrollRetailerShop")
            {

                ViewModel.ShopPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.shopphoto = a.base64Src;

            }
            else if (a.imagetype == "EnrollRetailerPicMSRDSR")
            {

                ViewModel.WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                ViewModel.EditUser.picWithMsrDsr = a.base64Src;

            }
        }

    }
    private void resultImage1_Clicked(object sender, EventArgs e)
    {

        // The tag passed here comes back as imagetype, which routes the picked image to the
        // profile photo in BackCall.
        MediaOptionPopup popup = new MediaOptionPopup("EnrollRetailerProfilePic");

        Application.Current.MainPage
              .ShowPopup(popup);
    }
    private void adharupload_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("EnrollRetailerAdhar");

        Application.Current.MainPage
              .ShowPopup(popup);
    }
    private void panBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("EnrollRetailerPan");

        Application.Current.MainPage
              .ShowPopup(popup);
    }

    private void shopphotoupload_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("EnrollRetailerShop");

        Application.Current.MainPage
              .ShowPopup(popup);
    }

    private void picmsrdsrBtn_Clicked(object sender, EventArgs e)
    {
        MediaOptionPopup popup = new MediaOptionPopup("EnrollRetailerPicMSRDSR");

        Application.Current.MainPage
              .ShowPopup(popup);
    }

    private void shopstate_SelectedIndexChanged(object sender, EventArgs e)
    {
        // If the selection is cleared or the item is not a State, pickerObj is null and no
        // district list is loaded. Convert.ToInt32 throws on text that is not a number.
        var pickerObj = (sender as BorderlessPicker).SelectedItem as State;
        if (pickerObj != null)
            ViewModel.GetDistrictList(Convert.ToInt32(pickerObj.value));
    }

    private void maritalstatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A sender that is not a BorderlessPicker makes pickerObj null, and the next line then
        // throws.
        var pickerObj = sender as BorderlessPicker;
        ViewModel.Selectedmaritalstatus = pickerObj.SelectedItem as MaritalStatus;
        // Any status other than "2" shows the anniversary date, including an empty or unknown
        // value. A null selection hides it.
        ViewModel.MrgAnniversaryVisible = ViewModel.Selectedmaritalstatus != null && ViewModel.Selectedmaritalstatus.value != "2";
    }
}
