/*
 * Asynchronous profile operations: reference lists such as marital status, education, state,
 * district, ID proof, account type and garage IDs, plus reading, updating and enrolling profiles.
 * Four of the six submit calls take an EditProfile, and the two Reborer ones take a
 * ReborerProfile.
 */
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IProfileService
    {
        /// <summary>
        /// Takes a user name and a program code, the same pair that GetReborerEditProfile takes.
        /// </summary>
        Task<ServiceResponse> GetEditProfile(string userName, string programCode);

        //Get Marital Status
        Task<ServiceResponse> GetMaritalStatus();

        //Get Education
        Task<ServiceResponse> GetEducation();

        //Get State
        Task<ServiceResponse> GetState();

        //Get Id Proof 
        Task<ServiceResponse> GetIDProof();

        //Get Account Type
        Task<ServiceResponse> GetAccountType();

        //Get DistrictBy StateID
        Task<ServiceResponse> GetDistrict(string programCode, int stateId);

        // Update Champion Profile
        Task<ServiceResponse> SubmitChampionProfile(EditProfile profile);

        Task<ServiceResponse> GetGarageIDs(string programCode);

        //GuruProfile
        Task<ServiceResponse> SubmitGuruProfile(EditProfile profile);

        //Guru enrollment
        Task<ServiceResponse> SubmitGuruEnroll(EditProfile profile);

        //Reborer
        Task<ServiceResponse> GetReborerEditProfile(string userName, string programCode);
        /// <summary>
        /// Uses the ReborerProfile model, not the EditProfile model the other profile submissions
        /// use.
        /// </summary>
        Task<ServiceResponse> SubmitReborerProfile(ReborerProfile profile);


        /// <summary>
        /// Retailer enrollment reuses the EditProfile model.
        /// </summary>
        Task<ServiceResponse> SubmitRetailerEnroll(EditProfile profile);
        Task<ServiceResponse> SubmitReborerEnroll(ReborerProfile profile);
    }
}
