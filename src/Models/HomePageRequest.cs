/*
 * Holds the reply models for the home page and related calls. Root wraps Values, the signed-in
 * profile with its paxtoken, program code, colours and top-level menu. Values also holds Roles,
 * whose retailer, mechanic and program3 entries each carry their own menu, and a Menu may in turn
 * list Settingsmenu items. The notification types give counts by category and lists of
 * notificationValueResponse. PointSummary groups Product rows under a Type, and FilterProduct can
 * hold such a group as an observable collection.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace DormeDex.Models
{
    public class Garage
    {
        public int abbr { get; set; }
        public string garageoption { get; set; }
    }

    /// <summary>
    /// Mechanic, Program3 and Retailer have identical members and serve as the three properties of
    /// Roles.
    /// </summary>
    public class Mechanic
    {
        public string name { get; set; }
        public string logo { get; set; }
        public string programcode { get; set; }
        public List<Menu> menu { get; set; }

        public string Src { get; set; }
    }

    public class Menu
    {
        public string logomenu { get; set; }
        public string Src { get; set; }
        public string code { get; set; }
        public string text { get; set; }
        public bool RoleMenu { get; set; }
        /// <summary>
        /// This read-only property is always the inverse of RoleMenu, so setting RoleMenu changes
        /// both, and a view can bind each of them to show one of two layouts.
        /// </summary>
        public bool NormalMenu { get { return !RoleMenu; } }
        public string Role { get; set; }
        public string programcode { get; set; }
        /// <summary>
        /// Each Menu can carry its own settings entries, which gives a two-level menu tree.
        /// </summary>
        public List<Settingsmenu> settingsmenu { get; set; }
        public string menuRole { get; set; }
    }

    public class Program3
    {
        public string name { get; set; }
        public string logo { get; set; }
        public string programcode { get; set; }
        public List<Menu> menu { get; set; }

        public string Src { get; set; }
    }

    public class Retailer
    {
        public string name { get; set; }
        public string logo { get; set; }
        public string programcode { get; set; }
        public List<Menu> menu { get; set; }

        public string Src { get; set; }
    }

    public class Roles
    {
        public Retailer retailer { get; set; }
        public Mechanic mechanic { get; set; }
        public Program3 program3 { get; set; }
    }

    public class Root
    {
        public Values values { get; set; }
        public bool success { get; set; }
    }

    public class Settingsmenu
    {
        public string code { get; set; }
        public string name { get; set; }
        public string Src { get; set; }
        public string programcode { get; set; }
    }

    public class Values
    {
        public string salutation { get; set; }
        public string welcomemessage { get; set; }
        public string firstname { get; set; }
        public string middlename { get; set; }
        public string lastname { get; set; }
        public string mobilenumber { get; set; }
        public string paxtoken { get; set; }
        public string logo { get; set; }
        public List<Menu> menu { get; set; }
        /// <summary>
        /// dashboard, summarykey, updateprofilepercentage and roleforhelp are typed object, so
        /// their content has no fixed shape here and must be cast before use.
        /// </summary>
        public object dashboard { get; set; }
        public Roles roles { get; set; }
        public string currentrole { get; set; }
        public string programcode { get; set; }
        public string forecolor { get; set; }
        public string backcolor { get; set; }
        public bool terms { get; set; }
        public bool optionaladdress { get; set; }
        public bool iskycsubmitted { get; set; }
        public object summarykey { get; set; }
        public object updateprofilepercentage { get; set; }
        public int countryid { get; set; }
        public string countryname { get; set; }
        public string garagephoto { get; set; }
        public string menuimageurl { get; set; }
        public object roleforhelp { get; set; }
        public int Status { get; set; }
        public string pancardno { get; set; }
    }

    public class ErrorMessageResponse
    {
        public bool success { get; set; }
        public string error { get; set; }
    }

    public class Logout
    {
        public bool success { get; set; }
    }

    public class Role
    {
        public string name { get; set; }
        public string programcode { get; set; }
    }

    public class notificationCount
    {
        /// <summary>
        /// values holds the per-category counts: total, updates and promotions.
        /// </summary>
        public notificationValues values { get; set; }
        public bool success { get; set; }
    }

    public class notificationValues
    {
        public int total { get; set; }
        public int updates { get; set; }
        public int promotions { get; set; }
    }

    /// <summary>
    /// promotionNotification and updateNotification have the same members: type names the category,
    /// total gives the count, and values holds the entries.
    /// </summary>
    public class promotionNotification
    {
        public int total { get; set; }
        public string type { get; set; }
        public List<notificationValueResponse> values { get; set; }
        public bool success { get; set; }
    }

    public class updateNotification
    {
        public int total { get; set; }
        public string type { get; set; }
        public List<notificationValueResponse> values { get; set; }
        public bool success { get; set; }
    }

    public class notificationValueResponse
    {
        public string title { get; set; }
        public string subtitle { get; set; }
        public string message { get; set; }
        public string smallicon { get; set; }
        public string largeicon { get; set; }
        public string bigpicture { get; set; }
        public string launchurl { get; set; }
        public string creationdate { get; set; }
        /// <summary>
        /// viewed is text, not a bool, and unreadColor below depends on its exact spelling.
        /// </summary>
        public string viewed { get; set; }
        public int notificationid { get; set; }

        /// <summary>
        /// Only an exact "false" gives the blue colour, because the test is an ordinal string
        /// comparison. "true", "False", null or any other value gives black.
        /// </summary>
        public Color unreadColor
        {
            get
            {
                if (viewed != "false")
                {
                    return Color.FromHex("#000000");
                }

                return Color.FromHex("#307fe2");
            }
        }

    }

    public class PointSummary
    {
        public List<ProductList> values { get; set; }
        public bool success { get; set; }
    }

    public class ProductList
    {
        public string Type { get; set; }
        public List<Product> Products { get; set; }
    }

    public class Product
    {
        public string ProductGroup { get; set; }
        public int UniqueLineItems { get; set; }
        public int Points { get; set; }
    }

    /// <summary>
    /// An ObservableCollection of Product that also carries a Type label, so a group of products is
    /// held together with its Type and raises change notifications as items are added or removed.
    /// </summary>
    public class FilterProduct : System.Collections.ObjectModel.ObservableCollection<Product>
    {
        public string Type { get; set; }
    }

}
