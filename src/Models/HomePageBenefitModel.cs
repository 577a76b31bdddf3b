/*
 * BenefitData pairs a success flag with BenefitDataValues. That type carries three UI-switch
 * flags, the welcome text, base and bonus points, tier names, points to the next tier, the profile
 * picture and FY, all as strings except the flags.
 */
namespace DormeDex.Models
{
    public class BenefitData
    {
        public BenefitDataValues values { get; set; }
        public bool success { get; set; }
    }

    public class BenefitDataValues
    {
        public bool IsNewUI { get; set; }
        public bool IsNewBasePointUI { get; set; }
        public bool IsLineProgressVisible { get; set; }
        public string WelcomeMessage { get; set; }
        public string BasePoints { get; set; }
        public string BonusPoints { get; set; }
        public string PointstoReachNextTier { get; set; }
        public string ActualTier { get; set; }
        public string WorkingTier { get; set; }
        public string ProfilePic { get; set; }
        public string FY { get; set; }
    }
}
