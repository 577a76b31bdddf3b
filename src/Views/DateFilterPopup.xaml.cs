/*
 * A popup for picking a date range. The start date is read at construction, and both dates are
 * updated as the user picks them; each pick re-checks the order and shows or hides a warning.
 * Apply sends the start and end as MM/dd/yyyy strings through the static datehandler, then closes.
 */
using CommunityToolkit.Maui.Views;
using DormeDex.Resources.String;
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace DormeDex.Views
{
    public partial class DateFilterPopup : CommunityToolkit.Maui.Views.Popup
    {
        /// <summary>
        /// Receives a two-item list: start date first, end date second.
        /// </summary>
        public static EventHandler<List<String>> datehandler;
        DateTime selectedstartDate;
        /// <summary>
        /// Keeps the DateTime default until the end picker raises DateSelected. ApplyButtonClicked
        /// relies on this to tell that no end date was chosen.
        /// </summary>
        DateTime selectedendDate;
        public string ImageType { get; set; }
        public DateFilterPopup()
        {
            InitializeComponent();

            // Capping both pickers at now keeps future dates out of the range.
            startdate.MaximumDate = DateTime.Now;
            enddate.MaximumDate= DateTime.Now;
            // DateSelected does not fire for the date the start picker shows at first.
            selectedstartDate = startdate.Date.GetValueOrDefault();
            
        }

        private void DatePicker_StartDateSelected(object sender, DateChangedEventArgs e)
        {
            selectedstartDate = e.NewDate.GetValueOrDefault(); 
            ValidateDateRange();
        }
        private void DatePicker_EndDateSelected(object sender, DateChangedEventArgs e)
        {
            selectedendDate = e.NewDate.GetValueOrDefault();
            ValidateDateRange();
        }

        private void ValidateDateRange()
        {
            // This check reads the pickers themselves rather than the fields. It only toggles the
            // warning and does not stop Apply.
            DateTime fromDate = startdate.Date.GetValueOrDefault();
            DateTime toDate = enddate.Date.GetValueOrDefault();

            if (fromDate > toDate)
            {
                validationLabel.Text = AppResources.DateFilterPopupTextFromDatemustbe;
                validationLabel.IsVisible = true;
            }
            else
            {
                validationLabel.IsVisible = false;
            }
        }

        async void CancelButtonClicked(object sender, EventArgs e)
        {
            this.CloseAsync();
        }
        public async void ApplyButtonClicked(object sender, EventArgs e)
        {
            DateTime todaydate = DateTime.Today;
            string selecteddateshow = selectedstartDate.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            string selectedenddateshow = selectedendDate.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            // A default DateTime formats as "01/01/0001" in the invariant culture. That marks an
            // end date that was never picked, so today's date is sent in its place.
            if (selectedenddateshow == ("01/01/0001"))
            {
                string dddd = todaydate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                List<String> datem = new List<String>();
                datem.Add(selecteddateshow);
                datem.Add(dddd);
                datehandler(this, datem);
            }
            else
            {
                List<String> datem = new List<String>();
                datem.Add(selecteddateshow);
                datem.Add(selectedenddateshow);
                datehandler(this, datem);
            }
            this.CloseAsync();
        }
        private void enddate_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Each time the end picker gets focus, its minimum is moved to the current start
                // date. This stops an end date earlier than the start from being picked after
                // that.
                enddate.MinimumDate = startdate.Date;
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex);
            }
        }
    }
}
