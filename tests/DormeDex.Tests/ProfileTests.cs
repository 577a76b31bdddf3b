/*
 * Exercises profile updates, enrolment and the daily visit form for retailers, mechanics and
 * reborers, both as the member and as the sales rep working through the drawer. The constructor
 * writes a photo file from a base64 constant, and Photo picks that file through each upload
 * button, so tests can later compare saved photo fields with the same constant. Submit returns
 * what a submit tap shows after a log mark. Order checks that validation messages come one at a
 * time in a fixed field order. The Fill helpers type a complete valid form for each member kind,
 * and FoundPendingApproval restarts the app and reopens the new member to check the stored
 * enrolment.
 */
using DormeDex.Resources.String;
using DormeDex.Views;
using Xunit;

namespace DormeDex.Tests;

/// <summary>Profile updates, enrolment and the daily visit form (member groups on the rep's drawer: 1 mechanic, 2 reborer, 3 retailer).</summary>
public class ProfileTests : AppTest
{
    /// <summary>
    /// This base64 text is decoded into the photo file, and the update tests expect a saved photo
    /// field to hold exactly this string again.
    /// </summary>
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";
    readonly string photo;

    public ProfileTests()
    {
        // xUnit builds a new instance for each test, so the file is rewritten under Data before
        // every test.
        photo = Path.Combine(Data, "photo.png");
        File.WriteAllBytes(photo, Convert.FromBase64String(Png));
    }

    void Rep(int group, string item)
    {
        // Rep signs in only while the login page is showing, so it can be called again in the same
        // session, for example after Restart.
        if (PageName == "LoginPage")
            SignIn("7000000001", "Sales@123");
        Phone.Tap("open");
        // The group header is tapped first to expand it, and then the item under it is tapped by
        // the path "menulist#group/item".
        Phone.Tap($"menulist#{group}");
        Phone.Tap($"menulist#{group}/{item}");
    }

    void RepOpensProfile(int group, string user)
    {
        Rep(group, "Update Profile");
        // The member is looked up by the user name typed into the popup, which is the mobile
        // number here; an empty name leaves the rep on LandingPage.
        Phone.Type("username", user);
        Phone.Tap("okBtn");
    }

    void Photo(params string[] buttons)
    {
        foreach (var button in buttons)
        {
            // For each button: open the upload choice, choose the library, then answer the file
            // prompt with the photo path, in that order.
            Phone.Tap(button);
            Phone.Tap("library");
            Phone.Answer(photo);
        }
    }

    string Submit(string button)
    {
        var mark = Phone.Log.Count;
        Phone.Tap(button);
        return Shown(mark);
    }

