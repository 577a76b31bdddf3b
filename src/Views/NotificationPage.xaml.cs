/*
 * Displays notifications from a NotificationPageViewModel and opens a NotificationDetailPage when
 * a notification's title or know-more link is tapped. Both constructors end in the one that
 * rejects a null view model and assigns it as both ViewModel and BindingContext.
 * CreateNotificationTemplate builds each list cell in code, binding its labels by property name to
 * the item shown. The tap handlers recover that item from the tapped label's BindingContext.
 */
using ReactiveUI.Maui;
using DormeDex.Models;
using DormeDex.Resources.String;
using DormeDex.ViewModels;

namespace DormeDex.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NotificationPage : ReactiveContentPage<NotificationPageViewModel>
{
    /// <summary>
    /// Chains to the main constructor with a new view model, so both paths get the same null check
    /// and setup.
    /// </summary>
    public NotificationPage() : this(new NotificationPageViewModel()) { }

    public NotificationPage(NotificationPageViewModel viewModel)
    {
        if (viewModel == null)
        {
            throw new ArgumentNullException(nameof(viewModel));
        }

        // The view model is assigned only after the XAML-declared controls exist, so they receive
        // it through BindingContext.
        InitializeComponent();

        ViewModel = viewModel;
        // ViewModel serves ReactiveUI bindings, while BindingContext lets plain XAML bindings
        // resolve against the same object.
        BindingContext = ViewModel;
    }

    public static NotificationPage Instance(NotificationPageViewModel viewModel)
    {
        return new NotificationPage(viewModel);
    }

    /// <summary>
    /// The sender is the tapped label, whose BindingContext is the cell's item; an item of any type
    /// other than notificationValueResponse throws InvalidCastException here.
    /// </summary>
    async void knowMore_Tapped(object sender, TappedEventArgs e) =>
        await Navigation.PushAsync(new NotificationDetailPage((notificationValueResponse)((BindableObject)sender).BindingContext));

    /// <summary>
    /// Tapping the title leads to the same detail navigation as tapping the know-more link.
    /// </summary>
    void knowMore_Tapped_details(object sender, TappedEventArgs e) => knowMore_Tapped(sender, e);

    /// <summary>
    /// The factory runs once per cell, giving each item its own views. String binding paths are
    /// resolved against the item at runtime, so a misspelled path leaves a label blank rather than
    /// failing.
    /// </summary>
    private DataTemplate CreateNotificationTemplate() => new DataTemplate(() =>
    {
        var icon = new Image
        {
            Source = ImageSource.FromFile("channelicon.png"),
            WidthRequest = 130,
            HeightRequest = 130
        };
        // The icon is 130 wide and sits in the outer grid's 150-wide first column, which leaves 20
        // units of space around it.
        Grid.SetColumn(icon, 0);
        Grid.SetRow(icon, 0);

        var titleLabel = new Label
        {
            FontSize = 16,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Rows 0 to 4 map onto the five Auto rows of the details grid, so each row is only as tall
        // as its label.
        Grid.SetRow(titleLabel, 0);
        titleLabel.SetBinding(Label.TextProperty, "title");
        titleLabel.SetBinding(Label.TextColorProperty, "unreadColor");
        var titleTap = new TapGestureRecognizer();
        titleTap.Tapped += knowMore_Tapped_details;
        titleLabel.GestureRecognizers.Add(titleTap);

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

        var knowMoreLabel = new Label
        {
            Text = AppResources.NotificationPageKnowMore,
            TextDecorations = TextDecorations.Underline,
            FontSize = 10,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        Grid.SetRow(knowMoreLabel, 3);
        // The label keeps its default color if the Primary resource is missing or is not a Color.
        if (Application.Current != null
            && Application.Current.Resources.TryGetValue("Primary", out var primary)
            && primary is Color primaryColor)
        {
            knowMoreLabel.TextColor = primaryColor;
        }
        var knowMoreTap = new TapGestureRecognizer();
        knowMoreTap.Tapped += knowMore_Tapped;
        knowMoreLabel.GestureRecognizers.Add(knowMoreTap);

        var dateLabel = new Label
        {
            TextColor = Colors.Black,
            FontSize = 15,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        Grid.SetRow(dateLabel, 4);
        dateLabel.SetBinding(Label.TextProperty, "creationdate");

        // This grid goes in column 1 of the outer grid, which is Star width, so it takes whatever
        // width the icon column leaves.
        var details = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        Grid.SetColumn(details, 1);
        Grid.SetRow(details, 0);
        details.Children.Add(titleLabel);
        details.Children.Add(subtitleLabel);
        details.Children.Add(messageLabel);
        details.Children.Add(knowMoreLabel);
        details.Children.Add(dateLabel);

        var layout = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(150)),
                new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star)
            },
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        layout.Children.Add(icon);
        layout.Children.Add(details);

        var border = new Border
        {
            Margin = new Thickness(3),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            Content = layout
        };

        // Wrapping the border in a ViewCell makes the template usable as cells of a list.
        return new ViewCell { View = border };
    });
}
