/*
 * One asynchronous query for the redemption list by program code and user name.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IRedemptionService
    {
        Task<ServiceResponse> GetRedemptionList(string programCode, string userName);
    }
}
