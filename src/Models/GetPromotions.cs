/*
 * Defines paged earn-history records for contests and derives date text and open/closed colours
 * from each record's status.
 */
namespace DormeDex.Models;

public class GetPromotionsList
{

}

public class EarnHistoryPagings
{
    public int total { get; set; }
    public List<EarnHistoryDatas> values { get; set; }
    public bool success { get; set; }
}

public class EarnHistoryDatas
{
    public string id { get; set; }
    public string imagemaxcount { get; set; }
    public bool istermsaccepted { get; set; }
    public bool issubmitted { get; set; }
    public DateTime enddate { get; set; }
    /// <summary>
    /// enddate is a DateTime but startdate is a string, so only the end date can be formatted here.
    /// </summary>
    public string startdate { get; set; }
    /// <summary>
    /// The date prints as day/abbreviated month/year; any status other than "open", compared after
    /// lower-casing, gets the second colour of each pair, and a null conteststatus throws.
    /// </summary>
    public string displayenddate => enddate.ToString("dd/MMM/yyyy"); public Color statusColor => conteststatus.ToLower() == "open" ? Color.FromHex("#22b14c") : Color.FromHex("#ff4545");

    public Color bgstatusColor => conteststatus.ToLower() == "open" ? Color.FromHex("#ccf4d8") : Color.FromHex("#ffadad");
    public Color textstatusColor => conteststatus.ToLower() == "open" ? Color.FromHex("#22b14c") : Color.FromHex("#ffffff");

    public bool isparticipated { get; set; }
    public string contestname { get; set; }
    public string conteststatus { get; set; }
    public string contestdescription { get; set; }
}
