/*
 * Asynchronous contract for submitting claims: two methods take request objects, the third takes a
 * user name and program code directly.
 */
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IClaimService
    {        
        Task<ServiceResponse> SubmitClaimCoupon(SubmitCouponRequest req);
        Task<ServiceResponse> SubmitMSRDSRClaimCoupon(SubmitMSRDSRCouponRequest req);
        Task<ServiceResponse> SubmitScratchCard(string UserName, string ProgramCode);
    }
}
