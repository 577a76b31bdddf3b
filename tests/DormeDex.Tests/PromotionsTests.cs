/*
 * Checks the contest flow: the contest list, the terms popup, the photo slots, the upload on
 * participating, deleting and replacing photos in edit mode, and the final submit. Contests reads
 * the list's items directly, and "pointsHistory#N" taps row N of the same list. Shows checks only
 * a control's own IsVisible. Picture reports a server URI, a bundled file name, or else the type
 * name of the image source. PickPhoto writes a blank PNG into the test's data folder and hands its
 * path to the picker the app opens.
 */
using DormeDex.Models;
using DormeDex.Resources.String;
using DormeDex.Server;
using Xunit;

namespace DormeDex.Tests;

/// <summary>
/// Contests in the seed: 1 open (all programs), 2 open (mechanics, reborers), 3 closed. The mechanic 9000000002 has
/// accepted the terms of 2 and submitted 3; the retailer 9000000001 has no entries.
/// </summary>
public class PromotionsTests : AppTest
{
    void OpenContests(string user, string password)
    {
        SignIn(user, password);
        Phone.Tap("promotion");
    }

    /// <summary>
    /// Reads the bound items rather than the screen, so the contest fields such as conteststatus
    /// and issubmitted can be checked.
    /// </summary>
    List<EarnHistoryDatas> Contests => DormeDex.Host.Platform.Ui.Invoke(() =>
        ((IEnumerable<EarnHistoryDatas>)Phone.Find<ListView>("pointsHistory").ItemsSource).ToList());

