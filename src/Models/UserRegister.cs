/*
 * Models the edit-profile reply and the lookup lists used to fill its choices. EditProfileResponse
 * wraps a success flag and one flat EditProfile record. That record carries identity, shop,
 * contact, banking, document, garage and location fields, several groups of service flags, and the
 * paxtoken and program code. The five lookup responses share one shape: a success flag plus
 * text/value pairs. Base64ImageSource bundles a single image as bytes, a base64 string, an image
 * type and a stream.
 */
using System;
using System.Collections.Generic;
using DormeDex.Resources.String;

namespace DormeDex.Models
{
    public class EditProfileResponse
    {
        public EditProfile values { get; set; }
        public bool success { get; set; }
    }

    public class EditProfile
    {
        /// <summary>
        /// participantid and the s2 choice codes are non-nullable ints, so an unset value reads as
        /// 0 rather than null.
        /// </summary>
        public int participantid { get; set; }
        public string programcode { get; set; }
        public string paxtoken { get; set; }
        public string uuid { get; set; }
        public string username { get; set; }
        public string s1accounttype { get; set; }
        public string s1championcode { get; set; }
        public string s1shopownersname { get; set; }
        public string s1retailshopname { get; set; }
        public string s1pincode { get; set; }

        public string s1state { get; set; }
        public string s1district { get; set; }
        public string s1city { get; set; }
        public string s1address1 { get; set; }
        public string s1address2 { get; set; }
        public string email { get; set; }
        public string s2mobileno { get; set; }
        public string s2bkmobileno { get; set; }
        /// <summary>
        /// s2dateofbirth is a plain DateTime, so an unset value reads as DateTime.MinValue. The
        /// nullable dates and counts after it read as null instead, which lets callers tell an
        /// absent value from a given one.
        /// </summary>
        public DateTime s2dateofbirth { get; set; }
        public DateTime? anniversarydate { get; set; }
        public DateTime? DateofBusinessIncorporation { get; set; }
        public int? NoofDependents { get; set; }
        public string ProofTypeofBusinessIncorporation { get; set; }
        /// <summary>
        /// These fields hold choice codes as ints, while the lookup types below carry value as a
        /// string, so moving between a selected item and these fields needs a parse or a ToString.
        /// </summary>
        public int s2maritalstatus { get; set; }
        public int s2education { get; set; }
        public int s2idprooftype { get; set; }
        /// <summary>
        /// s2idcardno and idcardproof are typed object, unlike the other document fields, so they
        /// take whatever the deserializer yields and must be cast before use.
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
        public string picWithMsrDsr { get; set; }
        public string s1garageownername { get; set; }
        public string type { get; set; }
        public string permonthcounterpotentialforlubricant { get; set; }
        public string adharcardno { get; set; }
        public string adharcardscannedcopy { get; set; }
        public string pancardno { get; set; }
        public string pancardscannedcopy { get; set; }
        public int? GarageId { get; set; }  
        public string GarageName { get; set; }
        public string garageType { get; set; }
        public string garagePhoto { get; set; }
        public string DocumentProof { get; set; }
        /// <summary>
        /// Each Status flag pairs with text fields for the same area, such as EngineStatus with
        /// EngineApproximateMonth and EngineBuysFrom. Nothing here keeps a flag and its text in
        /// agreement.
        /// </summary>
        public bool EngineStatus { get; set; }
        public bool GearsStatus { get; set; }
        public bool BrakePartsStatus { get; set; }
        public bool ClutchesStatus { get; set; }
        public bool RadiatorStatus { get; set; }
        public bool ElectricalWorkStatus { get; set; }
        public bool SuspensionStatus { get; set; }
        public bool BodyPartsStatus { get; set; }
        public bool GeneralServiceStatus { get; set; }
        public string MechanicAccountType { get; set; }
        public string VehicleOverhauled { get; set; }
        public string VehicleModelTypeService { get; set; }
        public string EngineApproximateMonth { get; set; }
        public string EngineBuysFrom { get; set; }
        public string GearsApproximateMonth { get; set; }
        public string GearsBuysFrom { get; set; }
        public string BrakePartsApproximateMonth { get; set; }
        public string BrakePartsBuysFrom { get; set; }
        public string ClutchesApproximateMonth { get; set; }
        public string ClutchesBuysFrom { get; set; }
        public string RadiatorApproximateMonth { get; set; }
        public string RadiatorBuysFrom { get; set; }
        public string ElectricalWorkApproximateMonth { get; set; }
        public string ElectricalWorkBuysFrom { get; set; }
        public string Suspension { get; set; }
        public string BodyParts { get; set; }
        public string GeneralService { get; set; }
        /// <summary>
        /// Mechanical, Electrical and BodyWork are independent booleans, so any combination of them
        /// can be set at once.
        /// </summary>
        public bool Mechanical { get; set; }
        public bool Electrical { get; set; }
        public bool BodyWork { get; set; }
        public string ShopTehsil { get; set; }
        public string ShopTaluka { get; set; }
        public string TotalGarageAreainSqft { get; set; }
        public string GarageCoveredAreainSqft { get; set; }
        public bool Insite { get; set; }
        public bool TDSlite { get; set; }
        public bool Others { get; set; }
        public string AvailabilityofDiagnosticToolsOthers { get; set; }
        public string TypeofVehiclesAttended { get; set; }
        public string SpareParts { get; set; }
        public string Lubricants { get; set; }
        public string DEF { get; set; }
        public string GarageOwnedLeased { get; set; }
        public string OilFilterChangeServices { get; set; }
        public bool OilFilterChangeServicesStatus { get; set; }
        public string RearAxleRepair { get; set; }
        public bool RearAxleRepairStatus { get; set; }
        public string PropellerShaftRepairs { get; set; }
        public bool PropellerShaftRepairsStatus { get; set; }
        /// <summary>
        /// This block of brand flags ends in All, which is a separate bool and is not derived from
        /// or linked to the others.
        /// </summary>
        public bool DormeDex { get; set; }
        public bool AshokLeyland { get; set; }
        public bool Eicher { get; set; }
        public bool Mahindra { get; set; }
        public bool AMW { get; set; }
        public bool BharatBenz { get; set; }
        public bool All { get; set; }
        public string dependentInGarage { get; set; }
        public string dependentName { get; set; }
        public string yearsOfService { get; set; }
        /// <summary>
        /// This date is kept as a string, unlike the DateTime fields above, so no date parsing or
        /// validation happens on it here.
        /// </summary>
        public string dependentDateOfBirth { get; set; }
        public string Culture { get; set; }
        /// <summary>
        /// Latitude and Longitude are strings, so they must be parsed before any numeric use.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
 
    }

