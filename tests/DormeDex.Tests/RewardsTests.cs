/*
 * Walks a member through rewards, search, the category catalogue, an item, the cart and checkout,
 * and then the sales rep acting for members after an OTP check. Rows reads a list's rows as " |
 * "-joined text, and Balance gives the text the balance label is expected to show for a number of
 * points. Add opens a reward row and adds it to the cart; a successful add lands on
 * RewardCataloguePage, from which two Backs return to the rewards list. ActFor makes the rep name
 * a member, request an OTP and submit the code found in the sent messages. The expected point
 * totals are traced from the seeded balance of 2550.
 */
using System.Text.RegularExpressions;
using DormeDex.Resources.String;
using Microsoft.Maui.Controls.Shapes;
using Xunit;

namespace DormeDex.Tests;

/// <summary>Rewards, search, the catalogue, an item, adding to the cart, the cart, checkout, the rep acting for a member and the redemption history.</summary>
public class RewardsTests : AppTest
{
    /// <summary>
    /// A row with no View falls back to its Cell, and either one is turned into text.
    /// </summary>
    string[] Rows(string list) => DormeDex.Host.Platform.Ui.Invoke(() =>
        DormeDex.Host.Screen.Rows(Phone.Find<View>(list)).Select(r => DormeDex.Host.Screen.Text((Element)r.View ?? r.Cell)).ToArray());

