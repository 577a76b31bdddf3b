/*
 * Builds the card shown for each notification and handles taps on it. CreateNotificationCell lays
 * out a bordered two-column grid with an icon on the left and five stacked rows on the right,
 * bound to the row's JObject keys. Tapping the title runs knowMore_Tapped_details, which climbs to
 * the Border to read that JObject. Tapping the "know more" label runs knowMore_Tapped, which reads
 * the label's own binding context and calls UpdateNotificationAsync before navigating. Both
 * handlers send the same six parameters to the "notificationpreview" route and report exceptions
 * to Sentry instead of rethrowing.
 */
namespace DormeDex.Views;

using Newtonsoft.Json.Linq;
using ReactiveUI;
using ReactiveUI.Maui;
using Sentry;
using System.Net;
using System;
using DormeDex.Interface;
using DormeDex.Resources.String;
using DormeDex.Services;
using DormeDex.Styles;
using DormeDex.ViewModels;

public partial class NotificationPage : ReactiveContentPage<NotificationPageViewModel>
{
    private List<dynamic> _items = new List<dynamic>();
    async void knowMore_Tapped(object sender, TappedEventArgs e)
    {
        try
        {
            // Shows the shared loader for the whole handler; the finally block hides it on every
            // exit path, including a thrown exception.
            DefaultStyles.loaderView.IsVisible = true;
            // The label inherits the cell's binding context, which is the row's JObject. Any other
            // type throws InvalidCastException here, and the catch below handles it.
            JObject Items = (JObject)((Label)sender).BindingContext;
            // The null-conditional ToString turns a missing key into null rather than an
            // exception, so absent fields reach the preview page as null.
            string notificationGuid = Items["notificationGuid"]?.ToString();
            string eventId = Items["eventId"]?.ToString();
            string title = Items["title"]?.ToString();
            string subTitle = Items["subtitle"]?.ToString();
            string message = Items["message"]?.ToString();
            string creationDate = Items["creationdate"]?.ToString();
            string readstatus = Items["readstatus"]?.ToString();
            string targetType = Items["targetType"]?.ToString();
            var filepath = Items["filepath"]?.ToString();

            // Returns null if no profile id was ever stored, and that null is passed on unchanged.
            string ProfileId = await SecureStorage.GetAsync("profileId");
            var updateNotificationResult = await ViewModel.UpdateNotificationAsync(ProfileId, notificationGuid);

            if (updateNotificationResult != null)
            {
                // If the result has no StatusCode key, this line throws. The catch then skips
                // navigation, although the loader is still hidden.
                int StatusCode = updateNotificationResult["StatusCode"].ToObject<int>();

                if (StatusCode == (int)HttpStatusCode.OK) // Success
                {

                }
                else if (StatusCode == (int)HttpStatusCode.NotFound) // No Record Found
                {
                }
                else if (StatusCode == (int)HttpStatusCode.InternalServerError) // Error
                {
                }

            }

            // Pass data to PreviewPage
            var pageParameters = new Dictionary<string, object>
            {
                { "EventId", eventId },
                { "Title", subTitle },
                { "Message", message },
                {"CreationDate", creationDate },
                {"TargetType",targetType },
                {"FilePath",filepath }
            };

            // Navigation goes ahead whatever status code came back. Only an exception in an
            // earlier step prevents it.
            await ViewModel.Navigation.NavigateToAsync("notificationpreview", pageParameters);
        }
        catch (Exception ex)
        {
            // The exception is reported and swallowed, so the user stays on the list with no
            // message shown.
            SentrySdk.CaptureException(ex);
        }
        finally
        {
            DefaultStyles.loaderView.IsVisible = false;
        }

    }


    //------------Custom Notification Lable TAP
    async void knowMore_Tapped_details(object sender, TappedEventArgs e)
    {
        // Unlike knowMore_Tapped, this handler neither shows the loader nor calls
        // UpdateNotificationAsync; it only navigates.
        try
        {
            // Walks exactly three parents up from the tapped label and casts that ancestor to
            // Border. Any change to the nesting in CreateNotificationCell changes which element is
            // reached here.
            JObject Items = (JObject)((Border)((Label)sender).Parent.Parent.Parent).BindingContext;
            string eventId = Items["eventId"]?.ToString();
            string title = Items["title"]?.ToString();
            string subTitle = Items["subtitle"]?.ToString();
            string message = Items["message"]?.ToString();
            string creationDate = Items["creationdate"]?.ToString();
            string targetType = Items["targetType"]?.ToString();
            var filepath = Items["filepath"]?.ToString();

            // Pass data to PreviewPage
            var pageParameters = new Dictionary<string, object>
            {
                { "EventId", eventId },
                { "Title", subTitle },
                { "Message", message },
                {"CreationDate", creationDate },
                {"TargetType",targetType },
                {"FilePath",filepath }
            };

            await ViewModel.Navigation.NavigateToAsync("notificationpreview", pageParameters);
        }
        catch (Exception ex)
        {
            // The catch reports and swallows the exception, so a failed cast or navigation leaves
            // the list page in place.
            SentrySdk.CaptureException(ex);
        }

    }

