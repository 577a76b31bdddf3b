/*
 * Loads a points summary for one program code over a date range from the app's point summary
 * service and builds it into a MAUI Grid in code, which the view binds through PointGrid. The
 * constructor starts a first load covering the last ten days. GetPointSummary then recreates the
 * grid with its header row and calls the service. On a successful, non-empty reply it stores the
 * product types in ProductLists and calls GetRowsCount, which sizes PointRows and then has
 * SetGridComponents place the labels and separator lines. The four commands only show the date
 * filter popup or navigate back, to help, or to notifications.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using DormeDex.Models;
using DormeDex.Services;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;
using System.Net;
using DormeDex.Constants;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Maui.Views;
using DeviceApplication = Microsoft.Maui.Controls.Device;
using Application = Microsoft.Maui.Controls.Application;

namespace DormeDex.ViewModels
{
    public class PointSummaryViewModel : ReactiveObject
    {
        private string _notificationCount;
        private bool _notificationCountVisible;
        private bool _emptyPointVisible;
        private bool _pointSummaryVisible;
        /// <summary>
        /// SetGridInstance replaces PointRows and PointGrid together on each load, so one load's
        /// rows never leak into the next grid.
        /// </summary>
        private RowDefinitionCollection _pointRows;
        private Grid _pointGrid;

        /// <summary>
        /// RaiseAndSetIfChanged stores the value and raises a property change only when the new
        /// value differs from the old one.
        /// </summary>
        public string NotificationCount
        {
            get { return _notificationCount; }
            set { this.RaiseAndSetIfChanged(ref _notificationCount, value); }
        }

        public bool NotificationCountVisible
        {
            get { return _notificationCountVisible; }
            set { this.RaiseAndSetIfChanged(ref _notificationCountVisible, value); }
        }

        /// <summary>
        /// EmptyPointVisible and PointSummaryVisible are set as a pair. Both start false, so
        /// neither panel shows until a reply arrives. A non-OK or unsuccessful reply leaves both as
        /// they were.
        /// </summary>
        public bool EmptyPointVisible
        {
            get { return _emptyPointVisible; }
            set { this.RaiseAndSetIfChanged(ref _emptyPointVisible, value); }
        }

        public bool PointSummaryVisible
        {
            get { return _pointSummaryVisible; }
            set { this.RaiseAndSetIfChanged(ref _pointSummaryVisible, value); }
        }

        public RowDefinitionCollection PointRows
        {
            get { return _pointRows; }
            set { this.RaiseAndSetIfChanged(ref _pointRows, value); }
        }

        public Grid PointGrid
        {
            get { return _pointGrid; }
            set { this.RaiseAndSetIfChanged(ref _pointGrid, value); }
        }

        /// <summary>
        /// Each command wraps one Execute method and discards the observable it returns, so the
        /// command completes as soon as its work is queued.
        /// </summary>
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> FilterCommand { get; }
        public string ProgramCode { get; set; }
        /// <summary>
        /// GetRowsCount and SetGridComponents read this list. A successful load replaces the
        /// instance rather than editing it in place.
        /// </summary>
        public ObservableCollection<ProductList> ProductLists { get; set; }


        /// <summary>
        /// SetUIComponents is async void, so the constructor returns before the service replies and
        /// the view first sees both visibility flags as false.
        /// </summary>
        public PointSummaryViewModel(string programCode)
        {
            NotificationCommand = ReactiveCommand.Create(() =>
            {
                ExecuteNotificationCommand();
            });

            HelpSupportCommand = ReactiveCommand.Create(() =>
            {
                ExecuteHelpSupportCommand();
            });

            BackRedirectCommand = ReactiveCommand.Create(() =>
            {
                ExecuteBackRedirectCommand();
            });

            FilterCommand = ReactiveCommand.Create(() =>
            {
                ExecuteFilterCommand();
            });
            ProductLists = new ObservableCollection<ProductList>();
            ProgramCode = programCode;
            EmptyPointVisible = false;
            PointSummaryVisible = false;
            
            SetUIComponents();
        }

        /// <summary>
        /// Every exception here is swallowed, including those from the first load, so a failure
        /// leaves the page showing neither panel.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                NotificationCount = AppConstants.NotificationCount.ToString();
                // The badge shows only for a positive count. Zero or a negative count hides it,
                // although its text is still set.
                NotificationCountVisible = AppConstants.NotificationCount > 0;
                // The start date goes through Convert.ToString and back through Convert.ToDateTime
                // in GetPointSummary, both in the current culture. The empty ToDate makes the
                // range end at the current time.
                await GetPointSummary(Convert.ToString(DateTime.Now.AddDays(-10)), string.Empty);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// There are seven columns alternating star and auto. Star columns 0, 2, 4 and 6 hold text,
        /// and auto columns 1, 3 and 5 size to the 2-unit-wide vertical lines.
        /// </summary>
        public void SetGridInstance()
        {
            PointGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // This single auto row is the header row. GetRowsCount appends the data and separator
            // rows after it.
            PointRows = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto }
            };

            PointGrid.ColumnDefinitions = new ColumnDefinitionCollection();
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Star });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Auto });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Star });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Auto });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Star });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Auto });
            PointGrid.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Star });
        }

        /// <summary>
        /// Each call rebuilds the grid from scratch before calling the service. If the call fails
        /// or the reply is not OK, PointGrid stays a new, empty grid.
        /// </summary>
        public async Task GetPointSummary(string FromDate, string ToDate)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading");

                SetGridInstance();

                // An empty FromDate, or the literal "01/01/0001", falls back to now. Otherwise the
                // string is parsed in the current culture, and an unparsable string throws into
                // the catch below.
                DateTime fromDate = FromDate == "01/01/0001" || string.IsNullOrEmpty(FromDate) ? DateTime.Now : Convert.ToDateTime(FromDate);
                DateTime toDate = !string.IsNullOrEmpty(ToDate) ? Convert.ToDateTime(ToDate) : DateTime.Now;

                ServiceResponse response = await App.pointsummaryService.GetPointSummary(ProgramCode, fromDate, toDate);

                // Any status other than 200 skips all processing and leaves the visibility flags
                // unchanged.
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // A body of JSON null deserializes to null and then throws when success is
                    // read. The catch below logs that exception like any other.
                    var pointSummaryResponse = System.Text.Json.JsonSerializer.Deserialize<PointSummary>(response.Content);

                    if (pointSummaryResponse.success)
                    {
                        if (pointSummaryResponse.values.Count > 0)
                        {
                            EmptyPointVisible = false;
                            PointSummaryVisible = true;

                            ProductLists = new ObservableCollection<ProductList>(pointSummaryResponse.values);

                            // This runs only after ProductLists holds the new values, because both
                            // GetRowsCount and SetGridComponents read that list.
                            GetRowsCount();
                        }
                        else
                        {
                            EmptyPointVisible = true;
                            PointSummaryVisible = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The loading dialog is hidden here and again in the finally block. The finally
                // block alone would already dismiss it on every path.
                Console.WriteLine(e);
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Counts the rows the table needs: a header, one row per product, and one separator row
        /// per product plus one per type. For example, types with 3 and 1 products give dataCount 4,
        /// boxViewCount 6 and totalCount 11. The loop runs 12 times because of "&lt;=", and with the
        /// header row already in PointRows that makes 13 rows.
        /// </summary>
        private void GetRowsCount()
        {
            var dataCount = 0;
            var boxViewCount = 0;
            foreach (var product in ProductLists)
            {
                dataCount = dataCount + product.Products.Count;
                // Each type with products also takes one more row for its separator, so types
                // with no products add nothing.
                if (product.Products.Count > 0)
                    boxViewCount = boxViewCount + product.Products.Count + 1;
            }

            // The trailing + 1 makes totalCount at least 1, so the check below is always true.
            var totalCount = dataCount + boxViewCount + 1;

            if (totalCount > 0)
            {
                for (int i = 0; i <= totalCount; i++)
                {
                    PointRows.Add(new RowDefinition { Height = GridLength.Auto });
                }
            }

            // The row definitions must be on the grid before children are placed in rows beyond
            // the header.
            PointGrid.RowDefinitions = PointRows;
            
            // The full row count, 13 in the example above, becomes the row span of the vertical
            // lines, so they run the whole height of the table.
            SetGridComponents(PointRows.Count);
        }

        /// <summary>
        /// Fills the grid. Row 0 gets the four headers and three full-height vertical lines. Then
        /// each type with products gets a full-width top line, a type label spanning its product
        /// rows, and one row per product. For example, with a 3-product type followed by a
        /// 1-product type: the first type has its line in row 1, products in rows 2, 4 and 6, and
        /// separators in rows 3 and 5. The second type has its line in row 8 and its product in row
        /// 9.
        /// </summary>
        private void SetGridComponents(int totalRowCount)
        {
            Label typeLabel = new Label
            {
                Text = "TYPE",
                TextColor = Color.FromHex("#000"),
                Padding = new Thickness(8),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            PointGrid.Add(typeLabel, 0, 0);

            BoxView typeSemiline = new BoxView
            {
                Color = Color.FromHex("#c8c8c8"),
                WidthRequest = 2,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            PointGrid.Add(typeSemiline, 1, 0);
            // The span covers every row, so the line is not broken by the data rows below the
            // header.
            PointGrid.SetRowSpan(typeSemiline, totalRowCount);

            Label productGrpLabel = new Label
            {
                Text = "Product Group",
                TextColor = Color.FromHex("#000"),
                Padding = new Thickness(8),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            PointGrid.Add(productGrpLabel, 2, 0);

            BoxView productGrpSemiline = new BoxView
            {
                Color = Color.FromHex("#c8c8c8"),
                WidthRequest = 2,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            PointGrid.Add(productGrpSemiline, 3, 0);
            PointGrid.SetRowSpan(productGrpSemiline, totalRowCount);

            Label pointsLabel = new Label
            {
                Text = "Points",
                TextColor = Color.FromHex("#000"),
                Padding = new Thickness(8),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            PointGrid.Add(pointsLabel, 4, 0);

            BoxView pointSemiline = new BoxView
            {
                Color = Color.FromHex("#c8c8c8"),
                WidthRequest = 2,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            PointGrid.Add(pointSemiline, 5, 0);
            PointGrid.SetRowSpan(pointSemiline, totalRowCount);

            Label uniqueLinesLabel = new Label
            {
                Text = "Unique Line items",
                TextColor = Color.FromHex("#000"),
                Padding = new Thickness(8),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            PointGrid.Add(uniqueLinesLabel, 6, 0);

            // count is the next free row. Row 0 belongs to the header.
            var count = 1;
            foreach (var itemsList in ProductLists)
            {
                // Types with no products are skipped and take no rows, which matches how
                // GetRowsCount counts them.
                if (itemsList.Products.Count > 0)
                {
                    BoxView boxView = new BoxView
                    {
                        Color = Color.FromHex("#c8c8c8"),
                        HeightRequest = 2,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                    };
                    // The line spans all seven columns, so it crosses the type column too and
                    // visually starts a new type.
                    PointGrid.Add(boxView, 0, count);
                    PointGrid.SetColumnSpan(boxView, 7);
                    count++;

                    Label mainGrp = new Label
                    {
                        Text = itemsList.Type,
                        TextColor = Color.FromHex("#000"),
                        FontAttributes = FontAttributes.None,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                    };
                    PointGrid.Add(mainGrp, 0, count);
                    if (itemsList.Products.Count > 1)
                    {
                        // The label spans n product rows plus the n-1 separators between them. For
                        // example, 3 products give a span of 5.
                        PointGrid.SetRowSpan(mainGrp, itemsList.Products.Count + itemsList.Products.Count - 1);
                    }

                    foreach (var product in itemsList.Products)
                    {
                        Label productGrp = new Label
                        {
                            Text = product.ProductGroup,
                            TextColor = Color.FromHex("#000"),
                            FontAttributes = FontAttributes.None,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                        };
                        PointGrid.Add(productGrp, 2, count);

                        Label points = new Label
                        {
                            Text = product.Points > 0 ? Convert.ToString(product.Points) : "0",
                            TextColor = Color.FromHex("#000"),
                            FontAttributes = FontAttributes.None,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                        };
                        PointGrid.Add(points, 4, count);

                        Label uniqueLines = new Label
                        {
                            Text = product.UniqueLineItems > 0 ? Convert.ToString(product.UniqueLineItems) : "0",
                            TextColor = Color.FromHex("#000"),
                            FontAttributes = FontAttributes.None,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                        };
                        PointGrid.Add(uniqueLines, 6, count);
                        count++;

                        // Between products of the same type, the line starts at column 1 so the
                        // type label's column stays unbroken. The test compares group names with
                        // the last product's, so any product sharing the last product's
                        // ProductGroup gets no line under it.
                        if (itemsList.Products.Count > 1 && product.ProductGroup != itemsList.Products[itemsList.Products.Count - 1].ProductGroup)
                        {
                            BoxView boxView1 = new BoxView
                            {
                                Color = Color.FromHex("#c8c8c8"),
                                HeightRequest = 2,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                            };
                            PointGrid.Add(boxView1, 1, count);
                            PointGrid.SetColumnSpan(boxView1, 6);
                            count++;
                        }
                        else if (itemsList.Products.Count == 1 && itemsList.Type.ToLower() != "total" && ProductLists.IndexOf(itemsList) == ProductLists.Count - 2)
                        {
                            BoxView boxView1 = new BoxView
                            {
                                Color = Color.FromHex("#c8c8c8"),
                                HeightRequest = 2,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                            };
                            PointGrid.Add(boxView1, 0, count);
                            PointGrid.SetColumnSpan(boxView1, 7);
                            count++;
                        }

                        // The padding is reapplied for each product of a "total" type. It is
                        // skipped when that type is the only one in the list.
                        if (itemsList.Type.ToLower() == "total" && ProductLists.Count > 1)
                        {
                            mainGrp.Padding = new Thickness(0, 0, 0, 8);
                            productGrp.Padding = new Thickness(0, 0, 0, 8);
                            points.Padding = new Thickness(0, 0, 0, 8);
                            uniqueLines.Padding = new Thickness(0, 0, 0, 8);
                        }
                    }

                    // This skips one more row after each type, so a type with n products uses 2n+1
                    // rows. That matches the n data rows plus n+1 separator rows reserved in
                    // GetRowsCount; in the example, the first type uses rows 1 to 7 and leaves row
                    // 7 empty.
                    count++;
                }
            }
        }

        /// <summary>
        /// The popup is shown without waiting for its result. Whatever it does after closing is up
        /// to the popup itself.
        /// </summary>
        private IObservable<Unit> ExecuteFilterCommand()
        {
            var popup = new DateFilterPopup();
            Application.Current.MainPage.ShowPopup(popup);

            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// BeginInvokeOnMainThread only queues the pop, so this returns before navigation
        /// completes.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            DeviceApplication.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });

            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// The push is queued on the main thread, and each invocation pushes a new ContactUsPage.
        /// </summary>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            DeviceApplication.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });

            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// The push is queued on the main thread, and each invocation pushes a new
        /// NotificationPage.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            DeviceApplication.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });

            return Observable.Return(Unit.Default);
        }
    }
}
