/*
 * Fetches the redemption list for a program from the remote API and returns the HTTP status code
 * with the raw body text in a ServiceResponse. The URL is built from BaseAPIUrl and the
 * GetRedemption template, filled with the profile's paxtoken and the caller's programCode; when
 * the profile's current role is msrdsr, a username query parameter is appended. Any exception
 * becomes a 500 with an empty body.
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
    /// RedemptionService
    /// </summary>
    public class RedemptionService : IRedemptionService
    {
        /// <summary>
        /// Get Redemption List
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <param name="userName">userName</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetRedemptionList(string programCode, string userName)
        {
            try
            {
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetRedemption, AppConstants.Profile.values.paxtoken, programCode);

                // Only the exact role string msrdsr adds the username; for every other role,
                // userName is not used.
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetRedemption + "&username={2}", AppConstants.Profile.values.paxtoken, programCode, userName);
                }

                var Response = await NetworkConnector.CreateGetRequest(ApiAuthUrl);
                var TokenResult = await Response.Content.ReadAsStringAsync();

                return new ServiceResponse(Response.StatusCode, TokenResult);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
