/*
 * Models paged redemption history and turns each record's status into localised text and a set of
 * progress colours, one per stage.
 */
namespace DormeDex.Models;

public class RedemptionPagings
{
    public int total { get; set; }
    public List<RedemptionDatas> values { get; set; }
    public bool success { get; set; }
}

public class RedemptionDatas
{
    public int Id { get; set; }
    public int shippingid { get; set; }
    public string redemptionconfirmationno { get; set; }
    public string productcode { get; set; }
    public string transactiondescription { get; set; }
    public int quantity { get; set; }
    public int unititempoints { get; set; }
    public int totalpoints { get; set; }
    public string status { get; set; }
    /// <summary>
    /// Lower-cases status and maps the four known stages to resource strings; any other value is
    /// returned unchanged, and a null status throws.
    /// </summary>
    public string statusName
    {
        get
        {
            switch(status.ToLower())
            {
                case "pending": return Resources.String.AppResources.RedemptionHistoryViewPending;
                case "approved": return Resources.String.AppResources.RedemptionHistoryViewApproved;
                case "dispatched": return Resources.String.AppResources.RedemptionHistoryViewDispatched;
                case "delivered": return Resources.String.AppResources.RedemptionHistoryViewDelivered;
                default: return status;

            }
        }
    }
    /// <summary>
    /// When status matches a stage, only that stage's colour gets the highlight; an unknown status
    /// leaves all four on the shared fallback colour.
    /// </summary>
    public Color pendingstatusColor => status.ToLower() == "pending" ?  Color.FromHex("#4e990b"): Color.FromHex("#cccccc");
    public Color approvedstatusColor => status.ToLower() == "approved" ? Color.FromHex("#4e990b") : Color.FromHex("#cccccc");

    public Color dispatchedtatusColor => status.ToLower() == "dispatched" ?  Color.FromHex("#4e990b"):  Color.FromHex("#cccccc");

    public Color deliveredstatusColor => status.ToLower() == "delivered" ? Color.FromHex("#4e990b") : Color.FromHex("#cccccc");

    public string enddate { get; set; }
    public bool istermsaccepted { get; set; }
    public bool issubmitted { get; set; }
    public string imageurl { get; set; }

    /// <summary>
    /// Same https rewrite as the other models: a link lacking "https" has each "http" swapped.
    /// </summary>
    public string safeimageurl => imageurl.Contains("https") ? imageurl : imageurl.Replace("http", "https");

    public DateTime date { get; set; }
    /// <summary>
    /// Formats date, not the string enddate; "yyy" prints the year with at least three digits.
    /// </summary>
    public string displayenddate => date.ToString("dd-MMM-yyy");
}
