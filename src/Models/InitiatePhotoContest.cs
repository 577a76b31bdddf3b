/*
 * Describes a photo contest entry with three fixed image slots, each an id, image, label id and
 * label name, plus submission state.
 */
namespace DormeDex.Models;

public class ContestDataResponse
{
    public ContestData values{ get; set; }
    public bool success { get; set; }
}

public class ContestData
{

    public string paxtoken { get; set; }
    public string programcode { get; set; }
    public int contestid { get; set; }

    /// <summary>
    /// The slots are numbered fields rather than a list, so a fourth image means new properties
    /// here and in the matching per-slot types.
    /// </summary>
    public string imageid1 { get; set; }
    public string image1 { get; set; }
    public string imagelabelid1 { get; set; }
    public string imagelabelname1 { get; set; }

    public string imageid2 { get; set; }
    public string image2 { get; set; }
    public string imagelabelid2 { get; set; }
    public string imagelabelname2 { get; set; }

    public string imageid3 { get; set; }
    public string image3 { get; set; }
    public string imagelabelid3 { get; set; }
    public string imagelabelname3 { get; set; }
    public bool issubmitted { get; set; }
    public string message { get; set; }
}
