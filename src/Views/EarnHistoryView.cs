/*
 * Shows a user's earn-points history with a points balance, four filter buttons (all, last 7 days,
 * last 30 days, custom range) and a text search. The constructor picks the program code and user
 * name and creates the view model with them. While the view is active, it binds the view model's
 * history list, balance and visibility flags, then asks for a first load. Each filter handler
 * highlights only the chosen label and calls the matching view-model method. A custom range
 * arrives through the static DateFilterPopup.datehandler event, which BackCall handles only while
 * the view is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;

namespace DormeDex.Views
{
    public partial class EarnHistoryView : ReactiveUI.Maui.ReactiveContentView<DormeDex.ViewModels.EarnHistoryViewModel>
    {
        public static BindableProperty StartDateProperty = BindableProperty.Create(nameof(StartDate), typeof(string), typeof(ContentView), defaultValue: string.Empty, BindingMode.TwoWay);
        public static BindableProperty EndDateProperty = BindableProperty.Create(nameof(EndDate), typeof(string), typeof(ContentView), defaultValue: string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Filled from the popup's result in BackCall and passed, with the search text, to
        /// DateRangeClickeds.
        /// </summary>
        public string StartDate { get; set; }


        public string EndDate { get; set; }

        /// <summary>
        /// Identifies whose history is loaded; the constructor passes it to the view model once and
        /// it is not read again.
        /// </summary>
        public string ProgramCode { get; set; }

        public string UserName { get; set; }


        public EarnHistoryView()
        {
            InitializeComponent();
            // Starts with "All" in the highlight color and the other three labels in the inactive
            // color, the same state AllSearchClicked sets.
            selectAll.TextColor = Color.FromHex("#307fe2");
            selectSevenDays.TextColor = Color.FromHex("#cccccc");
            selectThirtyDays.TextColor = Color.FromHex("#cccccc");
            selectDateRange.TextColor = Color.FromHex("#cccccc");
            // For the "msrdsr" role, the program code and user name come from the stored
            // preferences "EarnHistoryUserRole" and "EarnHistoryUserName", or are empty if absent.
            // Any other role uses the profile's program code and the login user name.
            if (AppConstants.Profile.values.currentrole == "msrdsr")
            {
                ProgramCode = Preferences.Get("EarnHistoryUserRole", string.Empty);
                UserName = Preferences.Get("EarnHistoryUserName", string.Empty);
            }
            else
            {
                ProgramCode = AppConstants.Profile.values.programcode;
                UserName = AppConstants.LoginUserName;
            }
            // The view model must exist before the WhenActivated bindings run and before the first
            // load below.
            ViewModel = new ViewModels.EarnHistoryViewModel(ProgramCode, UserName);

            this.WhenActivated(disposable =>
            {
                // The handler is static on DateFilterPopup, so the view subscribes only while it is
                // activated and removes its subscription on deactivation.
                DateFilterPopup.datehandler += BackCall;
                Disposable.Create(() => DateFilterPopup.datehandler -= BackCall).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.PointsHistory, x => x.pointsHistory.ItemsSource).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.PointsHistoryVisible, x => x.pointsHistory.IsVisible).DisposeWith(disposable);
                // Bound both ways, so the balance label's Text and the view model's BalancePoints
                // stay in step.
                this.Bind(ViewModel, x => x.BalancePoints, x => x.balPoint.Text).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.RecordNotFoundVisible, x => x.recordNotFound.IsVisible).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.BalstackVisible, x => x.balstack.IsVisible).DisposeWith(disposable);
            });
            var searchtxt = txtSearch.Text;
            // No range has been picked yet, so the first load passes whatever StartDate and
            // EndDate currently hold, along with the search box's text.
            ViewModel.DateRangeClickeds(StartDate, EndDate, searchtxt);
        }
        private void BackCall(object send, List<string> a)
        {
            // A null list from the popup is ignored. Otherwise index 0 is the start date and index
            // 1 the end date, so the list must hold at least two entries.
            if (a != null)
            {
                this.StartDate = a[0];
                this.EndDate = a[1];
                ViewModel.DateRangeClickeds(StartDate, EndDate, txtSearch.Text);
            }
        }
        /// <summary>
        /// Toggles the description of the history item whose Id, compared as a lower-cased string,
        /// equals the tapped button's ClassId, and swaps that item's image between "collapse.png"
        /// and "expand.png".
        /// </summary>
        private void expendPointDesc(object sender, EventArgs e)
        {
            try
            {
                Button statusBtn = sender as Button;
                Console.WriteLine(statusBtn.ClassId);
                ObservableCollection<EarnHistoryData> earhistorylist = new ObservableCollection<EarnHistoryData>();
                ViewModel.PointsHistory.ToList().ForEach(x =>
                {
                    if (x.Id.ToString().ToLower() == statusBtn.ClassId.ToLower())
                    {
                        x.DescriptionShow = !x.DescriptionShow;
                        x.descriptionImage = x.DescriptionShow ? "collapse.png" : "expand.png";
                    }
                    earhistorylist.Add(x);

                });
                // Assigning a new collection, rather than editing the old one in place, sends the
                // updated items to the list's ItemsSource through the one-way binding.
                ViewModel.PointsHistory = earhistorylist;
            }
            catch (Exception ex)
            {
                // Any failure, such as a sender that is not a Button, is only written to the
                // console, and PointsHistory is not reassigned.
                Console.WriteLine(ex);
            }
        }
        private void lastSevenDaysClicked(object sender, EventArgs e)
        {
            selectAll.TextColor = Color.FromHex("#cccccc");
            selectSevenDays.TextColor = Color.FromHex("#307fe2");
            selectThirtyDays.TextColor = Color.FromHex("#cccccc");
            selectDateRange.TextColor = Color.FromHex("#cccccc");

            // Today becomes the later bound and the date seven days before now the earlier one,
            // both formatted as MM/dd/yyyy. For example, on day 10 of a month the bounds are day 3
            // and day 10, and the earlier date is passed first.
            DateTime currentDate = DateTime.Today;
            string STime = currentDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            string ETime;
            ETime = DateTime.Now.AddDays(-7).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            ViewModel.DateFiltersSeven(ETime, STime);
        }
        private void ThirtyDaysClicked(object sender, EventArgs e)
        {
            selectAll.TextColor = Color.FromHex("#cccccc");
            selectSevenDays.TextColor = Color.FromHex("#cccccc");
            selectThirtyDays.TextColor = Color.FromHex("#307fe2");
            selectDateRange.TextColor = Color.FromHex("#cccccc");
            // Works like the seven-day case but with a 30-day span, and calls DateFiltersThirty.
            DateTime currentDate = DateTime.Today;
            string STime = currentDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            string ETime;
            ETime = DateTime.Now.AddDays(-30).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            ViewModel.DateFiltersThirty(ETime, STime);
        }
        private void DateRangeClicked(object sender, EventArgs e)
        {
            selectAll.TextColor = Color.FromHex("#cccccc");
            selectSevenDays.TextColor = Color.FromHex("#cccccc");
            selectThirtyDays.TextColor = Color.FromHex("#cccccc");
            selectDateRange.TextColor = Color.FromHex("#307fe2");
            // The chosen range does not come back from this call; it arrives later through
            // datehandler into BackCall.
            DateFilterPopup popup = new DateFilterPopup();
            Application.Current.MainPage.ShowPopup(popup);

        }

        private void SearhTextClicked(object sender, EventArgs e)
        {
            string searchtxt = txtSearch.Text;

            // These locals shadow the properties, so the search is sent with empty date strings
            // rather than any range picked earlier.
            string StartDate = "";
            string EndDate = "";
            ViewModel.SearchTexted(StartDate, EndDate, searchtxt);
        }
        private void AllSearchClicked(object sender, EventArgs e)
        {
            selectAll.TextColor = Color.FromHex("#307fe2");
            selectSevenDays.TextColor = Color.FromHex("#cccccc");
            selectThirtyDays.TextColor = Color.FromHex("#cccccc");
            selectDateRange.TextColor = Color.FromHex("#cccccc");
            // Only the filter is reset here; the search text is not passed to the view model.
            ViewModel.DateFiltersAll();

        }
    }
}
