/*
 * Carries a participant's personal, shop, identity-document and dependent details as plain
 * settable properties with no logic of its own; the photo and scanned-copy fields are strings, not
 * image objects.
 */
namespace DormeDex.Models;

public class ChampionProfile
{
    public string s2mobileno { get; set; }
    public DateTime s2dateofbirth { get; set; }
    /// <summary>
    /// The anniversary and dependent birth dates are nullable so they can be absent, while
    /// s2dateofbirth is a non-nullable DateTime that stays DateTime.MinValue when unset.
    /// </summary>
    public DateTime? anniversarydate { get; set; }
    public string adharcardno { get; set; }
    public string pancardno { get; set; }
    public string s1district { get; set; }
    public string s1state { get; set; }
    public int s2maritalstatus { get; set; }
    public string permonthcounterpotentialforlubricant { get; set; }
    public string s1championcode { get; set; }
    public string s1shopownersname { get; set; }
    public string s1retailshopname { get; set; }
    public string s1address1 { get; set; }
    public string s1address2 { get; set; }
    public string s1city { get; set; }
    public string ShopTehsil { get; set; }
    public string ShopTaluka { get; set; }
    public string s1pincode { get; set; }

    public DateTime? dependentDateOfBirth { get; set; }
    public string yearsOfService { get; set; }
    public string dependentName { get; set; }
    public string dependentInGarage { get; set; }

    public string shopphoto { get; set; }
    public string picWithMsrDsr { get; set; }
    public string photo { get; set; }
    public string adharcardscannedcopy { get; set; }
    public string pancardscannedcopy { get; set; }

    /// <summary>
    /// Education and marital status are integer codes, not text.
    /// </summary>
    public int s2education { get; set; }
    public string s1accounttype { get; set; }


}
