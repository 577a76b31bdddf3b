/*
 * Lists three garage situations in a picker, and choosing one closes this popup and opens an
 * UploadMediaPopup built from the chosen Garage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

using DormeDex.Models;

namespace DormeDex.Views
{
    public partial class GaragePopup : Popup
    {

        public GaragePopup()
        {
            InitializeComponent();
            GarageOptions = new List<Garage>();

            // A currentrole equal to "program3" gets the engine question; any other role, null
            // included, gets the garage question.
            garageTitle.Text = DormeDex.Constants.AppConstants.Profile.values.currentrole == "program3" ? DormeDex.Resources.String.AppResources.GaragePopupTextDoyouhaveEngine : DormeDex.Resources.String.AppResources.GaragePopupTextDoyouhaveaGarage;

            // The abbr values 1 to 3 follow the A to C letters in the text, and only garageoption
            // is displayed.
            GarageOptions.Add(new Garage() { abbr = 1, garageoption = "A - Have Own Garage/Workshop" });
            GarageOptions.Add(new Garage() { abbr = 2, garageoption = "B - Working in someone else’s garage/workshop" });
            GarageOptions.Add(new Garage() { abbr = 3, garageoption = "C - Do not have a garage/workshop" });

            garagepicker.ItemsSource = GarageOptions;
            garagepicker.ItemDisplayBinding = new Binding("garageoption");

        }
        public List<Garage> GarageOptions { get; set; }

        private void garagepicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var garage = (sender as Picker).SelectedItem as Garage;

            // The cast yields null when nothing is selected, so clearing the picker opens nothing.
            if (garage != null)
            {
                // The close is not awaited, so the next popup is shown without waiting for this
                // one to finish closing.
                this.CloseAsync();
            
                Popup popup1 = new UploadMediaPopup(garage);
                Microsoft.Maui.Controls.Application.Current!.MainPage!.ShowPopup(popup1);
            }

        }
    }
}
