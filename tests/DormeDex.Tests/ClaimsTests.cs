/*
 * Drives the signed-in app through the claim page, the coupon confirmation and scratch popups and
 * the earn history page, against a fresh seeded server per test. Each test signs in through
 * AppTest.SignIn, taps and types on named controls, then reads back rows, labels and the log of
 * what the app showed. Expected balances start from the seeded 2550 points and add the points of
 * each credited code. Helpers read views on the UI thread through Platform.Ui.Invoke, since the
 * app's views live there.
 */
using DormeDex.Resources.String;
using SkiaSharp.Views.Maui.Controls;
using Xunit;

namespace DormeDex.Tests;

public class ClaimsTests : AppTest
{
    /// <summary>
    /// Runs on the UI thread and turns each row into text, taking the row's View or, when it has
    /// none, its Cell; a coupon row reads like "TMC2001 | 100".
    /// </summary>
    List<string> Rows(View list) => DormeDex.Host.Platform.Ui.Invoke(() => DormeDex.Host.Screen.Rows(list).Select(r => DormeDex.Host.Screen.Text((Element)r.View ?? r.Cell)).ToList());

    List<string> Rows(string list) => Rows(Phone.Find<View>(list));

    /// <summary>
    /// Names the type of Phone.Current, which the tests compare with popup names such as
    /// ScannerPopup, while PageName reads Phone.Page.
    /// </summary>
    string Top => Phone.Current.GetType().Name;

    void Add(params string[] codes)
    {
        // Types and adds one code at a time, so the page's empty, duplicate and limit checks run
        // for each code in turn.
        foreach (var code in codes)
        {
            Phone.Type("couponCode", code);
            Phone.Tap("couponCodeAdd");
        }
    }

    void Claim(params string[] codes)
    {
        Add(codes);
        Phone.Tap("couponSubmit");
        Phone.Tap("confirm");
    }

    /// <summary>From the claim page back home, then the statement (a fresh earn history page).</summary>
    void OpenStatement()
    {
        Phone.Tap("Backbtn");
        Phone.Tap("earnPointStatementBtn");
    }

