/*
 * Asynchronous dashboard queries; two take a program code string, and the PAN card status call
 * takes none.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface IDashboardService
    {
        Task<ServiceResponse> GetDasboardData(string programcode);
        Task<ServiceResponse> GetUserBenefitData(string programcode);
        Task<ServiceResponse> GetPanCardStatus();
    }
}
