/*
 * Drives the signed-in app through the notification bell and its detail page, help and support,
 * and the drawer's program details and website pages, plus the rep's settings menu. Each test
 * signs in one seeded user and asserts page names, control visibility, list row texts and web view
 * HTML that come from that user's data. The helpers read a list row's text, a web view's HTML and
 * a row title's colour, each inside Platform.Ui.Invoke, and OpenDrawer opens the drawer before
 * tapping one of its items.
 */
using DormeDex.Host;
using DormeDex.Resources.String;
using Xunit;

namespace DormeDex.Tests;

/// <summary>Notifications and their detail, help and support, program details, website and settings.</summary>
public class InfoTests : AppTest
{
    /// <summary>
    /// The name "list#index" finds one row of a list; the assertions below show that a row's labels
    /// come back joined by " | ".
    /// </summary>
    string Row(string list, int index) => DormeDex.Host.Platform.Ui.Invoke(() => DormeDex.Host.Screen.Text(Phone.Find($"{list}#{index}")));

    /// <summary>
    /// The cast expects the web view to hold an HtmlWebViewSource, so a web view given any other
    /// source type throws InvalidCastException here.
    /// </summary>
    string Html(string name) => DormeDex.Host.Platform.Ui.Invoke(() => ((HtmlWebViewSource)Phone.Find<WebView>(name).Source).Html);

