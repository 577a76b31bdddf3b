/*
 * Declares the data shapes for garage lookups and a participant's full profile. GarageIDResponse
 * wraps a list of text/value pairs, and the small option classes each hold a display name with a
 * value or abbreviation. ReborerProfileResponse pairs a success flag with one ReborerProfile,
 * which combines shop, bank, identity, brand and dependent details. None of the types has
 * behaviour beyond auto-properties.
 */
namespace DormeDex.Models;

public class GarageIDResponse
{
    public bool success { get; set; }
    public List<GarageIDS> values { get; set; }
}

public class GarageIDS
{
    public string text { get; set; }
    public string value { get; set; }
}


/// <summary>
/// Unlike the other option classes, this one keys its entries by abbr instead of value.
/// </summary>
public class GarageType
{
    public string abbr { get; set; }
    public string name { get; set; }
}

/// <summary>
/// The option classes from here down share the same name/value shape but are separate types, so a
/// list of one cannot be assigned to a list of another.
/// </summary>
public class GarageOwnLease
{
    public string value { get; set; }
    public string name { get; set; }
}

public class VehicleModelTypeService
{
    public string name { get; set; }
    public string value { get; set; }
}

public class TypeofVehiclesAttended
{
    public string name { get; set; }
    public string value { get; set; }
}

public class SparePart
{
    public string name { get; set; }
    public string value { get; set; }

}

public class Lubricant
{
    public string name { get; set; }
    public string value { get; set; }

}

public class DEF
{
    public string name { get; set; }
    public string value { get; set; }

}

public class ReborerProfileResponse
{
    public ReborerProfile values { get; set; }
    public bool success { get; set; }
}

public class ReborerProfile
{
    public int participantid { get; set; }
    public string programcode { get; set; }
    public string username { get; set; }
    public string s1accounttype { get; set; }
    public string s1championcode { get; set; }
    public string s1shopownersname { get; set; }
    public string s1retailshopname { get; set; }
    public string s1pincode { get; set; }
    public string s1state { get; set; }
    public string s1district { get; set; }
    public string s1city { get; set; }
    public string ShopTehsil { get; set; }
    public string ShopTaluka { get; set; }
    public string s1address1 { get; set; }
    public string s1address2 { get; set; }
    public string s2mobileno { get; set; }
    public string email { get; set; }
    public DateTime s2dateofbirth { get; set; }
    public DateTime? anniversarydate { get; set; }
    public int s2maritalstatus { get; set; }
    public int s2education { get; set; }
    public int s2idprooftype { get; set; }
    /// <summary>
    /// The dependents count and garage id are nullable ints, so a missing value stays null instead
    /// of becoming 0.
    /// </summary>
    public int? NoofDependents { get; set; }
    /// <summary>
    /// s2idcardno, idcardproof and dependentDateOfBirth are typed object, so they accept any
    /// assigned value and need a type check before use; ChampionProfile types the dependent date as
    /// DateTime? instead.
    /// </summary>
    public object s2idcardno { get; set; }
    public string s3vattinno { get; set; }
    public string s3bankname { get; set; }
    public string s3accountnumber { get; set; }
    public string s3branchname { get; set; }
    public string s3ifsc { get; set; }
    public string photo { get; set; }
    public object idcardproof { get; set; }
    public string shopphoto { get; set; }
    public string s1garageownername { get; set; }
    public string type { get; set; }
    public string adharcardno { get; set; }
    public string adharcardscannedcopy { get; set; }
    public string pancardno { get; set; }
    public string pancardscannedcopy { get; set; }
    public int? GarageId { get; set; }
    public string GarageName { get; set; }
    public bool EngineStatus { get; set; }
    public string workshopType { get; set; }
    public string workshopPhoto { get; set; }
    public string picWithMsrDsr { get; set; }
    /// <summary>
    /// One boolean per brand plus All; nothing here keeps All consistent with the individual flags.
    /// </summary>
    public bool DormeDex { get; set; }
    public bool AshokLeyland { get; set; }
    public bool Eicher { get; set; }
    public bool Mahindra { get; set; }
    public bool AMW { get; set; }
    public bool BharatBenz { get; set; }
    public bool All { get; set; }
    public string DocumentProof { get; set; }
    public DateTime? DateofBusinessIncorporation { get; set; }
    public string ProofTypeofBusinessIncorporation { get; set; }
    /// <summary>
    /// These two are plain strings that share their names with option classes in this file; inside
    /// ReborerProfile the simple name refers to the property, so the classes need qualifying there.
    /// </summary>
    public string VehicleModelTypeService { get; set; }
    public string EngineApproximateMonth { get; set; }
    public string TypeofVehiclesAttended { get; set; }
    public string EngineRetailerName { get; set; }
    public string dependentInGarage { get; set; }
    public string dependentName { get; set; }
    public string yearsOfService { get; set; }
    public object dependentDateOfBirth { get; set; }
    public string Culture { get; set; }
    public string Latitude { get; set; }
    public string Longitude { get; set; }
    public string paxtoken { get; set; }
    public string uuid { get; set; }
}