    public class MaritalStatusResponse
    {
        public bool success { get; set; }
        /// <summary>
        /// Like the four response types after it, values holds text/value pairs, with value as a
        /// string code and text as its label.
        /// </summary>
        public List<MaritalStatus> values { get; set; }
    }

    public class MaritalStatus
    {
        public string text { get; set; }
        public string value { get; set; }
    }

    public class EducationResponse
    {
        public bool success { get; set; }
        public List<Education> values { get; set; }
    }

    public class Education
    {
        public string text { get; set; }
        public string value { get; set; }
    }

    public class IDProofResponse
    {
        public bool success { get; set; }
        public List<IDProof> values { get; set; }
    }

    public class IDProof
    {
        public string text { get; set; }
        public string value { get; set; }
    }

    public class AccountTypeResponse
    {
        public bool success { get; set; }
        public List<AccountType> values { get; set; }
    }

    public class AccountType
    {
        public string text { get; set; }
        public string value { get; set; }
    }

    public class DistrictResponse
    {
        public bool success { get; set; }
        public List<District> values { get; set; }
    }

    public class District
    {
        public string text { get; set; }
        public string value { get; set; }
    }


    /// <summary>
    /// Nothing links the four members, so each form is set independently and a consumer reads
    /// whichever was filled. The class has no Dispose, so whoever opens imgStream owns its
    /// lifetime.
    /// </summary>
    public class Base64ImageSource
    {
        public Byte[] SrcByte { get; set; }
        public string base64Src { get; set; }
        public string imagetype { get; set; }
        public System.IO.Stream imgStream { get; set; }
    }
}
