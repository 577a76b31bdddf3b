/*
 * Asynchronous contract with one call that takes no arguments and yields a ServiceResponse.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IContactUsService
    {
        Task<ServiceResponse> ContactUs();
    }
}
