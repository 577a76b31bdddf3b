/*
 * Drives the app on a simulated phone against a freshly started local server to check the home
 * dashboard, the point summary filter, the sales rep's drawer, the survey, the pending terms and
 * the garage question. Each test signs in as an account from the server's starting data, then
 * reads controls by name and asserts the page types, texts, pictures and colours it finds. The
 * private helpers read controls through Platform.Ui.Invoke, as the base class's helpers do. Top
 * tells which popup is up, while PageName from the base class names the page below it.
 */
using DormeDex.Host;
using DormeDex.Resources.String;
using DormeDex.Server;
using Microsoft.Maui.Controls.Shapes;
using Xunit;

namespace DormeDex.Tests;

/// <summary>The home dashboard, the point summary, the sales rep's landing page, the survey, the terms and the garage question.</summary>
public class HomeTests : AppTest
{
    /// <summary>
    /// The tier ladder from lowest to highest. Each name is also the prefix of that slot's control
    /// names (slot + "text", "pointRequired", "NxtTierPoint") and the name of its Ellipse.
    /// </summary>
    static readonly string[] Slots = ["member", "bronze", "silver", "gold", "platinum"];

    /// <summary>
    /// Unlike PageName, this reads Phone.Current, so it names a popup shown over the page, such as
    /// SelectLanguagePopup or GaragePopup.
    /// </summary>
    string Top => Phone.Current.GetType().Name;

    /// <summary>
    /// The whole text of a control, including its children; list rows come back joined with " | ",
    /// as in "Coupon | Brakes | 100".
    /// </summary>
    string All(string name) => DormeDex.Host.Platform.Ui.Invoke(() => DormeDex.Host.Screen.Text(Phone.Find(name)));

    /// <summary>
    /// Gives null when the source is not a UriImageSource, and the EndsWith checks then fail.
    /// </summary>
    string Picture(string name) => DormeDex.Host.Platform.Ui.Invoke(() => (Phone.Find<Image>(name).Source as UriImageSource)?.Uri.ToString());