    // Card shown for each notification in the list
    private ViewCell CreateNotificationCell()
    {
        // Returns a fresh cell on each call, so every row gets its own controls and gesture
        // recognizers.
        var cell = new ViewCell();

        var border = new Border
        {
            Margin = new Thickness(3),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        // Column 0 is fixed at 150 units to hold the 130-unit icon, and column 1 takes the
        // remaining width.
        var outerGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(new GridLength(150)), new ColumnDefinition(GridLength.Star)),
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star)),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        var icon = new Image
        {
            Source = ImageSource.FromFile("channelicon.png"),
            WidthRequest = 130,
            HeightRequest = 130
        };
        Grid.SetRow(icon, 0);
        Grid.SetColumn(icon, 0);
        outerGrid.Children.Add(icon);

        // Five auto-sized rows, indexed 0 to 4, hold in order the title, subtitle, message, "know
        // more" link and date.
        var detailsGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetColumn(detailsGrid, 1);
        Grid.SetRow(detailsGrid, 0);

        var titleLabel = new Label
        {
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(titleLabel, 0);
        titleLabel.SetBinding(Label.TextProperty, "title");
        // The title colour comes from each item's unreadColor value, so read and unread rows can
        // differ without any code here.
        titleLabel.SetBinding(Label.TextColorProperty, "unreadColor");
        var titleTap = new TapGestureRecognizer();
        // The title label's parents are detailsGrid, then outerGrid, then border. That is exactly
        // the three-step chain knowMore_Tapped_details walks to reach the Border.
        titleTap.Tapped += knowMore_Tapped_details;
        titleLabel.GestureRecognizers.Add(titleTap);
        detailsGrid.Children.Add(titleLabel);

        var subtitleLabel = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            TextColor = Colors.Black,
            FontSize = 14,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(subtitleLabel, 1);
        subtitleLabel.SetBinding(Label.TextProperty, "subtitle");
        detailsGrid.Children.Add(subtitleLabel);

        var messageLabel = new Label
        {
            LineBreakMode = LineBreakMode.TailTruncation,
            TextColor = Colors.Black,
            FontSize = 12,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetRow(messageLabel, 2);
        messageLabel.SetBinding(Label.TextProperty, "message");
        detailsGrid.Children.Add(messageLabel);

        object primaryColor;
        // Looks in the page's resources first and then in the application's. If neither has
        // "Primary", the application indexer throws and the cell is never built.
        if (!Resources.TryGetValue("Primary", out primaryColor))
        {
            primaryColor = Application.Current.Resources["Primary"];
        }

        var knowMoreLabel = new Label
        {
            Text = AppResources.NotificationPageKnowMore,
            TextColor = (Color)primaryColor,
            TextDecorations = TextDecorations.Underline,
            FontSize = 10,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        Grid.SetRow(knowMoreLabel, 3);
        var knowMoreTap = new TapGestureRecognizer();
        // This tap is handled with the label's own BindingContext rather than a parent walk, so
        // where this label sits in the layout does not matter to its handler.
        knowMoreTap.Tapped += knowMore_Tapped;
        knowMoreLabel.GestureRecognizers.Add(knowMoreTap);
        detailsGrid.Children.Add(knowMoreLabel);

        var dateLabel = new Label
        {
            TextColor = Colors.Black,
            FontSize = 15,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        Grid.SetRow(dateLabel, 4);
        // Shows creationdate exactly as stored in the JObject, with no date formatting.
        dateLabel.SetBinding(Label.TextProperty, "creationdate");
        detailsGrid.Children.Add(dateLabel);

        outerGrid.Children.Add(detailsGrid);
        border.Content = outerGrid;
        // The Border becomes the cell's root view, which makes it the element whose BindingContext
        // the title-tap handler reads.
        cell.View = border;
        return cell;
    }
}