    /// <summary>
    /// The property pattern yields the selected item's text, or null when SelectedIndex is −1
    /// because nothing has been chosen.
    /// </summary>
    string Chosen(string picker) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<Picker>(picker) is { SelectedIndex: >= 0 } p ? p.Items[p.SelectedIndex] : null);

    /// <summary>Types every bad value, then submits once per field: each message comes in the code's order and goes once its field is mended.</summary>
    void Order(string submit, params (string Field, string Bad, string Good, string Message)[] steps)
    {
        // All bad values go in first so that every listed field fails at once, and each submit
        // then has to report only the earliest failing field.
        foreach (var step in steps)
            Phone.Type(step.Field, step.Bad);
        foreach (var step in steps)
        {
            // Retailer example: with Aadhar "4567", mobile "90000" and pin "4000", the first
            // submit ends with the Aadhar message; once Aadhar is mended the next ends with the
            // mobile message, then the pin message.
            Assert.EndsWith(step.Message, Submit(submit));
            Phone.Type(step.Field, step.Good);
        }
    }

    void Success(string submit, string says)
    {
        // A successful submit returns to HomePage and shows its message in the htmlcontent popup,
        // which okBtn dismisses.
        Phone.Tap(submit);
        Assert.Equal("HomePage", PageName);
        Assert.Contains(says, Text("htmlcontent"));
        Phone.Tap("okBtn");
    }

    /// <summary>After enrolment the rep finds the new member by mobile number: the stored form loads, and an update is refused while the enrolment waits for approval.</summary>
    void FoundPendingApproval(int group, string mobile, string field, string value, string submit)
    {
        // After Restart, Rep signs in again if the login page is showing.
        Restart();
        RepOpensProfile(group, mobile);
        Assert.Equal(value, Text(field));
        Assert.Contains("pending for approval", Submit(submit));
        // The refused update sends the rep back to LandingPage.
        Assert.Equal("LandingPage", PageName);
    }

    void FillRetailer(string mobile)
    {
        Phone.Type("mobileno", mobile);
        // Pick takes a year-month-day date for date pickers and an item index for other pickers.
        Phone.Pick("dob", "1990-03-04");
        Phone.Pick("maritalstatus", "1");
        foreach (var (field, text) in new[] { ("shopcity", "Agra"), ("addr1", "1 Mall Road"), ("addr2", "Sadar"), ("dependentgarage", "Yes"), ("dependentName", "Sonu"),
            ("yearofservice", "3"), ("lubricantsmonth", "30"), ("retailshopname", "Agra Spares"), ("shopowner", "Mohan Lal"), ("adharcard", "111122223333"),
            ("pan", "ABCDE1234F"), ("shoppin", "282001") })
            Phone.Type(field, text);
        Phone.Pick("education", "2");
        Phone.Pick("dobdependent", "2001-02-03");
        Phone.Pick("shopstate", "0");
        Phone.Pick("shopdistrict", "1");
        Phone.Pick("acctType", "0");
    }

    /// <summary>
    /// The retailer form has five uploads; MechanicPhotos swaps the shop photo for the garage photo
    /// and adds the document proof, and reborer enrolment uses it too.
    /// </summary>
    static readonly string[] RetailerPhotos = ["resultImage1", "adharupload", "panBtn", "shopphotoupload", "picmsrdsrBtn"];

    void FillMechanic(string mobile)
    {
        foreach (var (field, text) in new[] { ("mechname", "Kiran Rao"), ("mobileno", mobile), ("noofdependents", "3"), ("adharcard", "222233334444"), ("pan", "FGHIJ5678K"),
            ("garageownername", "Kiran Rao"), ("shoppin", "560001"), ("shopcity", "Bengaluru"), ("addr1", "5 MG Road"), ("addr2", "Ashok Nagar"), ("garageareasqft", "900"),
            ("prooftype", "GST") })
            Phone.Type(field, text);
        foreach (var (picker, index) in new[] { ("maritalstatus", "1"), ("education", "1"), ("shopstate", "3"), ("shopdistrict", "0"), ("garageownlease", "1"),
            ("vehicletypeservice", "2"), ("typevehicleattend", "3"), ("sparepart", "0"), ("lubricant", "1"), ("def", "0"), ("garagetype", "0"), ("garageid", "0") })
            Phone.Pick(picker, index);
        Phone.Pick("dob", "1988-08-08");
        Phone.Pick("dobusinessincorp", "2015-01-01");
        Phone.Type("garageName", "Kiran Garage");
        foreach (var box in new[] { "engine", "mechanical", "insite", "eicher" })
            Phone.Check(box);
        // The engine month count is typed after the "engine" box is checked; enrolment checks
        // refuse the form while it is empty.
        Phone.Type("engineapproxmonth", "4");
    }

    static readonly string[] MechanicPhotos = ["resultImage1", "adharupload", "panBtn", "garagephotoupload", "picmsrdsrBtn", "docproof"];

    void FillReborer(string mobile)
    {
        foreach (var (field, text) in new[] { ("mobileno", mobile), ("noofdependents", "1"), ("shoppin", "641001"), ("shopcity", "Coimbatore"), ("addr1", "9 Avinashi Road"),
            ("addr2", "Peelamedu"), ("pan", "JKLMN4321P"), ("adharcard", "333344445555"), ("prooftype", "Trade Licence") })
            Phone.Type(field, text);
        foreach (var (picker, index) in new[] { ("maritalstatus", "1"), ("education", "3"), ("shopstate", "2"), ("shopdistrict", "1"), ("garagetype", "0"), ("garageid", "0"),
            ("vehicletypeservice", "0"), ("typevehicleattend", "2") })
            Phone.Pick(picker, index);
        Phone.Pick("dob", "1980-10-10");
        Phone.Pick("dobusinessincorp", "2011-11-11");
        foreach (var (field, text) in new[] { ("engineworkshopname", "Kovai Rebore"), ("garageownername", "Selvam K"), ("reborername", "Selvam K") })
            Phone.Type(field, text);
        Phone.Check("engine");
        Phone.Check("mahindra");
        Phone.Type("enginebuyfrom", "Kovai Parts");
    }

    // --- a member updates the profile ---

    [Fact]
    public void RetailerUpdatesTheProfile()
    {
        SignIn("9000000001", "Champ@123");
        Phone.Tap("updateProfile");
        // The seeded retailer's shop name and district load into the form before anything is
        // changed.
        Assert.Equal("Ravi Auto Parts", Text("retailshopname"));
        Assert.Equal("New Delhi", Chosen("shopdistrict"));
        Phone.Type("dependentName", "Raju");
        Phone.Type("yearofservice", "5");
        Phone.Pick("dobdependent", "2001-02-03");
        // The state is picked before the district, and the district names change with the state:
        // state 1, index 1 gives Pune, while the mechanic's state 3, index 0 gives Bengaluru
        // Urban.
        Phone.Pick("shopstate", "1");
        Phone.Pick("shopdistrict", "1");
        Photo("shopphotoupload");
        Success("retailerSubmit", "has been updated");
        Phone.Tap("updateProfile");
        Assert.Equal(("Maharashtra", "Pune", "Raju"), (Chosen("shopstate"), Chosen("shopdistrict"), Text("dependentName")));
        // The saved shop photo equals the base64 of the uploaded file.
        Assert.Equal(Png, ((UpdateRetailerProfilePage)Phone.Page).ViewModel.EditUser.shopphoto);
    }

    [Fact]
    public void MechanicUpdatesTheProfile()
    {
        SignIn("9000000002", "Guru@1234");
        Phone.Tap("updateProfile");
        Assert.Equal("Pune", Chosen("shopdistrict"));
        Phone.Type("garageareasqft", "1500");
        Phone.Pick("shopstate", "3");
        Phone.Pick("shopdistrict", "0");
        Phone.Pick("education", "3");
        Phone.Pick("acctType", "1");
        Photo("garagephotoupload");
        Success("guruSubmit", "has been updated");
        Phone.Tap("updateProfile");
        Assert.Equal(("1500", "Bengaluru Urban"), (Text("garageareasqft"), Chosen("shopdistrict")));
        // Education index 3 reads back as "Graduate" and account type 1 as "Electrician".
        Assert.Equal(("Graduate", "Electrician"), (Chosen("education"), Chosen("acctType")));
        Assert.Equal(Png, ((UpdateMechanicProfilePage)Phone.Page).ViewModel.EditUser.garagePhoto);
    }

    [Fact]
    public void ReborerUpdatesTheProfile()
    {
        SignIn("9000000003", "Rebor@123");
        Phone.Tap("updateProfile");
        Assert.Equal("Chennai", Chosen("shopdistrict"));
        Phone.Pick("maritalstatus", "1");
        Phone.Type("noofdependents", "2");
        Phone.Type("pan", "PQRST6789K");
        Photo("docproof");
        Success("reborerSubmit", "has been updated");
        Phone.Tap("updateProfile");
        // Marital status index 1 is "Single", the same index that FillRetailer picks.
        Assert.Equal(("PQRST6789K", "Single", "2"), (Text("pan"), Chosen("maritalstatus"), Text("noofdependents")));
    }

    // Seeded: 9000000004 has no shop photo; 9000000006 and 9000000003 have no marital status and no document proof.

    [Fact]
    public void RetailerChecksComeInTheCodesOrder()
    {
        RepOpensProfile(3, "9000000004");
        // This seeded retailer has no dependent name, and that check comes before any Order step,
        // so the dependent fields are filled first.
        Assert.EndsWith(AppResources.UpdateRetailerProfileAlertDependentName, Submit("retailerSubmit"));
        Phone.Type("dependentName", "Asha");
        Phone.Type("yearofservice", "2");
        Phone.Pick("dobdependent", "2005-05-05");
        Order("retailerSubmit", ("adharcard", "4567", "456745674567", AppResources.UpdateProfileViewToastentervalidAadharnumber),
            ("mobileno", "90000", "9000000004", AppResources.UpdateRetailerProfileAlertvalidMobilenumber),
            ("shoppin", "4000", "400001", AppResources.UpdateRetailerProfileAlertvalidPinCode));
        // The missing shop photo is reported after the pin check and before the PAN format check.
        Assert.EndsWith(AppResources.UpdateRetailerProfileAlertGaragePhoto, Submit("retailerSubmit"));
        Photo("shopphotoupload");
        // A PAN that is present but malformed, such as "CDEFG", fails its own format check.
        Order("retailerSubmit", ("pan", "CDEFG", "CDEFG3456H", AppResources.UpdateRetailerProfileAlertvalidPANnumber));
    }

    [Fact]
    public void MechanicChecksComeInTheCodesOrder()
    {
        RepOpensProfile(1, "9000000006");
        Assert.EndsWith(AppResources.UpdateMechanicProfileAlertMaritalStatus, Submit("guruSubmit"));
        Phone.Pick("maritalstatus", "0");
        // An empty PAN and a malformed PAN give different messages at different points in the
        // order, with the document proof check between them.
        Order("guruSubmit", ("pan", "", "BCDEF2345G", AppResources.UpdateMechanicProfileAlertPANNumber),
            ("adharcard", "2345", "234523452345", AppResources.UpdateMechanicProfileAlertvalidAadharnumber),
            ("mobileno", "90000", "9000000006", AppResources.UpdateMechanicProfileAlertvalidMobilenumber),
            ("shoppin", "4110", "411001", AppResources.UpdateMechanicProfileAlertvalidPinCode));
        Assert.EndsWith(AppResources.UpdateMechanicProfileAlertProofofDocument, Submit("guruSubmit"));
        Photo("docproof");
        Order("guruSubmit", ("pan", "BCDEF", "BCDEF2345G", AppResources.UpdateMechanicProfileAlertvalidPANnumber));
    }

    [Fact]
    public void ReborerChecksComeInTheCodesOrder()
    {
        // Seeded reborer 9000000003 has no marital status, so that message comes first.
        RepOpensProfile(2, "9000000003");
        Assert.EndsWith(AppResources.UpdateReborerProfileAlertMaritalStatus, Submit("reborerSubmit"));
        Phone.Pick("maritalstatus", "1");
        Order("reborerSubmit", ("noofdependents", "", "2", AppResources.UpdateReborerProfileAlertNumberofDependents),
            ("pan", "", "PQRST6789K", AppResources.UpdateReborerProfileAlertPANNumber),
            ("adharcard", "3456", "345634563456", AppResources.UpdateReborerProfileAlertvalidAadharnumber),
            ("mobileno", "90000", "9000000003", AppResources.UpdateReborerProfileAlertvalidMobilenumber),
            ("shoppin", "6000", "600017", AppResources.UpdateReborerProfileAlertvalidPinCode));
        Assert.EndsWith(AppResources.UpdateReborerProfileAlertProofofDocument, Submit("reborerSubmit"));
        Photo("docproof");
        Order("reborerSubmit", ("pan", "PQRST", "PQRST6789K", AppResources.UpdateReborerProfileAlertvalidPANnumber));
    }

    // --- the rep opens a member's profile ---

    [Fact]
    public void RepOpensAMembersProfileByUserName()
    {
        RepOpensProfile(3, "9000000001");
        // The page type follows the member's kind: a retailer opens UpdateRetailerProfilePage.
        Assert.IsType<UpdateRetailerProfilePage>(Phone.Page);
        Assert.Equal("Ravi Auto Parts", Text("retailshopname"));
    }

    [Fact]
    public void AnEmptyUserNameOpensNothing()
    {
        RepOpensProfile(3, "");
        Assert.Equal("LandingPage", Phone.Current.GetType().Name);
    }

    // --- the rep enrols a member ---

    [Fact]
    public void RepEnrolsARetailer()
    {
        Rep(3, "Enroll Member");
        FillRetailer("9811122233");
        Photo(RetailerPhotos);
        // The success message names the shop owner typed by FillRetailer.
        Success("retailerSubmit", "Mohan Lal is enrolled");
        FoundPendingApproval(3, "9811122233", "retailshopname", "Agra Spares", "retailerSubmit");
    }

    [Fact]
    public void RepEnrolsAMechanic()
    {
        Rep(1, "Enroll Member");
        FillMechanic("9822233344");
        Photo(MechanicPhotos);
        Success("guruEnrollSubmit", "Kiran Rao is enrolled");
        // Enrolment submits with guruEnrollSubmit, but the profile found afterwards is the update
        // page, whose button is guruSubmit.
        FoundPendingApproval(1, "9822233344", "garageareasqft", "900", "guruSubmit");
    }

    [Fact]
    public void RepEnrolsAReborer()
    {
        Rep(2, "Enroll Member");
        FillReborer("9833344455");
        Photo(MechanicPhotos);
        Success("reborerSubmit", "Selvam K is enrolled");
        FoundPendingApproval(2, "9833344455", "shopcity", "Coimbatore", "reborerSubmit");
    }

    [Fact]
    public void RetailerEnrolmentChecksComeInTheCodesOrder()
    {
        Rep(3, "Enroll Member");
        // On an empty retailer form the mobile number is checked first.
        Assert.EndsWith(AppResources.EnrollRetailerViewModelAlertMobileNumber, Submit("retailerSubmit"));
        FillRetailer("98111");
        Order("retailerSubmit", ("mobileno", "98111", "9811122233", AppResources.EnrollRetailerViewModelAlertPleaseenter),
            ("adharcard", "1111", "111122223333", AppResources.EnrollRetailerViewModelAlertvalidAadhar),
            ("pan", "", "ABCDE1234F", AppResources.EnrollRetailerViewModelAlertPannumber),
            ("shoppin", "2820", "282001", AppResources.EnrollRetailerViewModelAlertvalidPinCode));
        Assert.EndsWith(AppResources.EnrollRetailerViewModelAlertPicMSRDSR, Submit("retailerSubmit"));
        Photo(RetailerPhotos);
        Order("retailerSubmit", ("pan", "ABCDE", "ABCDE1234F", AppResources.EnrollRetailerViewModelAlertvalidPAN),
            ("mobileno", "9000000001", "9811122233", "The mobile number 9000000001 is already registered"));
    }

    [Fact]
    public void MechanicEnrolmentChecksComeInTheCodesOrder()
    {
        Rep(1, "Enroll Member");
        // An empty mechanic form fails first on marital status, not on the mobile number.
        Assert.EndsWith(AppResources.EnrollMechanicAlertMaritalStatus, Submit("guruEnrollSubmit"));
        FillMechanic("9822233344");
        Order("guruEnrollSubmit", ("mechname", "", "Kiran Rao", AppResources.EnrollMechanicAlertMechanic),
            ("mobileno", "98222", "9822233344", AppResources.EnrollMechanicAlertvalidMobilenumber),
            ("adharcard", "2222", "222233334444", AppResources.EnrollMechanicAlertvalidAadharnumber),
            ("shoppin", "5600", "560001", AppResources.EnrollMechanicAlertvalidPinCode),
            ("garageName", "", "Kiran Garage", AppResources.EnrollMechanicAlertGarageNameismandatory),
            ("engineapproxmonth", "", "4", AppResources.EnrollMechanicAlertPleasefilltheEngine));
        Assert.EndsWith(AppResources.EnrollMechanicAlertPicwithMSRDSR, Submit("guruEnrollSubmit"));
        Photo(MechanicPhotos);
        Order("guruEnrollSubmit", ("pan", "FGHIJ", "FGHIJ5678K", AppResources.EnrollMechanicAlertvalidPANnumber));
        Phone.Type("noofdependents", "2.5");
        // "2.5" gets past the field checks, but the submit shows a message quoting the value and
        // the app stays on the enrolment page.
        Assert.Contains("'2.5'", Submit("guruEnrollSubmit"));
        Assert.Equal("EnrollMechanicPage", PageName);
    }

    [Fact]
    public void ReborerEnrolmentChecksComeInTheCodesOrder()
    {
        Rep(2, "Enroll Member");
        // An empty reborer form fails first on the mobile number.
        Assert.EndsWith(AppResources.EnrollReborerViewModelAlertMobileNumber, Submit("reborerSubmit"));
        FillReborer("98333");
        Order("reborerSubmit", ("mobileno", "98333", "9833344455", AppResources.EnrollReborerViewModelAlertvalidMobileno),
            ("shoppin", "6410", "641001", AppResources.EnrollReborerViewModelAlertvalidPinCode),
            ("pan", "", "JKLMN4321P", AppResources.EnrollReborerViewModelAlertPANNumber),
            ("adharcard", "3333", "333344445555", AppResources.EnrollReborerViewModelAlertvalidAadhar),
            ("engineworkshopname", "", "Kovai Rebore", AppResources.EnrollReborerViewModelAlertWorkshopName),
            ("reborername", "", "Selvam K", AppResources.EnrollReborerViewModelAlertReborerName));
        Assert.EndsWith(AppResources.EnrollReborerViewModelAlertPicwithMSRDSR, Submit("reborerSubmit"));
        Photo(MechanicPhotos);
        Order("reborerSubmit", ("pan", "JKLMN", "JKLMN4321P", AppResources.EnrollReborerViewModelAlertPleaseenter));
    }

    // --- the daily visit form ---

    void VisitForm(string member)
    {
        // Searching the member fills the member's name and shop; feedback type index 1 reads back
        // as "Availability".
        Phone.Type("txtSearch", member);
        Phone.Tap("searchuser");
        Phone.Pick("txtVisitDate", "2025-06-10");
        foreach (var answer in new[] { "yes", "plno", "good", "pkyes" })
            Phone.Check(answer);
        Phone.Type("uniquelineitems", "4");
        Phone.Type("totallineitems", "12");
        Phone.Pick("txtFeedbackType", "1");
        Phone.Type("txtMemberFeedback", "Wants more filters");
    }

    [Fact]
    public void RepRecordsAVisitThatTheNextSearchShowsAsTheLast()
    {
        Rep(3, "Daily Visit Form");
        VisitForm("9000000001");
        Assert.Equal(("Ravi Kumar", "Ravi Auto Parts", "Availability"), (Text("txtMemberName"), Text("txtShopGarageName"), Chosen("txtFeedbackType")));
        // The collection amount is typed only here; AnEmptyRequiredFieldIsRefused leaves it empty.
        Phone.Type("collectiondone", "5000");
        Phone.Type("txtSearch", "9000000004"); // typed, not looked up
        Phone.Tap("submitBtn");
        // The picked date 2025-06-10 appears in the message as "10 Jun 2025".
        Assert.Contains("The visit to Ravi Kumar on 10 Jun 2025 is saved", Text("htmlcontent"));
        Phone.Tap("okBtn");
        Phone.Type("txtSearch", "9000000001");
        Phone.Tap("searchuser");
        // A later search for the same member loads the saved feedback and visit date as the
        // previous visit.
        Assert.Equal("Wants more filters", Text("txtPreviousFeedback"));
        Assert.Equal(new DateTime(2025, 6, 10), DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<DatePicker>("txtPreviousVisitDate").Date));
    }

    [Fact]
    public void AnEmptyRequiredFieldIsRefused()
    {
        Rep(3, "Daily Visit Form");
        VisitForm("9000000001");
        Assert.Contains("All fields are Required", Submit("submitBtn"));
        // The search box still holds the member, and the empty previous feedback shows that the
        // refused visit was not saved.
        Phone.Tap("searchuser");
        Assert.Equal("", Text("txtPreviousFeedback"));
    }
}
