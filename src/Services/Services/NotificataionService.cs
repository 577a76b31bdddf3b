/*
 * Fetches a notification count and paged promotion and update lists, and marks one notification as
 * read. Each request carries the profile's session token and a program code. The GET URLs come
 * from formatting the base URL joined with a template, while the read marker posts a form. Status
 * and raw body come back in a ServiceResponse. Every method except NotificationCount turns
 * exceptions into InternalServerError with an empty body.
 */
using Gartafen.Elnefen.Service.Services.Networking;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;

namespace DormeDex.Services.Services
{
    public class NotificataionService:INotificationService
    {
        /// <summary>
        /// There is no try/catch here, so a failure while formatting, sending or reading reaches
        /// the caller as an exception instead of a 500 ServiceResponse.
        /// </summary>
        public async Task<ServiceResponse> NotificationCount(string programCode)
        {


            // Format runs over the base URL plus the template, so any brace in BaseAPIUrl is
            // parsed as a placeholder too. {0} is the token and {1} is programCode.
            var response = await NetworkConnector.CreateGetRequest(String.Format(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.notificationCount,
                  AppConstants.Profile.values.paxtoken,programCode));
            var responseMsg = await response.Content.ReadAsStringAsync();
            return new ServiceResponse(response.StatusCode, responseMsg);
        }

        /// <summary>
        /// pageNumber and itemPerPage fill {2} and {3} as plain integers with no range check. For
        /// example, page 2 with 10 per page writes 2 and 10 into the URL.
        /// </summary>
        public async Task<ServiceResponse> NotificationForPromotion(string programCode, int pageNumber, int itemPerPage)
        {
            try
            {
                var response = await NetworkConnector.CreateGetRequest(String.Format(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.notificationForPromotion,
                   AppConstants.Profile.values.paxtoken,programCode, pageNumber, itemPerPage));
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> NotificationForUpdates(string programCode, int pageNumber, int itemPerPage)
        {
            try
            {
                var response = await NetworkConnector.CreateGetRequest(String.Format(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.notificationForUpdates,
                   AppConstants.Profile.values.paxtoken,programCode, pageNumber, itemPerPage));
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The program code comes from the profile here, not from a parameter. notificationId is
        /// converted to its decimal text for the form field.
        /// </summary>
        public async Task<ServiceResponse> SetReadNotification(int notificationId)
        {
            try
            {
                String url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.SetReadNotification;
                var parameters = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"programcode",AppConstants.Profile.values.programcode},
                    { "paxtoken", AppConstants.Profile.values.paxtoken },
                    { "notificationid", Convert.ToString(notificationId)},
                };
                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(new Uri(url), postData);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
