/*
 * Asynchronous promotion and contest calls; six take a program code, and four of these also take a
 * contest id string. The three ReplaceContest methods take no program code.
 */
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IPromotionsService
    {
        Task<ServiceResponse> GetPromotionsList(string programCode);
        Task<ServiceResponse> GetContestTerms(string programCode, string contestId);        
        Task<ServiceResponse> GetContestDetail(string programCode, string contestId);
        Task<ServiceResponse> GetScratchCardWinner(string programCode);
        Task<ServiceResponse> GetContersTermsAccept(string programCode, string ContestId);
        /// <summary>
        /// Each ReplaceContest method takes its own model type, PhotoContest1, PhotoContest2 or
        /// PhotoContest3.
        /// </summary>
        Task<ServiceResponse> ReplaceContest1(PhotoContest1 contest);       
        Task<ServiceResponse> ReplaceContest2(PhotoContest2 contest);
        Task<ServiceResponse> ReplaceContest3(PhotoContest3 contest);        
        Task<ServiceResponse> SubmitContest(string programCode, string ContestId);        
    }
}
