/*
 * Builds the daily visit form page in code: a header bar with back, notification and support
 * buttons, a scrolling form, and a submit button pinned below it. The form holds a search box,
 * read-only member details, previous and current visit dates, yes/no and rating radio groups,
 * numeric counts and feedback inputs. InitializeComponent assembles the pieces top to bottom
 * through small static factory helpers so that repeated frames, entries and radio layouts share
 * one style. Controls other code may need to read or fill are kept in private fields, and
 * layout-only elements stay local.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using DormeDex.Services;
using Microsoft.Maui.Platform;
using DormeDex.ViewModels;
using DormeDex.Renderer;
using DormeDex.Resources.String;
using ReactiveUI;
using ReactiveUI.Maui;

using Font = Microsoft.Maui.Font;
using Rect = Microsoft.Maui.Graphics.Rect;
using System.Reactive.Linq;

namespace DormeDex.Views;

public partial class DailyVisitFormPage : ReactiveContentPage<DailyVisitFormPageViewModel>
{
    /// <summary>
    /// Each of these fields is assigned only inside InitializeComponent, so it stays null until the
    /// constructor has run.
    /// </summary>
    private ImageButton Backbtn;
    private Label notificationCount;
    private ImageButton notification;
    private ImageButton helpsupport;
    private BorderlessEntry txtSearch;
    private ImageButton searchuser;
    private BorderlessEntry txtMemberName;
    private BorderlessEntry txtShopGarageName;
    private BorderlessEntry txtDistibutorCode;
    private BorderlessEntry txtDistributorName;
    private BorderlessEntry txtAreaOffice;
    private BorderlessDatePicker txtPreviousVisitDate;
    private BorderlessEntry txtPreviousFeedback;
    private BorderlessDatePicker txtVisitDate;
    private Grid optionalAddrOption;
    private RadioButton yes;
    private RadioButton no;
    private RadioButton plyes;
    private RadioButton plno;
    private RadioButton notgood;
    private RadioButton poor;
    private RadioButton fair;
    private RadioButton good;
    private RadioButton vgood;
    private RadioButton pkyes;
    private RadioButton pkno;
    private Frame txtNumberOfCouponsClaimedframe;
    private BorderlessEntry txtNumberOfCouponsClaimed;
    private Frame txtNumberOfNewPartsIntroducedframe;
    private BorderlessEntry txtNumberOfNewPartsIntroduced;
    private Frame uniquelineframe;
    private BorderlessEntry uniquelineitems;
    private Frame totallineframe;
    private BorderlessEntry totallineitems;
    private Frame collectiondoneframe;
    private BorderlessEntry collectiondone;
    private BorderlessPicker txtFeedbackType;
    private BorderlessEntry txtMemberFeedback;
    private Button submitBtn;

    public DailyVisitFormPage()
    {
        InitializeComponent();
        this.WhenActivated(disposable => {
        });
    }

    /// <summary>
    /// The root stack adds header, scroll view and footer in that order, so the submit button sits
    /// below the scrolling form rather than inside it.
    /// </summary>
    private void InitializeComponent()
    {
        NavigationPage.SetHasBackButton(this, false);
        Shell.SetNavBarIsVisible(this, false);

        // Header bar
        var header = new Grid
        {
            HeightRequest = 80,
            BackgroundColor = GetResourceColor("Primary"),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 10,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
            Padding = new Thickness(10),
            Margin = new Thickness(0)
        };

        Backbtn = new ImageButton
        {
            Source = ImageSource.FromFile("icon_left.png"),
            IsVisible = true,
            WidthRequest = 30,
            HeightRequest = 30,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent
        };
        header.Add(Backbtn, 0, 0);

        var title = new Label
        {
            Text = AppResources.DailyVisitForm,
            FontSize = 15,
            TextColor = Colors.White,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        header.Add(title, 1, 0);

        notificationCount = new Label
        {
            TextColor = Colors.White,
            BackgroundColor = Color.FromRgb(179, 45, 0),
            HorizontalOptions = LayoutOptions.End,
            HorizontalTextAlignment = TextAlignment.Center,
            HeightRequest = 20,
            WidthRequest = 20,
            Margin = new Thickness(0, -20, -4, 0)
        };
        header.Add(notificationCount, 2, 0);

        notification = new ImageButton
        {
            Source = ImageSource.FromFile("bell.svg"),
            WidthRequest = 15,
            HeightRequest = 15,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent,
            Margin = new Thickness(5, 0)
        };
        header.Add(notification, 2, 0);

        helpsupport = new ImageButton
        {
            Source = ImageSource.FromFile("headphone.svg"),
            WidthRequest = 15,
            HeightRequest = 15,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent,
            Margin = new Thickness(5, 0)
        };
        header.Add(helpsupport, 3, 0);

        // Form body
        var form = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Padding = new Thickness(20)
        };

        // Search
        var searchGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            BackgroundColor = Colors.Transparent
        };
        txtSearch = new BorderlessEntry
        {
            Placeholder = AppResources.DailyVisitFormEntertexttosearch,
            Margin = new Thickness(0, 0, 0, -8)
        };
        var searchFrame = new Frame
        {
            BorderColor = GetResourceColor("Primary"),
            Padding = new Thickness(0),
            CornerRadius = 0,
            HeightRequest = 40,
            Content = txtSearch
        };
        searchGrid.Add(searchFrame, 0, 0);
        searchuser = new ImageButton
        {
            Source = ImageSource.FromFile("search.png"),
            WidthRequest = 22,
            HeightRequest = 22,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = Colors.Transparent,
            Margin = new Thickness(0, 5, 10, 0)
        };
        searchGrid.Add(searchuser);
        form.Add(searchGrid);

        // Member details (read only)
        txtMemberName = CreateReadOnlyEntry(AppResources.DailyVisitFormMemberName);
        form.Add(CreateDetailFrame(txtMemberName));
        txtShopGarageName = CreateReadOnlyEntry(AppResources.DailyVisitFormShopName);
        form.Add(CreateDetailFrame(txtShopGarageName));
        txtDistibutorCode = CreateReadOnlyEntry(AppResources.DailyVisitFormDistibutorCode);
        form.Add(CreateDetailFrame(txtDistibutorCode));
        txtDistributorName = CreateReadOnlyEntry(AppResources.DailyVisitFormDistributorName);
        form.Add(CreateDetailFrame(txtDistributorName));
        txtAreaOffice = CreateReadOnlyEntry(AppResources.DailyVisitFormAreaOffice);
        form.Add(CreateDetailFrame(txtAreaOffice));

        // Previous visit date
        var previousVisitGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 0),
            Padding = new Thickness(0)
        };
        previousVisitGrid.Add(CreateCaption(AppResources.DailyVisitFormPrevious), 0, 0);
        txtPreviousVisitDate = new BorderlessDatePicker
        {
            Margin = new Thickness(0, 0, 0, -8),
            IsEnabled = false
        };
        previousVisitGrid.Add(CreateInputFrame("Gray100", new Thickness(0, 10), 40, txtPreviousVisitDate), 1, 0);
        form.Add(previousVisitGrid);

        // Previous feedback
        var previousFeedbackGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 0),
            Padding = new Thickness(0)
        };
        previousFeedbackGrid.Add(CreateCaption(AppResources.DailyVisitFormPreviousFeedback), 0, 0);
        txtPreviousFeedback = new BorderlessEntry
        {
            Placeholder = "",
            Margin = new Thickness(0, 0, 0, -8),
            IsEnabled = false
        };
        previousFeedbackGrid.Add(CreateInputFrame("Gray100", new Thickness(0, 10), 80, txtPreviousFeedback), 0, 1);
        form.Add(previousFeedbackGrid);

        // Visit date
        var visitDateGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 0),
            Padding = new Thickness(0)
        };
        visitDateGrid.Add(CreateCaption(AppResources.DailyVisitFormVisitDate), 0, 0);
        txtVisitDate = new BorderlessDatePicker
        {
            Margin = new Thickness(5, 0, 0, -8)
        };
        visitDateGrid.Add(CreateInputFrame("Primary", new Thickness(0, 10), 40, txtVisitDate), 1, 0);
        var calendarIcon = new Image
        {
            Source = ImageSource.FromFile("calendar.png"),
            HeightRequest = 30,
            WidthRequest = 30,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        };
        visitDateGrid.Add(calendarIcon, 1, 0);
        form.Add(visitDateGrid);

        // Promotional material
        optionalAddrOption = new Grid();
        optionalAddrOption.Add(CreateQuestionLabel(AppResources.DailyVisitFormHaveyou), 0, 0);
        yes = CreateRadioButton("Yes", AppResources.BottomDrawerMenuYes);
        no = CreateRadioButton("No", AppResources.BottomDrawerMenuNo);
        form.Add(CreateYesNoSection(optionalAddrOption, "PromotionalMaterial", yes, no));

        // Product literature
        var productLiteratureQuestion = new Grid();
        productLiteratureQuestion.Add(CreateQuestionLabel(AppResources.DailyVisitFormHaveproductliterature), 0, 0);
        plyes = CreateRadioButton("Yes", AppResources.BottomDrawerMenuYes);
        plno = CreateRadioButton("No", AppResources.BottomDrawerMenuNo);
        form.Add(CreateYesNoSection(productLiteratureQuestion, "ProductLiterature", plyes, plno));

        // Counter share rating
        var shelfSpaceGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star)
            },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 10, 0, 0),
            Padding = new Thickness(0)
        };
        RadioButtonGroup.SetGroupName(shelfSpaceGrid, "ShelfSpace");
        shelfSpaceGrid.Add(CreateCaption(AppResources.DailyVisitFormCounterShare), 0, 0);

        shelfSpaceGrid.Add(CreateRadioCircle(new Thickness(6, 11, 0, -33)), 0, 1);
        notgood = CreateRadioButton("Not Good (0-20%)", AppResources.DailyVisitFormnotgood);
        notgood.Margin = new Thickness(0, 0, -10, 0);
        notgood.Padding = new Thickness(0);
        shelfSpaceGrid.Add(notgood, 0, 1);

        shelfSpaceGrid.Add(CreateRadioCircle(new Thickness(6, 3, 0, -33)), 0, 2);
        poor = CreateRadioButton("Poor(20-40%)", AppResources.DailyVisitFormpoor);
        poor.Margin = new Thickness(0, -10, 0, 0);
        poor.Padding = new Thickness(0);
        shelfSpaceGrid.Add(poor, 0, 2);

        shelfSpaceGrid.Add(CreateRadioCircle(new Thickness(6, 3, 0, -33)), 0, 3);
        fair = CreateRadioButton("Fair(40-60%)", AppResources.DailyVisitFormfair);
        fair.Margin = new Thickness(0, -10, 0, 0);
        fair.Padding = new Thickness(0);
        shelfSpaceGrid.Add(fair, 0, 3);

        shelfSpaceGrid.Add(CreateRadioCircle(new Thickness(6, 3, 0, -33)), 0, 4);
        good = CreateRadioButton("Good(60-80%)", AppResources.DailyVisitFormgood);
        good.Margin = new Thickness(0, -10, 0, 0);
        good.Padding = new Thickness(0);
        shelfSpaceGrid.Add(good, 0, 4);

        shelfSpaceGrid.Add(CreateRadioCircle(new Thickness(6, 3, 0, -33)), 0, 5);
        vgood = CreateRadioButton("Very Good(80-100%)", AppResources.DailyVisitFormvgood);
        vgood.Margin = new Thickness(0, -10, 0, 0);
        vgood.Padding = new Thickness(0);
        shelfSpaceGrid.Add(vgood, 0, 5);
        form.Add(shelfSpaceGrid);

        // Part knowledge shared
        var partKnowledgeQuestion = new Grid();
        partKnowledgeQuestion.Add(CreateQuestionLabel(AppResources.DailyVisitFormPartKnowledge), 0, 0);
        pkyes = CreateRadioButton("Yes", AppResources.BottomDrawerMenuYes);
        pkno = CreateRadioButton("No", AppResources.BottomDrawerMenuNo);
        form.Add(CreateYesNoSection(partKnowledgeQuestion, "PartKnowledgeShared", pkyes, pkno));

        // Numeric counts
        txtNumberOfCouponsClaimed = CreateNumericEntry(AppResources.DailyVisitFormNumberof);
        txtNumberOfCouponsClaimedframe = CreateInputFrame("Primary", new Thickness(0, 5), 40, txtNumberOfCouponsClaimed);
        form.Add(txtNumberOfCouponsClaimedframe);

        txtNumberOfNewPartsIntroduced = CreateNumericEntry(AppResources.DailyVisitFormNumberofNew);
        txtNumberOfNewPartsIntroducedframe = CreateInputFrame("Primary", new Thickness(0, 5), 40, txtNumberOfNewPartsIntroduced);
        form.Add(txtNumberOfNewPartsIntroducedframe);

        uniquelineitems = CreateNumericEntry(AppResources.DailyVisitFormUnique);
        uniquelineframe = CreateInputFrame("Primary", new Thickness(0, 5), 40, uniquelineitems);
        form.Add(uniquelineframe);

        totallineitems = CreateNumericEntry(AppResources.DailyVisitFormTotal);
        totallineframe = CreateInputFrame("Primary", new Thickness(0, 5), 40, totallineitems);
        form.Add(totallineframe);

        collectiondone = CreateNumericEntry(AppResources.DailyVisitFormCollection);
        collectiondoneframe = CreateInputFrame("Primary", new Thickness(0, 5), 40, collectiondone);
        form.Add(collectiondoneframe);

        // Feedback type
        var feedbackTypeGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 10),
            Padding = new Thickness(0)
        };
        feedbackTypeGrid.Add(CreateCaption(AppResources.DailyVisitFormFeedbackType), 0, 0);
        txtFeedbackType = new BorderlessPicker
        {
            ItemDisplayBinding = new Binding("text"),
            Margin = new Thickness(0, 0, 0, -8)
        };
        feedbackTypeGrid.Add(CreateInputFrame("Primary", new Thickness(0, 5), 40, txtFeedbackType), 0, 1);
        form.Add(feedbackTypeGrid);

        // Member feedback
        var memberFeedbackGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
            Margin = new Thickness(0, 5),
            Padding = new Thickness(0)
        };
        memberFeedbackGrid.Add(CreateCaption(AppResources.DailyVisitFormMember), 0, 0);
        txtMemberFeedback = new BorderlessEntry
        {
            Placeholder = "",
            Margin = new Thickness(0, 0, 0, -8)
        };
        memberFeedbackGrid.Add(CreateInputFrame("Primary", new Thickness(0, 5), 100, txtMemberFeedback), 0, 1);
        form.Add(memberFeedbackGrid);

        var scrollView = new ScrollView
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Orientation = ScrollOrientation.Vertical,
            Content = form
        };

        // Submit
        var footer = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            VerticalOptions = LayoutOptions.End
        };
        submitBtn = new Button
        {
            Text = AppResources.DailyVisitFormSubmit,
            Margin = new Thickness(0, 0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            CornerRadius = 0,
            VerticalOptions = LayoutOptions.End,
            TextColor = Colors.White,
            BackgroundColor = GetResourceColor("Primary")
        };
        footer.Add(submitBtn);

        var root = new StackLayout();
        root.Add(header);
        root.Add(scrollView);
        root.Add(footer);
        Content = root;
    }

    private static Color GetResourceColor(string key)
    {
        // Application.Current must be set and its resources must hold the key as a Color. A
        // missing key or a value of another type throws instead of falling back to a default.
        return (Color)Application.Current.Resources[key];
    }

    private static Frame CreateInputFrame(string borderColorKey, Thickness margin, double heightRequest, View content)
    {
        // Square corners and zero padding let the borderless control inside fill the frame, so the
        // frame's border becomes the field's visible outline.
        return new Frame
        {
            BorderColor = GetResourceColor(borderColorKey),
            Margin = margin,
            Padding = new Thickness(0),
            CornerRadius = 0,
            HeightRequest = heightRequest,
            Content = content
        };
    }

    private static Frame CreateDetailFrame(View content)
    {
        // Shared style for the member detail fields: a Gray100 border, 5 units of vertical margin
        // and a height of 40.
        var frame = CreateInputFrame("Gray100", new Thickness(0, 5), 40, content);
        Grid.SetRow(frame, 1);
        return frame;
    }

    private static BorderlessEntry CreateReadOnlyEntry(string placeholder)
    {
        // Disabled, so the user cannot type here. It shows the placeholder until its text is set
        // some other way.
        return new BorderlessEntry
        {
            Placeholder = placeholder,
            Margin = new Thickness(0, 0, 0, -8),
            IsEnabled = false
        };
    }

    private static BorderlessEntry CreateNumericEntry(string placeholder)
    {
        // The numeric keyboard only shapes on-screen input. Text is not checked here, so readers
        // of these entries still receive strings.
        return new BorderlessEntry
        {
            Keyboard = Keyboard.Numeric,
            Placeholder = placeholder,
            Margin = new Thickness(0, 0, 0, -8),
            ClearButtonVisibility = ClearButtonVisibility.WhileEditing
        };
    }

    private static Label CreateCaption(string text)
    {
        return new Label
        {
            Text = text,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
    }

    private static Label CreateQuestionLabel(string text)
    {
        return new Label
        {
            Text = text,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 10),
            LineHeight = 30
        };
    }

    private static Ellipse CreateRadioCircle(Thickness margin)
    {
        // The circle sits in the same grid cell as a radio button, and its margin shifts it into
        // place. In a yes/no section it sits 6 units from the left and 12 from the top.
        return new Ellipse
        {
            Margin = margin,
            Fill = Brush.White,
            StrokeThickness = 2,
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.Start,
            Stroke = Brush.Gray,
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 20
        };
    }

    private static RadioButton CreateRadioButton(string classId, string content)
    {
        // ClassId carries a fixed identifier such as "Yes", while Content shows the localized
        // text, so options can be told apart whatever the display language.
        return new RadioButton
        {
            ClassId = classId,
            Content = content
        };
    }

    /// <summary>
    /// Places the question in row 0 and the two options in row 1 of an inner grid. Each option
    /// shares its column cell with a drawn circle, and the whole is wrapped in an outer grid with
    /// zero margin.
    /// </summary>
    private static Grid CreateYesNoSection(Grid question, string groupName, RadioButton yesOption, RadioButton noOption)
    {
        var options = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Setting the group name on the container makes the two buttons exclusive. Each section
        // passes its own name, so a choice in one section leaves the others untouched.
        RadioButtonGroup.SetGroupName(options, groupName);
        options.Add(CreateRadioCircle(new Thickness(6, 12, 0, 0)), 0, 0);
        options.Add(yesOption, 0, 0);
        options.Add(CreateRadioCircle(new Thickness(6, 12, 0, 0)), 1, 0);
        options.Add(noOption, 1, 0);

        var inner = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star) }
        };
        inner.Add(question, 0, 0);
        inner.Add(options, 0, 1);

        var section = new Grid
        {
            Margin = new Thickness(0)
        };
        section.Add(inner);
        return section;
    }
}