    /// <summary>
    /// "row/title" finds the Label carrying that title inside the row; the notification tests
    /// compare this colour before and after a notification is read.
    /// </summary>
    Color TitleColor(string row, string title) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<Label>($"{row}/{title}").TextColor);

    /// <summary>
    /// The drawer has to be opened with "moreBlk" first, because the item is tapped as a separate
    /// step after it.
    /// </summary>
    void OpenDrawer(string item)
    {
        Phone.Tap("moreBlk");
        Phone.Tap(item);
    }

    [Fact]
    public void BellShowsPromotionsAndUpdatesWithTheirCounts()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("notification");
        Assert.Equal("NotificationPage", PageName);
        // The promotions tab shows first; the updates list stays hidden until its tab is tapped,
        // and then the promotions list hides in turn.
        Assert.Equal("2", Text("promotionCount"));
        Assert.StartsWith("Double points week | Brakes and clutch", Row("promotionList", 0));
        Assert.StartsWith("Retailer meet", Row("promotionList", 1));
        Assert.False(Visible("updateList"));
        Phone.Tap("updates");
        Assert.Equal("1", Text("updateCount"));
        Assert.True(Visible("updateList"));
        Assert.StartsWith("New rewards added", Row("updateList", 0));
        Assert.False(Visible("promotionList"));
    }

    [Fact]
    public void KnowMoreShowsTheNotificationMarksItReadAndTheBadgeDrops()
    {
        SignIn("9000000001", "Champ@123");
        // The home badge counts all unread notifications: this user's 2 promotions plus 1 update
        // make 3.
        Assert.Equal("3", Text("notificationCount"));
        Phone.Tap("notification");
        Phone.Tap("promotionList#0/Know more");
        Assert.Equal("NotificationDetailPage", PageName);
        Assert.Equal("Double points week", Text("title"));
        Assert.Equal("Earn double points on brake and clutch coupons this week.", Text("message"));
        Phone.Back();
        // The help page also carries the badge, so it shows the count after one read: 3 − 1 = 2.
        Phone.Tap("helpsupport");
        Assert.Equal("2", Text("notificationCount"));
        Phone.Tap("notification");
        Phone.Tap("promotionList#1/Know more");
        Phone.Back();
        Phone.Tap("helpsupport");
        Phone.Tap("notification"); // every promotion read: the tab still lists them
        // promotionCount goes on counting listed promotions, so it stays at 2 after both have been
        // read, and the list stays visible.
        Assert.Equal(("2", true), (Text("promotionCount"), Visible("promotionList")));
    }

    [Fact]
    public void HelplinesAreCalledThroughTheDialer()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("helpsupport");
        Assert.Equal("ContactUsPage", PageName);
        Assert.StartsWith($"{AppResources.ContactUsPageSELLANEXTechline} | {AppResources.ContactUsPageSpeakWithOurSELLANEXTechlineRepresentative}", Row("contactUs", 0));
        Assert.StartsWith(AppResources.ContactUsPageDistributorHelpline, Row("contactUs", 3));
        // The log length taken before the tap is the point from which Shown reads, so only what
        // the Call tap logs is checked.
        var mark = Phone.Log.Count;
        Phone.Tap("contactUs#0/Call");
        // Row 0 holds a single number, so Call sends it straight to the dialer, which logs
        // "[dialer]" and the number.
        Assert.Contains("[dialer] 18002090230", Shown(mark));
    }

    [Fact]
    public void ProgramDetailsShowsEachOfItsFourTabs()
    {
        SignIn("9000000001", "Champ@123");
        OpenDrawer("menulist#0");
        Assert.Equal("ProgramDetailsPage", PageName);
        // This user's program has content for all four tabs, so the four-tab bar shows; the first
        // tab's HTML is the one loaded by default.
        Assert.True(Visible("fourTabs"));
        Assert.Contains("Every genuine DormeDex Champion (Retailer) part", Html("visitePageSrc"));
        Phone.Tap("RedeemBtnText");
        Assert.True(Visible("visitePageSrc2"));
        Assert.Contains("<h3>Redeem</h3>", Html("visitePageSrc2"));
        Phone.Tap("QueriesBtnText");
        Assert.True(Visible("visitePageSrc3"));
        Assert.Contains("<h3>Queries</h3>", Html("visitePageSrc3"));
        Phone.Tap("CriteriaBtnText");
        Assert.True(Visible("visitePageSrc4"));
        Assert.Contains("<h3>Criteria</h3>", Html("visitePageSrc4"));
        // Each tab shows its own web view, and choosing a later tab hides the first one.
        Assert.False(Visible("visitePageSrc"));
    }

    [Fact]
    public void VisitWebsiteLinksTheProgramSiteOverHttps()
    {
        SignIn("9000000001", "Champ@123");
        OpenDrawer("menulist#1");
        Assert.Equal("ViewWebsitePage", PageName);
        Assert.Contains("Learn more about DormeDex Champion (Retailer) at <a href='https://www.dormedex.example/loyalty' target='_self'>https://www.dormedex.example/loyalty</a> or ask", Html("visitePageSrc"));
        // The second Back raises a prompt, and Answer(true) accepts it so that another user can
        // sign in next.
        Phone.Back();
        Phone.Back();
        Phone.Answer(true);
        SignIn("9000000002", "Guru@1234");
        OpenDrawer("menulist#1");
        // The website text and link depend on the signed-in member's program, so the second user
        // gets a different address.
        Assert.Contains("read more at <a href='https://www.dormedex.example/guru' target='_self'>https://www.dormedex.example/guru</a> every week.", Html("visitePageSrc"));
    }

    [Fact]
    public void SettingsChangePasswordOpensTheUpdatePasswordPage()
    {
        SignIn("7000000001", "Sales@123");
        // The rep's settings sit at menu item 7 and are tapped without opening the drawer through
        // "moreBlk".
        Phone.Tap("menulist#7");
        Assert.Equal("SettingsPage", PageName);
        Assert.Equal("Change Password", Row("settingsMenu", 0));
        Phone.Tap("settingsMenu#0");
        Assert.Equal("UpdatePasswordPage", PageName);
    }

    // --- Notifications: empty states, unread marks, detail without a picture, the bell on other pages ---

    [Fact]
    public void Notifications_ATabWithNoneShowsItsEmptyStateAndNoBadge()
    {
        SignIn("7000000001", "Sales@123");
        Phone.Tap("notification");
        // The rep has no promotions, so the empty view shows and both the list and its count hide;
        // the updates tab has 2, so its empty view stays hidden.
        Assert.True(Visible("emptyPromotion"));
        Assert.False(Visible("promotionList"));
        Assert.False(Visible("promotionCount"));
        Phone.Tap("updates");
        Assert.False(Visible("emptyUpdate"));
        Assert.Equal("2", Text("updateCount"));
    }

    [Fact]
    public void Notifications_ReadOnesLoseTheUnreadColourAndADetailWithoutPictureHidesIt()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("notification");
        // An unread title has the colour #307fe2; once the notification has been opened the same
        // row is drawn in black, while unread row 0 keeps the colour.
        Assert.Equal(Color.FromArgb("#307fe2"), TitleColor("promotionList#1", "Retailer meet"));
        Phone.Tap("promotionList#1/Know more");
        Assert.Equal("Retailer meet", Text("title"));
        // This notification has no picture, so the detail page hides the picture view.
        Assert.False(Visible("bigpicture"));
        Phone.Back();
        // Two Backs return to the home page, and tapping the bell there rebuilds the list with the
        // new read state.
        Phone.Back();
        Phone.Tap("notification");
        Assert.Equal(Colors.Black, TitleColor("promotionList#1", "Retailer meet"));
        Assert.Equal(Color.FromArgb("#307fe2"), TitleColor("promotionList#0", "Double points week"));
    }

    [Fact]
    public void Notifications_TheBellOnHelpProgramAndWebsitePagesOpensThem()
    {
        SignIn("9000000001", "Champ@123");
        // The bell is tried on each of the three pages; nothing gets read, so the count stays 2
        // every time, and two Backs return home before the next page.
        foreach (var open in new Action[] { () => Phone.Tap("helpsupport"), () => OpenDrawer("menulist#0"), () => OpenDrawer("menulist#1") })
        {
            open();
            Phone.Tap("notification");
            Assert.Equal("NotificationPage", PageName);
            Assert.Equal("2", Text("promotionCount"));
            Phone.Back();
            Phone.Back();
        }
    }

    // --- Help and support: a number with "/" offers a choice ---

    [Fact]
    public void Help_ANumberWithASlashOffersEachNumberAndCancelDialsNone()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("helpsupport");
        var mark = Phone.Log.Count;
        // Row 1's helpline holds several numbers separated by "/", so Call opens HelpLinePopup
        // with one row per number and does not dial yet.
        Phone.Tap("contactUs#1/Call");
        Assert.Equal("HelpLinePopup", Phone.Current.GetType().Name);
        Assert.Equal(AppResources.ContactUsPageLoyaltySupportDesk, Text("titleLabel"));
        Assert.Equal("18001234567 | " + AppResources.HelpLinePopupCall, Row("contactlist", 0));
        Assert.DoesNotContain("[dialer]", Shown(mark));
        Phone.Tap("contactlist#1/Call");
        // Choosing the popup's second row dials only that number.
        Assert.Contains("[dialer] 18001234568", Shown(mark));
        Phone.Tap("cancelBtn");
        Assert.Equal("ContactUsPage", Phone.Current.GetType().Name);
        // Cancel closes the popup without dialling, so the first number never reaches the dialer
        // log.
        Assert.DoesNotContain("18001234567", Shown(mark));
    }

    // --- Program details: three tabs when a content is empty ---

    [Fact]
    public void Program_WithoutAFourthContentShowsThreeTabsAndTheThirdShowsQueries()
    {
        SignIn("9000000003", "Rebor@123");
        OpenDrawer("menulist#0");
        // This user's program has no fourth content, so the three-tab bar shows instead; it uses
        // its own button names, such as "QueriesBtnTexts".
        Assert.True(Visible("threeTabs"));
        Assert.False(Visible("fourTabs"));
        Phone.Tap("QueriesBtnTexts");
        Assert.True(Visible("visitePageSrc3"));
        Assert.Contains("<h3>Queries</h3>", Html("visitePageSrc3"));
        Assert.False(Visible("visitePageSrc4"));
    }
}
