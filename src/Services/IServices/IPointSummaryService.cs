/*
 * One asynchronous point summary query for a program code over a from and to DateTime range.
 */
using System;
using DormeDex.Models.ServiceModel;
using System.Threading.Tasks;

namespace DormeDex.Services.IServices
{
    public interface IPointSummaryService
    {
        Task<ServiceResponse> GetPointSummary(string programCode, DateTime fromDate, DateTime toDate);
    }
}
