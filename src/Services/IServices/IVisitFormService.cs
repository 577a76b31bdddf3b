/*
 * Asynchronous visit form calls: product groups by program, the last visit for a user, and
 * submitting a VisitForm.
 */
using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IVisitFormService
    {
        Task<ServiceResponse> GetProductGroup(string programCode);
        Task<ServiceResponse> GetLastVisit(string programCode, string userName);
        Task<ServiceResponse> SubmitVisit(VisitForm visitForm);
    }
}
