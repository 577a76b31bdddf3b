/*
 * Holds scratch-card results, terms and submission acknowledgements, and per-slot photo contest
 * payloads. PhotoContestDetail describes one image slot in a generic form, while PhotoContest1, 2
 * and 3 repeat the same fields with the slot number in each name.
 */
namespace DormeDex.Models;

public class ScratchCardWinnerResponse
{
    public ScratchCardWinner values { get; set; }
    public bool success { get; set; }
}

public class ScratchCardWinner
{
    public bool swipeStatus { get; set; }
    public bool isWinner { get; set; }
    public string message { get; set; }
}


public class TermsSuccess
{
    public bool success { get; set; }
}

public class PhotoContestDetail
{
    public string image { get; set; }
    public string imageid { get; set; }
    public string imagelableid { get; set; }
    public string imagelablename { get; set; }
    public string contestid { get; set; }
    public bool participated { get; set; }
    public bool complete { get; set; }
    /// <summary>
    /// ContestPhoto and the contestphoto64 string are separate properties; nothing here keeps them
    /// in step.
    /// </summary>
    public ImageSource ContestPhoto { get; set; }

    public string contestphoto64 { get; set; }

    /// <summary>
    /// The replace, delete, enabled and edited flags are independent settable booleans with no
    /// rules tying them together.
    /// </summary>
    public bool IsReplaceRequired { get; set; }
    public bool IsDeleteRequired { get; set; }
    public bool IsEnabled { get; set; }
    public string paxtoken { get; set; }
    public string programcode { get; set; }
    public bool IsEdited { get; set; }

}

/// <summary>
/// Each numbered class differs only in its suffixed property names and delete flag, so the slot
/// number decides which type is used.
/// </summary>
public class PhotoContest1
{
    public string imageid1 { get; set; }
    public string image1 { get; set; }
    public string imagelabelid1 { get; set; }
    public string imagelabelname1 { get; set; }
    public int contestid { get; set; }
    public bool image1delete { get; set; }
    public string paxtoken { get; set; }
    public string programcode { get; set; }
}

public class PhotoContest2
{
    public string imageid2 { get; set; }
    public string image2 { get; set; }
    public string imagelabelid2 { get; set; }
    public string imagelabelname2 { get; set; }
    public int contestid { get; set; }
    public bool image2delete { get; set; }
    public string paxtoken { get; set; }
    public string programcode { get; set; }

}

public class PhotoContest3
{
    public string imageid3 { get; set; }
    public string image3 { get; set; }
    public string imagelabelid3 { get; set; }
    public string imagelabelname3 { get; set; }
    public int contestid { get; set; }
    public bool image3delete { get; set; }
    public string paxtoken { get; set; }
    public string programcode { get; set; }
}

public class PromotionContestAcceptTerms
{
    public bool success { get; set; }
    public ContestAcceptTerms values { get; set; }
}

public class ContestAcceptTerms
{
    public string terms { get; set; }
}

/// <summary>
/// Like TermsSuccess, this carries only a success flag.
/// </summary>
public  class PhotoContestSubmission
{
    public bool success { get; set; }
}