    /// <summary>
    /// True only for a solid brush of exactly Colors.Green. Any other brush, or no fill at all,
    /// counts as not green.
    /// </summary>
    bool Green(string slot) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<Ellipse>(slot).Fill is SolidColorBrush { Color: var c } && c == Colors.Green);

    /// <summary>
    /// A date in the yyyy-MM-dd form the date pickers take, counted back from today. For example,
    /// Day(20) is twenty days before today.
    /// </summary>
    static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

    /// <summary>
    /// One row per account type, each with its points, banner and profile page. The points add up:
    /// for the retailer, 5550 earned minus 3000 redeemed gives the 2550 balance.
    /// </summary>
    [Theory]
    [InlineData("9000000001", "Champ@123", "Welcome Ravi", "5550", "3000", "2550", "2000", "banner-tmc.png", "UpdateRetailerProfilePage")]
    [InlineData("9000000002", "Guru@1234", "Welcome Suresh", "1700", "0", "1700", "0", "banner-tmg.png", "UpdateMechanicProfilePage")]
    [InlineData("9000000003", "Rebor@123", "Welcome Anil", "1300", "0", "1300", "0", "banner-tmr.png", "UpdateReborerProfilePage")]
    public void HomeShowsTheMembersPointsBannerAndBadge(string user, string password, string welcome, string earned, string redeemed,
        string balance, string expiring, string banner, string profilePage)
    {
        SignIn(user, password);
        Assert.Equal("HomePage", Top);
        Assert.Equal(welcome, Text("welcomeText"));
        // Balance is expected twice, because availablePoints must show the same number as
        // balancePoints.
        Assert.Equal([earned, redeemed, balance, expiring, balance],
            new[] { "earnedPoints", "redeemedPoints", "balancePoints", "expiringPoint", "availablePoints" }.Select(Text));
        Assert.Equal("Expiring in 90 days", Text("expiringText"));
        Assert.EndsWith(banner, Picture("homeBanner"));
        Assert.Equal("3", Text("notificationCount"));
        // Only the reborer sees the PAN card block, and only the other two see a tier.
        var reborer = user == "9000000003";
        Assert.Equal(reborer, Visible("PanCardVisible"));
        Assert.Equal(!reborer, Visible("tierType"));
        Phone.Tap("updateProfile");
        Assert.Equal(profilePage, PageName);
    }

    [Fact]
    public void EachHomeButtonOpensItsPage()
    {
        SignIn("9000000001", "Champ@123");
        foreach (var (button, page) in new[]
        {
            ("notification", "NotificationPage"), ("helpsupport", "ContactUsPage"), ("SummaryBtn", "PointSummaryPage"),
            ("earnPointStatementBtn", "EarnHistoryPage"), ("redeemBtn", "RewardsCategoryPage"), ("reportsBtn", "RedemptionHistoryPage"),
            ("updatepassword", "UpdatePasswordPage"),
        })
        {
            // Each button is tapped from home; Back returns there before the next button is tried.
            Phone.Tap(button);
            Assert.Equal(page, PageName);
            Phone.Back();
        }
    }

    [Theory]
    [InlineData("9000000001", "Champ@123")]
    [InlineData("9000000002", "Guru@1234")]
    public void TheLadderIsGreenUpToTheMembersTierAndTheMechanicSeesThePointsToTheNext(string user, string password)
    {
        SignIn(user, password);
        // The badge reads like "X Tier". Stripping " Tier" gives the resource key HomePageXText,
        // whose localized text is the label the ladder shows.
        var tier = AppResources.ResourceManager.GetString($"HomePage{Text("tierType").Replace(" Tier", "")}Text");
        var reached = Array.FindIndex(Slots, slot => Text(slot + "text") == tier);
        Assert.True(reached >= 0, "the member's tier is on the ladder");
        // Every slot up to and including the reached one must be green, and none above it. For
        // example, reached = 2 gives true, true, true, false, false.
        Assert.Equal(Slots.Select((_, i) => i <= reached), Slots.Select(Green));
        // Only the mechanic is shown the points to the next tier, and only below the top slot.
        // Otherwise next is -1, and every pointRequired label must be hidden. For example, reached
        // = 1 makes only "silverpointRequired" visible.
        var next = user == "9000000002" && reached < 4 ? reached + 1 : -1;
        Assert.Equal(Slots.Select((_, i) => i == next), Slots.Select(slot => Visible(slot + "pointRequired")));
        // Because next is either -1 or reached + 1, which is at least 1, this holds exactly when a
        // next slot exists.
        if (next > 0)
            Assert.True(int.Parse(Text(Slots[next] + "NxtTierPoint")) > 0);
    }

    [Fact]
    public void ANewerStoreVersionOffersTheUpdateAndCancelQuits()
    {
        // A store version equal to the app's own asks nothing at sign-in.
        var app = typeof(DormeDex.App).Assembly.GetName().Version;
        Api.PlayStoreVersion = app.ToString();
        SignIn("9000000001", "Champ@123");
        Assert.Null(Phone.Question);
        Api.PlayStoreVersion = new Version(app.Major, app.Minor + 1).ToString();
        Restart();
        Assert.Single(Phone.Log, line => line.StartsWith("[confirm]"));
        Phone.Answer(true);
        Assert.Contains("[launcher] https://play.google.com/store/apps/details?id=com.fendarex.dormedex", Shown());
        // The newer store version stays set, so the same question comes again on this restart;
        // this time it is refused.
        Restart();
        Phone.Answer(false);
        Assert.Contains("[quit]", Shown());
    }

    [Fact]
    public void PointSummaryShowsTheLastTenDaysOrTheChosenRange()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("SummaryBtn");
        // With no filter set, the list holds the Brakes coupon but not the Filters one. The range
        // from 20 to 5 days back turns that around.
        Assert.Contains("Coupon | Brakes | 100", All("pointSummaryList"));
        Assert.DoesNotContain("Filters", All("pointSummaryList"));
        Phone.Tap("filter");
        Phone.Pick("startdate", Day(20));
        Phone.Pick("enddate", Day(5));
        Phone.Tap("applyBtn");
        Assert.Contains("Coupon | Filters | 250", All("pointSummaryList"));
        Assert.DoesNotContain("Brakes", All("pointSummaryList"));
    }

    [Fact]
    public void AFromDateAfterTheToDateIsFlaggedAndFindsNothing()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("SummaryBtn");
        Phone.Tap("filter");
        Phone.Pick("startdate", Day(2));
        // The start date is later than the end date. The validation text appears, yet applying is
        // still allowed and only empties the list.
        Phone.Pick("enddate", Day(20));
        Assert.True(Visible("validationLabel"));
        Assert.Equal(AppResources.DateFilterPopupTextFromDatemustbe, Text("validationLabel"));
        Phone.Tap("applyBtn");
        Assert.True(Visible("emptyPointSummary"));
        Assert.False(Visible("pointSummaryList"));
    }

    [Fact]
    public void TheSalesRepsDrawerHasAGroupPerRoleThatOpensItsDashboard()
    {
        SignIn("7000000001", "Sales@123");
        Assert.Equal("LandingPage", PageName);
        Assert.EndsWith("logo-msr.png", Picture("logo"));
        Assert.Equal("2", Text("notificationCount"));
        // Drawer items 4 and 5 are plain pages. Back closes the page and the drawer, so "open" is
        // tapped again on each pass.
        foreach (var (item, page) in new[] { (4, "ProgramDetailsPage"), (5, "EarnBurnHistoryPage") })
        {
            Phone.Tap("open");
            Phone.Tap($"menulist#{item}");
            Assert.Equal(page, PageName);
            Phone.Back();
        }
        Phone.Tap("open");
        // Items 0 to 3 are the role groups. Tapping a group expands it, and its entries are then
        // addressed as "menulist#N/Entry".
        Assert.Equal(["Home", "DormeDex Guru (Mechanic)", "DormeDex Reborer", "DormeDex Champion (Retailer)"],
            Enumerable.Range(0, 4).Select(i => All($"menulist#{i}")));
        Phone.Tap("menulist#1");
        Assert.Equal("DormeDex Guru (Mechanic) | Dashboard | Program Details | Visit Website | Enroll Member | Earn / Burn | Update Profile | Daily Visit Form",
            All("menulist#1"));
        Phone.Tap("menulist#1/Dashboard");
        Assert.Equal("HomePage", PageName);
        Assert.EndsWith("banner-tmg.png", Picture("homeBanner"));
        Assert.Equal("1700", Text("earnedPoints"));
        Phone.Tap("pointstatementFilter"); // the point summary of the program's members
        Assert.Contains("Coupon | Engine | 120", All("pointSummaryList"));
        Phone.Back();
        Phone.Tap("moreBlk"); // the tab bar's drawer on that page has the same role groups
        Phone.Tap("menulist#2");
        Phone.Tap("menulist#2/Enroll Member");
        Assert.Equal("EnrollReborerPage", PageName);
    }

    [Fact]
    public void TheSurveyIsAnsweredInTheChosenLanguageAndNotAskedAgain()
    {
        SignIn("9000000004", "Champ@456");
        Assert.Equal("SelectLanguagePopup", Top);
        // The second language turns the survey questions into Hindi.
        Phone.Tap("langList#1");
        Phone.Tap("selectlang");
        Assert.Equal("आप सबसे अधिक कौन सा उत्पाद बेचते हैं?", Text("mainQstn"));
        Phone.Tap("mainQuestion#1");
        Phone.Tap("submitBtn");
        Assert.Equal("SurveySubQuestionPopup", Top);
        Phone.Tap("queslist#0");
        Phone.Tap("submitBtn");
        Assert.Contains("[toast] Thank you for completing the survey.", Shown());
        Assert.Equal("HomePage", Top);
        // After the restart the survey is not shown again.
        Restart();
        Assert.Equal("HomePage", Top);
    }

    [Fact]
    public void EachSurveyStepWaitsForEveryAnswer()
    {
        SignIn("9000000004", "Champ@456");
        // Phone.Refused is what the phone throws when a button is tapped that may not be pressed
        // yet, here before a language is chosen.
        Assert.Throws<Phone.Refused>(() => Phone.Tap("selectlang"));
        Phone.Tap("langList#0");
        Phone.Tap("selectlang");
        Assert.Throws<Phone.Refused>(() => Phone.Tap("submitBtn"));
        Phone.Tap("mainQuestion#0");
        Phone.Tap("submitBtn");
        // Two sub-questions with two choices each.
        Assert.Equal(["Daily", "Weekly", "Yes", "No"], Enumerable.Range(0, 4).Select(i => All($"queslist#{i}")));
        Phone.Tap("queslist#1");
        // One answered sub-question is not enough to submit.
        Assert.Throws<Phone.Refused>(() => Phone.Tap("submitBtn"));
        Phone.Tap("queslist#0");
        Phone.Tap("queslist#3");
        // Tapping "Daily" replaced "Weekly", the earlier pick for that question, so one choice
        // stays per question, in list order.
        Assert.Equal(["Daily", "No"], ((DormeDex.Views.SurveySubQuestionPopup)Phone.Current).SelectedChoiceList.Select(c => c.choiceValue));
        Phone.Tap("submitBtn");
        Assert.Equal("HomePage", Top);
    }

    [Fact]
    public void PendingTermsStayUntilAcceptedAndAreNotAskedAgain()
    {
        SignIn("9000000006", "Guru@5678");
        Assert.Equal("TermsndConditionPopup", Top);
        // Back does not dismiss the pending terms.
        Phone.Back();
        Assert.Equal("TermsndConditionPopup", Top);
        Phone.Tap("acceptBtn");
        Assert.Contains(AppResources.TermsndConditionPopupToastYouareLogged, Shown());
        Assert.Equal("HomePage", Top);
        Restart();
        Assert.Equal("HomePage", Top);
    }

    [Theory]
    [InlineData(1, "UploadMediaPopTextPleaseuploadyour")]
    [InlineData(2, "UploadMediaPopTextPleaseuploadthepicture")]
    public void AMechanicWithoutAGaragePhotoIsAskedAboutHisGarage(int option, string prompt)
    {
        SignIn("9000000005", "Guru@9012");
        Assert.Equal("GaragePopup", Top);
        Assert.Equal(AppResources.GaragePopupTextDoyouhaveaGarage, Text("garageTitle"));
        // Both garage answers lead to the upload popup, each with its own prompt, which is named
        // by its resource key.
        Phone.Pick("garagepicker", option.ToString());
        Assert.Equal("UploadMediaPopup", Top);
        Assert.Equal(AppResources.ResourceManager.GetString(prompt), Text("titlelable"));
    }
}
