/*
 * Asynchronous earn/burn listing by program code, plus a search variant that also takes region,
 * area office and search text.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IEarnBurnService
    {
        Task<ServiceResponse> GetEarnBurnList(string programCode);
        Task<ServiceResponse> EarnBurnPagingSearch(string programCode, string region, string areaoffice, string searchText);
    }
}
