/*
 * Asynchronous notification calls: a count per program code, two paged lists that take a page
 * number and items per page, and marking one notification read by its int id.
 */
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    public interface INotificationService
    {
        Task<ServiceResponse> NotificationCount(string programCode);
        Task<ServiceResponse> NotificationForPromotion(string programCode,int pageNumber ,int itemPerPage);
        Task<ServiceResponse> NotificationForUpdates(string programCode, int pageNumber, int itemPerPage);
        Task<ServiceResponse> SetReadNotification(int notificationId);
    }
}