    void OpenRewards()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("RewardBlk");
    }

    /// <summary>On the rewards (or catalogue) page: opens row I and adds it to the cart.</summary>
    void Add(int row)
    {
        Phone.Tap($"rewardcategory#{row}");
        Phone.Tap("cartBtn");
    }

    /// <summary>The rep opens the retailer dashboard, where the Rewards and Scan tabs ask for a member's OTP.</summary>
    void SignInRep()
    {
        SignIn("7000000001", "Sales@123");
        Phone.Tap("open");
        Phone.Tap("menulist#3");
        Phone.Tap("menulist#3/Dashboard");
    }

    /// <summary>The rep taps a tab (RewardBlk or ScanBlk), names the retailer and gives the OTP sent to the retailer.</summary>
    void ActFor(string member, string tab)
    {
        Phone.Tap(tab);
        Phone.Type("username", member);
        Phone.Tap("roles#1");
        Phone.Tap("enterOtp");
        Phone.Type("otp", Otp(member));
        Phone.Tap("otpSubmit");
    }

    /// <summary>
    /// The last message sent "to member:" gives the six digits after ": "; Last throws if no
    /// message matches, and a message without the digits yields an empty string.
    /// </summary>
    string Otp(string member) => Regex.Match(Sent.Last(s => s.Contains($"to {member}:")), @": (\d{6}) ").Groups[1].Value;

    [Fact]
    public void RewardsListTheCatalogueByCategoryWithTheBalance()
    {
        OpenRewards();
        Assert.Equal("RewardsCategoryPage", PageName);
        Assert.Equal(Balance(2550), Text("balPoint"));
        var rows = Rows("rewardcategory");
        Assert.Equal(7, rows.Length);
        // Row 0 shows the original 1800 and the discounted 1500 points: 300 ÷ 1800 ≈ 16.7%, shown
        // as 17%.
        Assert.Equal("Bluetooth Speaker | 1800 Points | 1500 Points | Save : 17%", rows[0]);
        // Rows 2, 4 and 6 are category rows ending in a View more link.
        Assert.Equal([2, 4, 6], Enumerable.Range(0, 7).Where(i => rows[i].EndsWith("| " + AppResources.RewardsCategoryPageViewMore)));
    }

    [Fact]
    public void SearchFindsRewardsByTextAndClearBringsAllBack()
    {
        OpenRewards();
        Phone.Type("searchtext", "voucher");
        Phone.Tap("searchReward");
        // "voucher" matches "Amazon Voucher", so this search ignores case.
        Assert.Equal(["Amazon Voucher 500 | 500 Points", "Flipkart Voucher 1000 | 1000 Points | " + AppResources.RewardsCategoryPageViewMore], Rows("rewardcategory"));
        Phone.Tap("cleartext");
        Assert.Equal(7, Rows("rewardcategory").Length);
    }

    [Fact]
    public void ViewMoreListsOneCategoryAndEachSearchFiltersIt()
    {
        OpenRewards();
        Phone.Tap("rewardcategory#2/More");
        Assert.Equal("RewardCataloguePage", PageName);
        Assert.Equal(Balance(2550), Text("balPoint"));
        Assert.Equal(3, Rows("rewardcategory").Length);
        Phone.Type("searchtext", "w");
        Phone.Tap("searchReward");
        Assert.Equal(["Power Bank 10000 mAh | 900 Points", "Smart Watch | 3000 Points"], Rows("rewardcategory"));
        Phone.Type("searchtext", "sw");
        Phone.Tap("searchReward");
        // Searching "sw" keeps only Smart Watch.
        Assert.Equal(["Smart Watch | 3000 Points"], Rows("rewardcategory"));
        Phone.Type("searchtext", "w");
        Phone.Tap("searchReward");
        // Searching "w" again brings back both matches, so each search filters the whole category
        // and not the previous result.
        Assert.Equal(2, Rows("rewardcategory").Length);
        Phone.Tap("cleartext");
        Assert.Equal(3, Rows("rewardcategory").Length);
    }

    [Fact]
    public void AnItemShowsItsDetailFromTheRewardsAndTheCataloguePage()
    {
        OpenRewards();
        Phone.Tap("rewardcategory#0");
        Assert.Equal("RedeemPage", PageName);
        Assert.Equal(["Boat", "Bluetooth Speaker", "EL101", "1800 Points", "1500 Points", "You Save:-  300 Points (17%)"],
            new[] { "brand", "category", "code", "displaypoints", "displayoriginalpoints", "savedpoints" }.Select(Text));
        Phone.Back();
        Phone.Tap("rewardcategory#4/More");
        Phone.Tap("rewardcategory#1");
        // Row 1 of category 4 is the dry iron; its detail comes from the catalogue page.
        Assert.Equal(["Dry Iron", "HA202", "1000 W dry iron."], new[] { "category", "code", "productDesc" }.Select(Text));
    }

    [Fact]
    public void AddingItemsFillsTheCartAndTakesTheirPoints()
    {
        OpenRewards();
        var mark = Phone.Log.Count;
        Add(5);
        Assert.Contains(AppResources.RedeemViewModelAlertItemadded, Shown(mark));
        Assert.Equal("RewardCataloguePage", PageName);
        // Row 5 is the 500-point voucher: 2550 − 500 = 2050.
        Assert.Equal(Balance(2050), Text("balPoint"));
        Phone.Back();
        Phone.Back();
        Add(5);
        // Adding the voucher again raises its quantity, with a quantity message, instead of adding
        // a second line.
        Assert.Contains(AppResources.RedeemViewModelAlertItemquantity, Shown(mark));
        Phone.Back();
        Phone.Back();
        Add(0); // 1550 left pays the speaker's discounted 1500
        Assert.Equal(Balance(50), Text("balPoint"));
        Assert.Equal("2", Text("cartCount"));
        Phone.Tap("cart");
        // The second-to-last part of a cart row is the quantity: the voucher has 2 and the speaker
        // 1.
        Assert.Equal(["Amazon Voucher 500 | 2", "Bluetooth Speaker | 1"], Rows("cartlist").Select(r => r.Split(" | ")[0] + " | " + r.Split(" | ")[^2]));
    }

    [Theory]
    [InlineData("9000000001", "Champ@123", 2, nameof(AppResources.RedeemViewModelAlertNotsufficient))]
    [InlineData("9000000002", "Guru@1234", 5, nameof(AppResources.RedeemViewModelAlertNotsufficient), 1, 4)] // 900 + 800 spend all 1700
    [InlineData("9000000007", "Champ@789", 5, nameof(AppResources.RedeemViewModelAlertYouarenot))]
    public void AddingIsRefusedWithoutEnoughPointsOrToAMemberWhoseStatusIsNotOne(string user, string password, int row, string alert, params int[] spent)
    {
        SignIn(user, password);
        Phone.Tap("RewardBlk");
        foreach (var item in spent)
        {
            Add(item);
            Phone.Back();
            Phone.Back();
        }
        var mark = Phone.Log.Count;
        Add(row);
        // The alert arrives as a resource name from InlineData and is looked up through
        // ResourceManager.
        Assert.Contains(AppResources.ResourceManager.GetString(alert), Shown(mark));
        Assert.Equal("RedeemPage", PageName);
        Phone.Tap("cart");
        // The refused item never reaches the cart, which holds only the items bought first.
        Assert.Equal(spent.Length, Rows("cartlist").Length);
    }

    [Fact]
    public void TheCartTakesMoreFewerRemoveAndClearAll()
    {
        OpenRewards();
        Add(5);
        Phone.Back();
        Phone.Back();
        Add(4);
        Phone.Tap("cart");
        // Voucher 500 plus row 4 at 800: 2550 − 1300 = 1250.
        Assert.Equal(Balance(1250), Text("balPoint"));
        Phone.Tap("cartlist#0/+");
        // "+" takes one more unit's 500 points, and "-" gives them back.
        Assert.Equal(Balance(750), Text("balPoint"));
        Assert.EndsWith("| - | 2 | +", Rows("cartlist")[0]);
        Phone.Tap("cartlist#0/-");
        Assert.Equal(Balance(1250), Text("balPoint"));
        Phone.Tap("cartlist#1/removeitem");
        Phone.Answer(true);
        Assert.Single(Rows("cartlist"));
        // Removing row 4's item, after confirming, returns its 800: 1250 + 800 = 2050.
        Assert.Equal(Balance(2050), Text("balPoint"));
        Phone.Tap("cartFrame");
        Phone.Answer(true);
        Assert.Empty(Rows("cartlist"));
        Assert.Equal(Balance(2550), Text("balPoint"));
        // Clear all empties the cart, restores 2550 and disables checkout.
        Assert.False(Phone.Find<Button>("checkoutBtn").IsEnabled);
    }

    [Fact]
    public void FewerStopsAtOneMoreNeedsPointsAndRemoveAsksFirst()
    {
        OpenRewards();
        Add(0);
        Phone.Tap("cart");
        var mark = Phone.Log.Count;
        Phone.Tap("cartlist#0/-");
        // "-" refuses to go below one unit.
        Assert.Contains(AppResources.CartPageAlertMinimumoneunit, Shown(mark));
        Assert.EndsWith("| - | 1 | +", Rows("cartlist")[0]);
        Phone.Tap("cartlist#0/+");
        // A second speaker needs 1500, more than the 1050 left, so "+" is refused and the balance
        // stays.
        Assert.Contains(AppResources.CartViewModelAlertNotsufficientpoints, Shown(mark));
        Assert.Equal(Balance(1050), Text("balPoint"));
        Phone.Tap("cartlist#0/removeitem");
        Phone.Answer(false);
        Assert.Single(Rows("cartlist"));
    }

    [Fact]
    public void CheckoutToTheProfileAddressPlacesTheOrderAndEmptiesTheCart()
    {
        OpenRewards();
        Add(5);
        // The second Add runs on the catalogue page, where row 1 costs 1000: the order totals 1500
        // and leaves 2550 − 1500 = 1050.
        Add(1);
        Phone.Tap("cart");
        Phone.Tap("checkoutBtn");
        // Checkout fills in the member's profile name and address.
        Assert.Equal(["Ravi", "12 Ring Road", "New Delhi"], new[] { "firstname", "address1", "city" }.Select(Text));
        Phone.Tap("checkoutCart");
        Assert.Equal("CheckOutSuccessPage", PageName);
        Assert.Contains("for 1500 points has been placed. Balance: 1050 points.", Text("successMessage"));
        Phone.Tap("okBtn");
        Assert.Equal("RewardsCategoryPage", PageName);
        Assert.False(Visible("cartFrame"));
        Phone.Tap("homeBlk");
        Assert.Equal("1050", Text("balancePoints"));
    }

    [Fact]
    public void AnAlternateAddressNeedsEveryMarkedFieldAndIsKeptForNextTime()
    {
        OpenRewards();
        Add(5);
        Phone.Tap("cart");
        Phone.Tap("checkoutBtn");
        // "yes" switches to an alternate address; the second address line is among the required
        // fields.
        Phone.Tap("yes");
        Phone.Type("name", "Asha Kumar");
        Phone.Type("addr1", "5 Lake View");
        Phone.Type("cityentry", "Chennai");
        Phone.Pick("stateentry", "2");
        Phone.Type("postcode", "600001");
        Phone.Type("contactno", "9811111111");
        var mark = Phone.Log.Count;
        Phone.Tap("checkoutCart");
        Assert.Contains(AppResources.CheckOutViewModelAlertAllfieldsmarked, Shown(mark));
        Assert.Equal("CheckOutPage", PageName);
        Phone.Type("addr2", "Adyar");
        Phone.Tap("checkoutCart");
        Assert.Equal("CheckOutSuccessPage", PageName);
        Phone.Tap("okBtn");
        Add(6);
        Phone.Tap("cart");
        Phone.Tap("checkoutBtn");
        // The next checkout fills the form with the saved alternate address, and state index 2
        // reads back as Tamil Nadu.
        Assert.Equal(["Asha Kumar", "Adyar", "Tamil Nadu"], new[] { "name", "addr2", "stateentry" }.Select(n => DormeDex.Host.Platform.Ui.Invoke(() => DormeDex.Host.Screen.Text(Phone.Find(n)))));
    }

    [Fact]
    public void TheRepRedeemsAndClaimsForAMemberWithTheMembersOtp()
    {
        SignInRep();
        ActFor("9000000004", "RewardBlk");
        Add(5); // another member's cart line
        Phone.Back();
        Phone.Back();
        ActFor("9000000001", "RewardBlk");
        Assert.Equal("RewardsCategoryPage", PageName);
        // The member's own balance loads, not the member acted for before.
        Assert.Equal(Balance(2550), Text("balPoint"));
        Add(5);
        Add(0);
        Phone.Tap("cart");
        Phone.Tap("checkoutBtn");
        Assert.False(Visible("yes")); // the order goes to the member's address
        Phone.Tap("checkoutCart");
        // Here catalogue row 0 costs 500, so voucher plus item total 1000: 2550 − 1000 = 1550.
        Assert.Contains("for 1000 points has been placed. Balance: 1550 points.", Text("successMessage"));
        Phone.Tap("okBtn");
        ActFor("9000000004", "RewardBlk");
        Phone.Tap("cart");
        // The other member's single cart line is still there with quantity 1 after this member's
        // order.
        Assert.EndsWith("| - | 1 | +", Assert.Single(Rows("cartlist")));
        Phone.Back();
        ActFor("9000000001", "ScanBlk");
        Assert.Equal("ClaimsPointPage", PageName);
        Phone.Type("couponCode", "TMC2001");
        Phone.Tap("couponCodeAdd");
        Phone.Tap("couponSubmit");
        Phone.Tap("confirm");
        // The claimed coupon is listed with its 100 points.
        Assert.Equal(["TMC2001 | 100"], Rows("couponcodeListdisplay"));
    }

    [Fact]
    public void ChangingOneMembersCartKeepsTheOtherMembersCart()
    {
        // All carts share the one "CartItem" preference entry, each line tagged with the member's
        // UserName.
        string savedCart() => DormeDex.Host.Platform.Ui.Invoke(() => Preferences.Default.Get("CartItem", ""));
        SignInRep();
        ActFor("9000000004", "RewardBlk");
        Add(5);
        Phone.Back();
        Phone.Back();
        ActFor("9000000001", "RewardBlk");
        Add(5);
        Phone.Tap("cart");
        Phone.Tap("cartlist#0/+");
        Assert.Contains("\"UserName\":\"9000000004\"", savedCart());
        Phone.Tap("cartlist#0/removeitem");
        Phone.Answer(true);
        // Changing and then removing this member's line leaves the other member's line in the
        // saved entry.
        Assert.Contains("\"UserName\":\"9000000004\"", savedCart());
    }

    [Fact]
    public void TheOtpPopupWantsAUserNameARoleAndTheRightOtp()
    {
        SignInRep();
        Phone.Tap("RewardBlk");
        Phone.Tap("enterOtp");
        Assert.Equal(AppResources.OTPSubmissionPopupTextUserNameisrequired, Text("usernameMandatory"));
        Phone.Type("username", "9000000002");
        Phone.Tap("enterOtp");
        // Without a role no OTP is sent, and the role message shows instead.
        Assert.True(Visible("programcodeMandatory"));
        Assert.DoesNotContain(Sent, s => s.Contains("to 9000000002:"));
        Phone.Tap("roles#0");
        Phone.Tap("enterOtp");
        Phone.Tap("otpSubmit");
        Assert.True(Visible("otpMandatory"));
        var mark = Phone.Log.Count;
        // Whichever of the two codes differs from the real OTP is typed, so the code is always
        // wrong.
        Phone.Type("otp", Otp("9000000002") == "111111" ? "222222" : "111111");
        Phone.Tap("otpSubmit");
        Assert.Contains("The OTP is not valid", Shown(mark));
        Assert.Equal("OTPSubmissionPopup", Phone.Current.GetType().Name);
    }

    [Fact]
    public void HistoryShowsEachOrdersStepAndFiltersByItsText()
    {
        OpenRewards();
        Add(5);
        Phone.Tap("cart");
        Phone.Tap("checkoutBtn");
        Phone.Tap("checkoutCart");
        Phone.Tap("okBtn");
        Phone.Tap("homeBlk");
        Phone.Tap("reportsBtn");
        var rows = Rows("pointsHistory");
        // The new order RD1002 is listed first and the seeded RD1001 after it.
        Assert.Equal(2, rows.Length);
        Assert.StartsWith($"Amazon Voucher 500 | {AppResources.RedemptionHistoryViewQty}1 | {AppResources.RedemptionHistoryViewUnitPoints}500 | {AppResources.RedemptionHistoryViewTotalPoints}500", rows[0]);
        Assert.Contains($"RD1002 | {AppResources.RedemptionHistoryViewPending}", rows[0]);
        Assert.Contains($"RD1001 | {AppResources.RedemptionHistoryViewDelivered}", rows[1]);
        Assert.Equal([[true, false, false, false], [false, false, false, true]], new[] { 0, 1 }.Select(Steps));
        Phone.Type("searchBar", "Watch");
        Assert.Single(Rows("pointsHistory"), r => r.StartsWith("Smart Watch"));
        Phone.Type("searchBar", "watch");
        // "Watch" matches but "watch" does not, so the history search is case-sensitive, unlike
        // the rewards search.
        Assert.Empty(Rows("pointsHistory"));
        Phone.Type("searchBar", "");
        Assert.Equal(2, Rows("pointsHistory").Length);
    }

    /// <summary>Which of a history row's four steps (pending, approved, dispatched, delivered) are lit.</summary>
    bool[] Steps(int row) => DormeDex.Host.Platform.Ui.Invoke(() =>
        DormeDex.Host.Screen.Rows(Phone.Find<View>("pointsHistory"))[row].View.GetVisualTreeDescendants().OfType<Ellipse>()
            .Select(e => ((SolidColorBrush)e.Stroke).Color.Equals(Color.FromArgb("#4e990b"))).ToArray());
}
