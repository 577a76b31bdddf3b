/*
 * Asynchronous redeem calls for account summary, reward categories and search, catalogue and
 * single items, profile and alternate address, placing a redemption, and a list of states.
 */
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IRedeemService
    {
        Task<ServiceResponse> GetAccountSummary(string programCode, string userName);
        Task<ServiceResponse> GetRewardsCategory();
        Task<ServiceResponse> GetRewardsSearch(string searchText);	
        /// <summary>
        /// The item id is an int, while the program code stays a string.
        /// </summary>
        Task<ServiceResponse> GetRewardsItemById(string programCode, int ItemId);	
        Task<ServiceResponse> GetCateglogueByCategoryId(int categoryId, string programCode);
        Task<ServiceResponse> GetProfileforRedemption(string programCode, string userName);	
        Task<ServiceResponse> GetAlternateAddress(string programCode);
        /// <summary>
        /// Both redeem calls return a ServiceResponse but take different models: RedeemResponse
        /// here and RedeemMSRDSRResponse below.
        /// </summary>
        Task<ServiceResponse> GetRedeemItem(RedeemResponse redeemres);
        Task<ServiceResponse> GetMSRDSRRedeemItem(RedeemMSRDSRResponse redeemres);
        Task<ServiceResponse> GetAllStates();
    }
}