    /// <summary>
    /// Unlike the base Visible, this ignores whether the views around the control are shown.
    /// </summary>
    bool Shows(string name) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<VisualElement>(name).IsVisible);

    /// <summary>
    /// A freshly picked photo that is not uploaded yet shows as "StreamImageSource", and an empty
    /// slot as "placeholder.jpg".
    /// </summary>
    string Picture(string name) => DormeDex.Host.Platform.Ui.Invoke(() => Phone.Find<Image>(name).Source switch
    {
        UriImageSource uri => uri.Uri.ToString(),
        FileImageSource file => file.File,
        var other => other?.GetType().Name
    });

    /// <summary>Replace on slot N, then the photo library (or camera) hands over a PNG file.</summary>
    void PickPhoto(int slot, string from = "library")
    {
        // The file lies in Data, so Dispose deletes it together with the temporary folder.
        var file = Path.Combine(Data, "photo.png");
        File.WriteAllBytes(file, Store.Blank);
        Phone.Tap($"replaceContest{slot}Photo");
        Phone.Tap(from);
        // Answers the pending picker with the file's path.
        Phone.Answer(file);
    }

    [Fact]
    public void ATapOnAContestGoesByItsStatusAndEntry()
    {
        OpenContests("9000000002", "Guru@1234");
        Assert.Equal(["Best Shop Display:open", "Workshop Heroes:open", "Monsoon Service Camp:closed"],
            Contests.Select(c => $"{c.contestname}:{c.conteststatus}"));

        // The closed contest with an entry shows its stored photo and message, and hides all three
        // action buttons.
        Phone.Tap("pointsHistory#2"); // closed, submitted: the entry with its message, nothing to do
        Assert.Equal("PromotionContestPage", PageName);
        Assert.Equal("Thank you for taking part.", Text("Message"));
        Assert.Contains("contest3-9000000002-1.png", Picture("photocontest1Image"));
        Assert.False(Shows("participantBtn") || Shows("submitBtn") || Shows("editBtn"));
        Phone.Back();

        Phone.Tap("pointsHistory#1"); // open, terms accepted: straight to the contest
        Assert.Equal(("PromotionContestPage", "Workshop Heroes"), (PageName, Text("pageTitle")));
        Assert.True(Shows("participantBtn"));
        Assert.Equal(("3", true), (Text("notificationCount"), Visible("notificationCount")));
        Phone.Back();

        // The terms of the first contest are not accepted yet, so the terms popup opens instead of
        // the contest.
        Phone.Tap("pointsHistory#0"); // open, terms not accepted: the terms first
        Assert.IsType<DormeDex.Views.PromotionContestTermsPopup>(Phone.Current);
    }

    [Fact]
    public void AClosedContestWithoutAnEntryOnlyTellsItIsClosed()
    {
        OpenContests("9000000001", "Champ@123");
        // The retailer does not see contest 2, which is meant only for mechanics and reborers, so
        // row 1 here is the closed contest.
        Assert.Equal(["Best Shop Display", "Monsoon Service Camp"], Contests.Select(c => c.contestname));
        // Counting the log now lets Shown(mark) see only what this tap brings up.
        var mark = Phone.Log.Count;
        Phone.Tap("pointsHistory#1");
        Assert.Contains(AppResources.ClosedContest, Shown(mark));
        Assert.Equal("PromotionsPage", PageName);
    }

    [Fact]
    public void AcceptedTermsOpenTheContestNowAndLater()
    {
        OpenContests("9000000001", "Champ@123");
        Phone.Tap("pointsHistory#0");
        Assert.Contains("shop front and product shelf", Text("terms"));
        Phone.Tap("Accept");
        Assert.Equal(("PromotionContestPage", "Best Shop Display"), (PageName, Text("pageTitle")));
        Assert.Equal(["Shop front", "Product shelf"], new[] { Text("photocontest1label"), Text("photocontest2label") });
        Phone.Back();
        // A second tap goes straight to the contest, because the acceptance was kept.
        Phone.Tap("pointsHistory#0");
        Assert.Equal("PromotionContestPage", PageName);
    }

    [Fact]
    public void ClosingTheTermsAcceptsNothing()
    {
        OpenContests("9000000001", "Champ@123");
        Phone.Tap("pointsHistory#0");
        // Closing the popup leaves the terms unaccepted, so the next tap shows the popup again.
        Phone.Tap("close");
        Assert.Equal("PromotionsPage", PageName);
        Phone.Tap("pointsHistory#0");
        Assert.IsType<DormeDex.Views.PromotionContestTermsPopup>(Phone.Current);
    }

    [Fact]
    public void PhotosPickedIntoSlotsAreEnteredAndSubmitted()
    {
        OpenContests("9000000002", "Guru@1234");
        Phone.Tap("pointsHistory#1");
        PickPhoto(1);
        PickPhoto(3, "camera");
        var mark = Phone.Log.Count;
        Phone.Tap("participantBtn");
        Assert.Contains(AppResources.SuccessContestParticipantMessage, Shown(mark));
        // Uploaded names carry the contest, the member and the slot; the slot left empty keeps the
        // placeholder.
        Assert.Contains("/images/contest2-9000000002-1-", Picture("photocontest1Image"));
        Assert.Equal("placeholder.jpg", Picture("photocontest2Image"));
        Assert.Contains("/images/contest2-9000000002-3-", Picture("photocontest3Image"));

        Phone.Tap("submitBtn");
        Assert.Contains(AppResources.SubmitContestMessage, Phone.Question.Text);
        Phone.Answer(true);
        Assert.Equal("Entry received. Winners are announced on the notification board.", Text("Message"));
        Assert.False(Shows("submitBtn") || Shows("editBtn") || Shows("participantBtn"));
        Phone.Back();
        // The list is read again after Back and now marks the contest as submitted.
        Assert.True(Contests[1].issubmitted);
    }

    [Fact]
    public void AFailedUploadIsNotReportedAsEntered()
    {
        OpenContests("9000000002", "Guru@1234");
        Phone.Tap("pointsHistory#1");
        PickPhoto(1);
        // Going offline before participating makes the upload fail.
        Phone.Offline();
        var mark = Phone.Log.Count;
        Phone.Tap("participantBtn");
        Assert.DoesNotContain(AppResources.SuccessContestParticipantMessage, Shown(mark));
    }

    [Fact]
    public void ParticipatingNeedsAPickedPhoto()
    {
        OpenContests("9000000002", "Guru@1234");
        Phone.Tap("pointsHistory#1");
        var mark = Phone.Log.Count;
        Phone.Tap("participantBtn");
        Phone.Tap("replaceContest2Photo");
        Phone.Tap("library");
        // A cancelled picker leaves the slot empty, so the second participate brings the same
        // alert again, which makes two alerts in all.
        Phone.Answer((string)null); // the picker is cancelled
        Phone.Tap("participantBtn");
        Assert.Equal(2, Phone.Log.Skip(mark).Count(line => line.Contains(AppResources.PhotoContestAlertMessage)));
        Assert.Equal("placeholder.jpg", Picture("photocontest2Image"));
        Assert.False(Shows("submitBtn"));
    }

    [Fact]
    public void APickedPhotoGoesToTheContestOnTheScreenNotToOneLeftBefore()
    {
        OpenContests("9000000002", "Guru@1234");
        // The first contest opened has one slot, yet slot 3 of the second contest must still take
        // the photo without an error being logged.
        Phone.Tap("pointsHistory#2"); // a contest with one slot
        Phone.Back();
        Phone.Tap("pointsHistory#1");
        PickPhoto(3);
        Assert.Equal("StreamImageSource", Picture("photocontest3Image"));
        Assert.DoesNotContain("[error]", Shown());
    }

    [Fact]
    public void DeleteReplaceInEditAndASubmitAnsweredNo()
    {
        OpenContests("9000000002", "Guru@1234");
        Phone.Tap("pointsHistory#1");
        PickPhoto(1);
        PickPhoto(2);
        Phone.Tap("participantBtn");
        var first = Picture("photocontest2Image");

        var mark = Phone.Log.Count;
        Phone.Tap("photocontest1labelid");
        Assert.Contains(AppResources.DeleteContestMessage, Shown(mark));
        Assert.Equal("placeholder.jpg", Picture("photocontest1Image"));
        mark = Phone.Log.Count;
        // The slot was just emptied, so the server's refusal message is shown.
        Phone.Tap("photocontest1labelid"); // nothing left in the slot: the server refuses
        Assert.Contains("There is no photo to delete", Shown(mark));

        Phone.Tap("editBtn");
        Assert.True(Shows("participantBtn") && Shows("replaceContest2Photo"));
        Assert.False(Shows("submitBtn"));
        PickPhoto(2);
        Phone.Tap("participantBtn");
        Assert.NotEqual(first, Picture("photocontest2Image"));
        Assert.Contains("/images/contest2-9000000002-2-", Picture("photocontest2Image"));

        Phone.Tap("submitBtn");
        // Answering no keeps the entry open: the message stays empty and submitting is still
        // possible.
        Phone.Answer(false);
        Assert.Equal("", Text("Message"));
        Assert.True(Shows("submitBtn"));
    }
}
