/*
 * Shapes the data of the visit workflow: the form sent on submit, the last-visit lookup for a
 * member, and the replies for product groups and a submitted visit. Every form field is a string,
 * whatever it holds. The lookup's member fields reuse the form's names, so a previous visit's
 * values can be copied across field by field.
 */
namespace DormeDex.Models;

/// <summary>
/// Daily visit form as sent to the server on submit.
/// </summary>
public class VisitForm
{
    public string areaoffice { get; set; }
    public string collectiondone { get; set; }
    public string couponsclaimed { get; set; }
    public string distributorcode { get; set; }
    public string distributorname { get; set; }
    /// <summary>
    /// A single value as text here, while LastVisitUser.feedbackcategory offers a list of
    /// text/value choices.
    /// </summary>
    public string feedbackcategory { get; set; }
    public string memberfeedback { get; set; }
    public string memberidmobilenumber { get; set; }
    public string membername { get; set; }
    public string newpartsintroduced { get; set; }
    public string partKnowledgeshared { get; set; }
    public string partline { get; set; }
    public string partnumber { get; set; }
    public string paxtoken { get; set; }
    public string previousfeedback { get; set; }
    public string previousvisitdate { get; set; }
    public string productgroups { get; set; }
    public string productliterature { get; set; }
    public string programcode { get; set; }
    public string promotionmaterial { get; set; }
    public string shelfspace { get; set; }
    public string shopname { get; set; }
    public string totallineitems { get; set; }
    public string uniquelineitems { get; set; }
    public string username { get; set; }
    public string visitdate { get; set; }
}

/// <summary>
/// Reply of the last-visit lookup for a member.
/// </summary>
public class LastVisit
{
    public bool success { get; set; }
    public LastVisitUser values { get; set; }
}

public class LastVisitUser
{
    public string areaoffice { get; set; }
    public string distributorcode { get; set; }
    public string distributorname { get; set; }
    public string memberidmobilenumber { get; set; }
    public string membername { get; set; }
    public string previousfeedback { get; set; }
    public string previousvisitdate { get; set; }
    public string shopname { get; set; }
    public List<Feedbackcategory> feedbackcategory { get; set; }
}

/// <summary>
/// Text/value pair for the feedback picker.
/// </summary>
public class Feedbackcategory
{
    public string text { get; set; }
    public string value { get; set; }
}

public class ProductGroupList
{
    public bool success { get; set; }
    /// <summary>
    /// Typed as object, so the reply's structure is not fixed here, and whoever reads it must
    /// inspect or convert it.
    /// </summary>
    public object values { get; set; }
}

public class SuccessVisitSubmit
{
    public bool success { get; set; }
    /// <summary>
    /// Plain text, unlike LastVisit, whose values is an object.
    /// </summary>
    public string values { get; set; }
}
