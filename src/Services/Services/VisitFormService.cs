/*
 * Handles visit records against the remote API: two GET calls fetch the last visit and the product
 * groups, and one POST submits a visit form serialized as JSON. Each call reads the paxtoken from
 * AppConstants.Profile.values, sends its request through NetworkConnector, and returns the status
 * code and raw body text as a ServiceResponse. Any exception is turned into a 500 with an empty
 * body.
 */
using System.Net;
using Gartafen.Elnefen.Service.Services.Networking;
using Newtonsoft.Json;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;

namespace DormeDex.Services.Services
{
    /// <summary>
    /// VisitFormService
    /// </summary>
    public class VisitFormService : IVisitFormService
    {
        /// <summary>
        /// Get Last Visit
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetLastVisit(string programCode, string userName)
        {
            try
            {
                // The argument order differs from the other services: userName fills {1} and
                // programCode fills {2} of the GetLastVisit template, so swapping them changes the
                // query.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetLastVisit, AppConstants.Profile.values.paxtoken, userName, programCode);

                var Response = await NetworkConnector.CreateGetRequest(ApiAuthUrl);
                var TokenResult = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, TokenResult);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Get Product Group
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetProductGroup(string programCode)
        {
            try
            {
                // The product-group request depends only on the token and the caller's
                // programCode.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetProductGroup, AppConstants.Profile.values.paxtoken, programCode);

                var Response = await NetworkConnector.CreateGetRequest(ApiAuthUrl);
                var TokenResult = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, TokenResult);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Submit Visit
        /// </summary>
        /// <param name="visitForm">visitForm</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> SubmitVisit(VisitForm visitForm)
        {
            try
            {
                // The CreateVisit path takes no placeholders; all visit data travels in the JSON
                // body built from visitForm.
                var uri = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.CreateVisit);
                var contentPost = new StringContent(JsonConvert.SerializeObject(visitForm), System.Text.Encoding.UTF8, "application/json");
                var Response = await NetworkConnector.CreatePostRequest(uri, contentPost);
                var RewardsResult = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, RewardsResult);
            }
            catch (Exception ex)
            {
                // Submission failures of any kind come back only as InternalServerError with an
                // empty body, so a caller cannot tell a local exception from a server-side 500 by
                // the status alone.
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
