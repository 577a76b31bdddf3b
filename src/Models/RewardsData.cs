/*
 * Shapes reward catalogue data: envelopes pair success and KYC-submitted flags with categories, an
 * item list or a single item, and RewardItem and Rewards derive display labels, image sources and
 * discount visibility from their raw fields. RewardCategoryList turns a category name and its
 * rewards into a list that also carries the name.
 */
namespace DormeDex.Models;

public class RewardsData
{
    public bool iskycsubmitted { get; set; }
    public bool success { get; set; }
    public List<RewardCategory> values { get; set; }
}

public class RewardCatelogue
{
    public bool iskycsubmitted { get; set; }
    public bool success { get; set; }
    public RewardItemCatelogue values { get; set; }
}

public class RewardItemCatelogue
{
    public int countryid { get; set; }
    public List<RewardItem> rewarditems { get; set; }
}

public class RewardItemResponse
{
    public RewardItem values { get; set; }
    public bool iskycsubmitted { get; set; }
    public bool success { get; set; }
}

public class RewardItem
{
    public int id { get; set; }
    public int points { get; set; }
    public int categoryid { get; set; }
    public string productcode { get; set; }
    public string modelnumber { get; set; }
    public string brand { get; set; }
    public string productname { get; set; }
    public string productdescription { get; set; }
    public string imageurl { get; set; }

    public string safeimageurl => imageurl.Contains("https") ? imageurl : imageurl.Replace("http", "https");
    public bool allowredeem { get; set; }
    public string redeemmessage { get; set; }
    public string originalpoints { get; set; }
    public string discountedpercetage { get; set; }

    public string displayDiscount => string.IsNullOrEmpty(discountedpercetage) ? string.Empty : "Save : " + discountedpercetage + "%";
    /// <summary>
    /// Convert.ToString of an int is never empty, so this always yields the points label.
    /// </summary>
    public string displayPoints => string.IsNullOrEmpty(Convert.ToString(points)) ? string.Empty : points + " Points";
    /// <summary>
    /// An empty imageurl goes through ImageSource's implicit conversion from string; otherwise the
    /// text must be an absolute URI or the Uri constructor throws.
    /// </summary>
    public ImageSource imageurlSrc => string.IsNullOrEmpty(imageurl) ? (ImageSource)string.Empty : ImageSource.FromUri(new Uri(imageurl));

    public string displayOrgPoints => string.IsNullOrEmpty(originalpoints) ? string.Empty : originalpoints + " Points";

    /// <summary>
    /// originalpoints is parsed with Convert.ToInt32, so non-numeric text throws and an empty value
    /// counts as 0. For points 1200, originalpoints "1000" and discount "10" this gives "You Save:-
    /// 200 Points (10%)".
    /// </summary>
    public string SavedPoints
    {
        get
        {
            var orgpts = !string.IsNullOrEmpty(originalpoints) ? Convert.ToInt32(originalpoints) : 0;
            return "You Save:-  " + (points - orgpts).ToString() + " Points"+ " (" + discountedpercetage + "%)";
        }
    }

    /// <summary>
    /// True when either original points or discount is missing; OriginalShow is its inverse, so
    /// exactly one of the two is true.
    /// </summary>
    public bool EmptyVisible => string.IsNullOrEmpty(originalpoints) || string.IsNullOrEmpty(discountedpercetage) ? true : false;
    public bool OriginalShow =>  !EmptyVisible;

   
}

public class RewardCategory
{
    public string name { get; set; }
    public int CategoryId { get; set; }
    public List<Rewards> items { get; set; }
}

public class RewardCategoryList : List<Rewards>
{
    public string name { get; set; }
    public int CategoryId { get; set; }
    /// <summary>
    /// The constructor copies the rewards into the list and sets name, but leaves CategoryId at 0
    /// until assigned.
    /// </summary>
    public RewardCategoryList(string category, List<Rewards> rewards) : base(rewards)
    {
        name = category;
    }
}

public class Rewards
{
    public int CategoryId { get; set; }
    public string name { get; set; }

    public string displayDiscount => string.IsNullOrEmpty(discountedpercetage) ? string.Empty : "Save : " + discountedpercetage + "%";
    public string discountedpercetage { get; set; }
    public int id { get; set; }
    public string imageurl { get; set; }
    public string safeimageurl => imageurl.Contains("https") ? imageurl : imageurl.Replace("http", "https");
    public ImageSource imageurlSrc => string.IsNullOrEmpty(imageurl) ? (ImageSource)string.Empty : ImageSource.FromUri(new Uri(imageurl));

    public string displayOrgPoints => string.IsNullOrEmpty(originalpoints) ? string.Empty : originalpoints + " Points";

    public string originalpoints { get; set; }
    /// <summary>
    /// Here points is a string, unlike RewardItem's int, so an empty value yields an empty label.
    /// </summary>
    public string displayPoints => string.IsNullOrEmpty(points) ? string.Empty : points + " Points";
    public string points { get; set; }
    public string productname { get; set; }
    public bool MoreBtnVisible { get; set; }

    public bool EmptyVisible => string.IsNullOrEmpty(originalpoints) || string.IsNullOrEmpty(discountedpercetage) ? true : false;
    public bool OriginalShow => !EmptyVisible;

}