    [Fact]
    public void ClaimedCodesAddTheirPointsToBalanceAndHistory()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        // Going offline before submitting makes the first claim fail while the entered codes stay
        // listed, so the later submit sends them without re-adding.
        Phone.Offline();
        var mark = Phone.Log.Count;
        Claim("TMC2001", "ALL5001");
        Assert.Contains("Unable to submit the coupon codes", Shown(mark));
        Phone.Online();
        Phone.Tap("couponSubmit");
        Phone.Tap("confirm");
        Assert.Equal(["TMC2001 | 100", "ALL5001 | 50"], Rows("couponcodeListdisplay"));
        Phone.Tap("confirm");
        OpenStatement();
        // 2550 + 100 for TMC2001 + 50 for ALL5001 = 2700, and the history grows from the seeded 5
        // rows to 7.
        Assert.Equal(Balance(2550 + 150), Text("balPoint"));
        Assert.Equal(7, Rows("pointsHistory").Count);
    }

    [Fact]
    public void AScannedCodeJoinsTheListAndIsClaimed()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        Phone.Tap("ScanBlk");
        Phone.Tap("Backbtn"); // the claim page shown again owns the scanner and the confirmation
        Phone.Tap("clickscanqr");
        Assert.Equal("ScannerPopup", Top);
        // After the scan the popup closes and the code waits in the entry list with its Remove
        // button, not yet claimed.
        Phone.Scan("TMC2002");
        Assert.Equal("ClaimsPointPage", Top);
        Assert.Equal(["TMC2002 | " + AppResources.ClaimsPointPageRemove], Rows("couponcodes"));
        Phone.Tap("couponSubmit");
        Phone.Tap("confirm");
        Assert.Equal(["TMC2002 | 200"], Rows("couponcodeListdisplay"));
    }

    [Fact]
    public void AWinningCardIsScratchedAndItsBonusCredited()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        // TMC2002 is worth 200 elsewhere in these tests, so the rest of the 700 added to 2550
        // comes from TMC2003 and the card's bonus.
        Claim("TMC2003", "TMC2002");
        Assert.Equal("ScratchPopup", Top);
        Assert.True(Visible("scratchwin"));
        Assert.False(Visible("betterlucknexttime"));
        Phone.Touch("girdEfect");
        // Touching the scratch area must have painted the canvas; a width above zero shows the
        // view got a size and a surface.
        Assert.True(Phone.Find<SKCanvasView>("canvasView").CanvasSize.Width > 0);
        Phone.Back();
        Phone.Tap("confirm");
        OpenStatement();
        Assert.Equal(Balance(2550 + 600 + 100), Text("balPoint"));
    }

    [Fact]
    public void HistoryByPeriodRangeAndSearch_TilesLeadOn()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("earnPointStatementBtn");
        // The seed gives 5 rows in all, 2 within seven days and 3 within thirty days.
        Assert.Equal(5, Rows("pointsHistory").Count);
        Phone.Tap("selectSevenDays");
        Assert.Equal(2, Rows("pointsHistory").Count);
        Phone.Tap("selectThirtyDays");
        Assert.Equal(3, Rows("pointsHistory").Count);
        Phone.Tap("selectDateRange");
        Phone.Pick("startdate", DateTime.Today.AddDays(-13).ToString("yyyy-MM-dd"));
        Phone.Pick("enddate", DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"));
        Phone.Tap("applyBtn");
        // The range from 13 to 10 days ago holds one seeded row, 12 days ago, of 250 points.
        Assert.Equal([$"{DateTime.Today.AddDays(-12):dd MMM yyyy} | 250 | Earned"], Rows("pointsHistory"));
        Phone.Tap("selectDateRange");
        Phone.Tap("applyBtn"); // both pickers show today
        Assert.True(Visible("recordNotFound"));
        // Under a German default culture the range is applied again; with the end picker left on
        // today the range from 13 days ago holds 3 rows.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new("de-DE");
        try
        {
            Phone.Tap("selectDateRange");
            Phone.Pick("startdate", DateTime.Today.AddDays(-13).ToString("yyyy-MM-dd"));
            Phone.Tap("applyBtn");
            Assert.Equal(3, Rows("pointsHistory").Count);
        }
        finally
        {
            // Resetting to null in finally keeps the culture from leaking into later tests, which
            // run one at a time.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
        }
        Phone.Type("txtSearch", "coupon");
        Phone.Tap("searchBtn");
        // The search keeps only the 2 rows matching "coupon".
        Assert.Equal(2, Rows("pointsHistory").Count);
        Phone.Tap("claimPoints");
        Assert.Equal("ClaimsPointPage", PageName);
        Phone.Tap("Backbtn");
        Phone.Tap("redeemPoints");
        Assert.Equal("RedemptionHistoryPage", PageName);
    }

    [Fact]
    public void RepFindsAMemberAndOpensBothTabsOfItsDetails()
    {
        SignIn("7000000001", "Sales@123");
        Phone.Tap("open");
        // Tapping the menu item expands it; the path form taps its "Earn / Burn" sub-item.
        Phone.Tap("menulist#3");
        Phone.Tap("menulist#3/Earn / Burn");
        Assert.All(Rows("pointsHistory"), row => Assert.Contains("TMC", row));
        Phone.Tap("Backbtn");
        Phone.Tap("open");
        Phone.Tap("menulist#5"); // the rep's own program lists and details every program's members
        Phone.Type("txtSearch", "Ravi");
        Phone.Tap("searchReward");
        Assert.Contains("Ravi Auto Parts", Assert.Single(Rows("pointsHistory")));
        Phone.Tap("pointsHistory#0/Details");
        // The Details row opens the member's page with the member's own 2550 balance and 5 history
        // rows.
        Assert.Equal(Balance(2550), Text("balPoint"));
        Assert.Equal(5, Rows("pointsHistory").Count);
        Phone.Tap("EnterCodeTabTextInactive");
        Assert.True(Visible("UpdateTitle"));
        // The redemptions list is the first CollectionView inside UpdateTitle, looked up on the UI
        // thread.
        var redemptions = DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<View>("UpdateTitle").GetVisualTreeDescendants().OfType<CollectionView>().First());
        Assert.StartsWith("Smart Watch", Assert.Single(Rows(redemptions)));
    }

    // --- what the phone refuses, and what the server refuses ---

    [Fact]
    public void AnEmptyADuplicateAndANinthCodeAreRefused()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        // Shown() without a mark reads the whole log, so each later check also sees earlier
        // alerts.
        Add("");
        Assert.Contains(AppResources.ClaimsPointViewModelAlertEnterCoupon, Shown());
        Add("A1", "A2", "A1");
        Assert.Contains(AppResources.ClaimsPointViewModelAlertCouponCode, Shown());
        Assert.Equal(2, Rows("couponcodes").Count);
        // Seven more adds after A1 and A2 make nine codes; the ninth is refused and 8 stay listed.
        Add("A3", "A4", "A5", "A6", "A7", "A8", "A9");
        Assert.Contains(AppResources.ClaimsPointViewModelAlertMaximumallowed, Shown());
        Assert.Equal(8, Rows("couponcodes").Count);
    }

    [Fact]
    public void ACodeTheServerRefusesIsToastedAndKept_AMixedClaimCreditsTheGoodOnes()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        var mark = Phone.Log.Count;
        Claim("TMC1001");
        // The refused code is toasted by name and stays in the entry list until removed with its
        // row button.
        Assert.Contains("[toast] TMC1001", Shown(mark));
        Assert.Single(Rows("couponcodes"));
        Phone.Tap("couponcodes#0/" + AppResources.ClaimsPointPageRemove);
        Claim("TMC1001", "TMC2001");
        Assert.Equal(2, Rows("couponcodeListdisplay").Count);
        Assert.Equal("TMC2001 | 100", Rows("couponcodeListdisplay")[1]);
        Phone.Tap("confirm");
        OpenStatement();
        // 2550 + 100 for TMC2001 only: the refused TMC1001 is listed in the result but credits
        // nothing.
        Assert.Equal(Balance(2650), Text("balPoint"));
    }

    [Fact]
    public void AClaimPageLeftBeforeDoesNotAnswerTheNextConfirmation()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        // The first claim page is left and a second is opened from the statement's tile; the claim
        // made there must bring no toast and exactly one result row.
        Phone.Tap("Backbtn");
        Phone.Tap("earnPointStatementBtn");
        Phone.Tap("claimPoints");
        var mark = Phone.Log.Count;
        Claim("TMC2001");
        Assert.DoesNotContain("[toast]", Shown(mark));
        Assert.Equal(["TMC2001 | 100"], Rows("couponcodeListdisplay"));
    }

    // --- a losing card and no card ---

    [Fact]
    public void ALosingCardCreditsNothing_UnderTheThresholdNoCardComes()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("ScanBlk");
        Claim("ALL5001");
        // A 50-point claim brings the plain confirmation popup, while the 300-point claim after it
        // brings the scratch popup.
        Assert.Equal("CouponConfirmationPopup", Top);
        Phone.Tap("confirm");
        Claim("TMC2001", "TMC2002");
        Assert.Equal("ScratchPopup", Top);
        Assert.False(Visible("scratchwin"));
        Assert.True(Visible("betterlucknexttime"));
        Phone.Offline();
        var mark = Phone.Log.Count;
        Phone.Touch("girdEfect");
        Assert.Contains("Unable to submit the scratch card", Shown(mark));
        Phone.Online();
        Phone.Back();
        Phone.Tap("confirm");
        OpenStatement();
        // The losing card adds nothing: 2550 + 50 + 300 (TMC2001's 100 and TMC2002's 200).
        Assert.Equal(Balance(2550 + 50 + 300), Text("balPoint"));
    }

    // --- an empty search, and a range the wrong way round ---

    [Fact]
    public void ASearchWithNoMatchShowsNoRecordUntilAFilterFindsRows_ARowOpensItsDescription_AReversedRangeIsFlagged()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("earnPointStatementBtn");
        // For each filter a search matching nothing hides the balance and shows "no record", then
        // clearing the search, or searching "coupon" for the search button itself, and tapping the
        // filter must bring rows back.
        foreach (var filter in new[] { "selectAll", "selectSevenDays", "selectThirtyDays", "selectDateRange", "searchBtn" })
        {
            Phone.Type("txtSearch", "nothing like this");
            Phone.Tap("searchBtn");
            Assert.True(Visible("recordNotFound"));
            Assert.False(Visible("balstack"));
            Phone.Type("txtSearch", filter == "searchBtn" ? "coupon" : "");
            Phone.Tap(filter);
            if (filter == "selectDateRange")
            {
                Phone.Pick("startdate", DateTime.Today.AddDays(-13).ToString("yyyy-MM-dd"));
                Phone.Tap("applyBtn");
            }
            Assert.Equal((false, true, true), (Visible("recordNotFound"), Visible("balstack"), Visible("pointsHistory")));
        }
        Phone.Tap("selectAll");
        Assert.Equal(5, Rows("pointsHistory").Count);
        Phone.Tap("pointsHistory#0/expandBtn");
        // Expanding the first row adds its description, giving four " | " separated parts.
        Assert.Equal(4, Rows("pointsHistory")[0].Split(" | ").Length);
        Phone.Tap("selectDateRange");
        Phone.Pick("startdate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
        Phone.Pick("enddate", DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"));
        // The reversed range is flagged as soon as the end date is picked, without tapping apply.
        Assert.Equal(AppResources.DateFilterPopupTextFromDatemustbe, Text("validationLabel"));
        Assert.True(Visible("validationLabel"));
    }

    // --- a search with no record ---

    [Fact]
    public void ASearchWithNoRecordIsAlerted()
    {
        SignIn("7000000001", "Sales@123");
        Phone.Tap("open");
        Phone.Tap("menulist#3");
        Phone.Tap("menulist#3/Earn / Burn");
        Phone.Type("txtSearch", "Patil"); // mechanics, of another program
        Phone.Tap("searchReward");
        // The alert is expected and the list left empty, rather than an empty list alone.
        Assert.Contains(AppResources.EarnBurnHistoryPageAlertNoRecord, Shown());
        Assert.Empty(Rows("pointsHistory"));
    }
}
