/*
 * Asynchronous earn-history queries; every method takes a user name and a program code and returns
 * a ServiceResponse. The signatures differ in their extra arguments: none, a start and end date,
 * or both dates plus search text.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IEarnHistoryService
    {
        Task<ServiceResponse> EarnHistoryPaging(string userName, string programCode);
        Task<ServiceResponse> EarnHistoryPagingAll(string userName, string programCode);
        /// <summary>
        /// Start and end dates are plain strings, so this signature sets no date format or type
        /// check.
        /// </summary>
        Task<ServiceResponse> EarnHistoryPagingSeven(string userName, string startdate, string enddate, string programCode);
        Task<ServiceResponse> EarnHistoryPagingThirty(string userName, string startdate, string enddate, string programCode);
        Task<ServiceResponse> EarnHistoryPagingSearch(string userName, string startdate, string enddate, string searchText, string programCode);
        Task<ServiceResponse> EarnHistoryPagingDateRange(string userName, string startdate, string enddate, string searchText, string programCode);
    }
}
