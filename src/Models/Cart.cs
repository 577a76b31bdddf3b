/*
 * Holds one cart line for a user, with read-only properties that format points, product code and
 * image link for display.
 */
namespace DormeDex.Models;

public class Cart
{
    public int points { get; set; }
    public int productid { get; set; }
    public string productcode { get; set; }
    public string productname { get; set; }
    public string brand { get; set; }
    public string imageurl { get; set; }
    public int quantity { get; set; }
    public DateTime addedon { get; set; }
    public string UserName { get; set; }
    public string displayPoints => points + " Points";
    public string displayCode => "Code: " + productcode;

    /// <summary>
    /// A link without "https" has each "http" replaced; a null imageurl throws.
    /// </summary>
    public string safeimageurl => imageurl.Contains("https") ? imageurl : imageurl.Replace("http", "https");
}
