/*
 * Event handlers for the profile-editing page that pass user choices into the page's view model.
 * BackCall takes a returned image and uses its imagetype tag to pick a picture slot. It sets that
 * slot's preview ImageSource and also stores the base64 text on EditUser. The click handlers each
 * open a MediaOptionPopup with a tag string. The picker and checkbox handlers copy the selection
 * into view-model properties, and some of them also toggle related visibility, enabled state or
 * opacity.
 */
using CommunityToolkit.Maui.Views;
using Newtonsoft.Json;
using OneSignalSDK.DotNet;
using System;
using System.IO;
using System.Net.Http;
using DormeDex.Models;
using DormeDex.Renderer;
using DormeDex.ViewModels;
using Microsoft.Maui.Controls;
using ReactiveUI;

namespace DormeDex.Views
{
    public partial class UpdateReborerProfilePage : ReactiveUI.Maui.ReactiveContentPage<UpdateReborerProfileViewModel>
    {
        /// <summary>
        /// A null argument is ignored, and so is an imagetype that matches none of the branches, so
        /// nothing changes for either. Each branch updates a pair of values: the on-screen preview,
        /// built from the raw bytes, and the base64 string on EditUser. Keeping both in step means
        /// the page shows the same image that the model holds.
        /// </summary>
        private void BackCall(object send, Base64ImageSource a)
        {
            if(a != null)
            {
                if (a.imagetype == "ReborerProfilePic")
                {
                    // FromStream takes a factory, so a new MemoryStream over SrcByte is made every
                    // time the image source asks for a stream. The image can therefore be loaded
                    // again without reusing a stream that has already been read or disposed.
                    this.ViewModel.ProfilePicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.photo = a.base64Src;
                }
                else if (a.imagetype == "ReborerAdhar")
                {
                    this.ViewModel.AadharPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.adharcardscannedcopy = a.base64Src;
                }
                else if (a.imagetype == "ReborerPan")
                {
                    this.ViewModel.PANPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.pancardscannedcopy = a.base64Src;
                }
                else if (a.imagetype == "ReborerPicMSRDSR")
                {
                    this.ViewModel.WithMSRDSRPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.picWithMsrDsr = a.base64Src;
                }
                else if (a.imagetype == "ReborerDocProof")
                {
                    this.ViewModel.DocProofPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.DocumentProof = a.base64Src;
                }
                else if (a.imagetype == "ReborerGarage")
                {
                    this.ViewModel.ShopPicture = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.EditUser.workshopPhoto = a.base64Src;
                }
            }
        }

        private void garagephotoupload_Clicked(object sender, EventArgs e)
        {
            // Each upload button builds a MediaOptionPopup with the tag for its picture slot. It
            // shows the popup through the CommunityToolkit ShowPopup extension on the
            // application's main page, not on this page instance.
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerGarage");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void resultImage1_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerProfilePic");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void adharupload_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerAdhar");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void panBtn_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerPan");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void shopphotoupload_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerShop");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void picmsrdsrBtn_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerPicMSRDSR");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void docproof_Clicked(object sender, EventArgs e)
        {
            MediaOptionPopup mediaOptionPopup = new MediaOptionPopup("ReborerDocProof");
            Application.Current.MainPage.ShowPopup(mediaOptionPopup);
        }

        private void shopstate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The `as` casts give null when the sender or the selected item has a different type.
            // The null check below guards only the item, not the sender.
            var shopstate = sender as BorderlessPicker;
            State selectedstate = shopstate.SelectedItem as State;
            // Reloads districts for the chosen state. Convert.ToInt32 turns a null value into 0
            // and throws FormatException on text that is not a whole number. A cleared picker
            // loads no districts.
            if (selectedstate != null)
                this.ViewModel.GetDistrictList(Convert.ToInt32(selectedstate.value));
        }

        private void maritalstatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            var maritalstatus = sender as BorderlessPicker;
            // The selection is stored on the view model before the visibility test, so the model
            // keeps the current status even when that status is null.
            this.ViewModel.Selectedmaritalstatus = maritalstatus.SelectedItem as MaritalStatus;
            // The anniversary field stays visible for every marital status value except "2". A
            // null selection hides it.
            this.ViewModel.MrgAnniversaryVisible = this.ViewModel.Selectedmaritalstatus != null && this.ViewModel.Selectedmaritalstatus.value != "2";
        }

        /// <summary>
        /// Each checkbox handler copies IsChecked into the view-model flag of the same name and
        /// does nothing else.
        /// </summary>
        private void dormedex_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox dormedex = sender as CheckBox;
            this.ViewModel.DormeDex = dormedex.IsChecked;
        }   

        private void ashokleyland_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox ashokleyland = sender as CheckBox;
            this.ViewModel.AshokLeyland = ashokleyland.IsChecked;
        }

        private void eicher_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox eicher = sender as CheckBox;
            this.ViewModel.Eicher = eicher.IsChecked;
        }

        private void mahindra_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox mahindra = sender as CheckBox;
            this.ViewModel.Mahindra = mahindra.IsChecked;
        }

        private void amw_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox amw = sender as CheckBox;
            this.ViewModel.Amw = amw.IsChecked;
        }

        private void bharatBenz_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox bharatBenz = sender as CheckBox;
            this.ViewModel.BharatBenz = bharatBenz.IsChecked;
        }

        private void all_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox all = sender as CheckBox;
            this.ViewModel.All = all.IsChecked;
        }

        private void engine_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckBox engine = sender as CheckBox;
            // Engine records the choice, and EngineEnabled drives whether the dependent engine
            // inputs can be edited. Both follow the same box.
            this.ViewModel.Engine = engine.IsChecked;
            this.ViewModel.EngineEnabled = engine.IsChecked;

            // Unchecking clears the approximate month and the buy-from text, so old values are not
            // kept while the section is off, and dims the section to half opacity. Checking it
            // again restores full opacity but does not bring back the cleared text.
            if (!engine.IsChecked) 
            {
                this.ViewModel.EngineApproxMonth = string.Empty;
                this.ViewModel.EngineBuyFrom = string.Empty;
                this.ViewModel.EngineOpacity = 0.5;
            }
            else
            {
                this.ViewModel.EngineOpacity = 1;
            }
        }

        private void garageid_SelectedIndexChanged(object sender, EventArgs e)
        {
            var garageid = sender as BorderlessPicker;
            GarageIDS selectedValue = garageid.SelectedItem as GarageIDS;
            // A garage id value of "0" shows the workshop-name entry and empties GarageName so it
            // can be typed in. Any other value hides the entry and copies the item's text. For
            // example, an item with value "7" and text "Main Road" sets GarageName to "Main Road".
            this.ViewModel.EngineWorkShopNameVisible = selectedValue.value.Equals("0") ? true : false;
            this.ViewModel.GarageName = selectedValue.value.Equals("0") ? string.Empty : selectedValue.text;
        }
    }
}
