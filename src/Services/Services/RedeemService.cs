/*
 * Wraps the rewards-redemption endpoints of a remote API. Most methods build a GET URL from
 * AppConstants.ApiUrl.BaseAPIUrl plus a format template filled with the profile's paxtoken and
 * program code, while the two redeem methods serialize a model to JSON and POST it. Every method
 * sends its request through NetworkConnector and wraps the status code and raw response text in a
 * ServiceResponse. The only shared state is AppConstants.Profile.values, read fresh on each call,
 * so the profile must be filled before any method runs. When the current role is msrdsr, the
 * account summary and redemption profile requests also carry a username.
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
    /// RedeemService
    /// </summary>
    public class RedeemService : IRedeemService
    {
        /// <summary>
        /// Get Account Summary
        /// </summary>
        /// <param name="programCode">ProgramCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetAccountSummary(string programCode, string userName)
        {
            // Each GET method here follows the same steps: format the URL, await the request, read
            // the whole body as a string, and return it with the status code unchanged, so a
            // non-success status still comes back with whatever body the server sent.
            try
            {
                // The profile's paxtoken fills {0} and the profile's stored programcode fills {1}
                // of the GetAccountSummary template.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAccountSummary, AppConstants.Profile.values.paxtoken, AppConstants.Profile.values.programcode);

                // The role check is an exact, case-sensitive string comparison, so a role stored
                // with different casing takes the default URL.
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    // Appending '&username={2}' to the template before formatting gives userName
                    // the third slot; for userName 'agent01' the finished URL ends in
                    // '&username=agent01'.
                    ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAccountSummary + "&username={2}", AppConstants.Profile.values.paxtoken, programCode, userName);
                }

                // An exception thrown by the request here, or by reading the body on the next
                // line, goes to the catch below.
                var Response = await NetworkConnector.CreateGetRequest(ApiAuthUrl);
                var TokenResult = await Response.Content.ReadAsStringAsync();
               
                // The body string is not parsed here; deserializing it is left to callers.
                return new ServiceResponse(Response.StatusCode, TokenResult);
            }
            catch (Exception ex)
            {
                // Any exception, whether from formatting, the network or reading the content, is
                // reported as InternalServerError with an empty string body instead of being
                // thrown, so callers see failures only through the status code.
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Get All States
        /// </summary>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetAllStates()
        {
            try
            {
                // The states template takes only the paxtoken, in slot {0}.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAllStates, AppConstants.Profile.values.paxtoken);
                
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
        /// Get Alternate Address
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetAlternateAddress(string programCode)
        {
            try
            {
                // Here the caller's programCode fills {1}, not the profile's stored code.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAlternateAddress, AppConstants.Profile.values.paxtoken, programCode);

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
        /// Get Categlogue By CategoryId
        /// </summary>
        /// <param name="categoryId">categoryId</param>
        /// /// <param name="programCode">programCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetCateglogueByCategoryId(int categoryId, string programCode)
        {
            try
            {
                // Slots are paxtoken {0}, programCode {1} and categoryId {2}; for example,
                // categoryId 12 appears as '12' in the URL.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetRewardsCatelogueByCategory, AppConstants.Profile.values.paxtoken, programCode, categoryId);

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
        /// Get Profile for Redemption
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetProfileforRedemption(string programCode ,string userName)
        {
            try
            {
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetProfileforRedemption, AppConstants.Profile.values.paxtoken, programCode);
                // The msrdsr rule is the same as in GetAccountSummary: only that role adds the
                // username parameter, and both branches use the caller's programCode.
                if (AppConstants.Profile.values.currentrole == "msrdsr")
                {
                    ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetProfileforRedemption + "&username={2}", AppConstants.Profile.values.paxtoken, programCode, userName);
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

        /// <summary>
        /// Get Redeem Item
        /// </summary>
        /// <param name="redeemres">redeemres</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetRedeemItem(RedeemResponse redeemres)
        {
            // The POST flow serializes the whole RedeemResponse with Json.NET and sends it as a
            // UTF-8 application/json body, so the model's serialized properties form the entire
            // request payload.
            try
            {
                // The RedeemItem path is appended without string.Format, so no profile values go
                // into the URL; only the serialized model carries data.
                var uri = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.RedeemItem);
                var contentPost = new StringContent(JsonConvert.SerializeObject(redeemres), System.Text.Encoding.UTF8, "application/json");
                var Response = await NetworkConnector.CreatePostRequest(uri, contentPost);
                var RewardsResult = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, RewardsResult);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }


        /// <summary>
        /// Get Redeem Item
        /// </summary>
        /// <param name="redeemres">redeemres</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetMSRDSRRedeemItem(RedeemMSRDSRResponse redeemres)
        {
            // This posts to the same RedeemItem endpoint as GetRedeemItem; only the serialized
            // model type differs, so the payload shape for msrdsr users is set by
            // RedeemMSRDSRResponse.
            try
            {
                var uri = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.RedeemItem);
                var contentPost = new StringContent(JsonConvert.SerializeObject(redeemres), System.Text.Encoding.UTF8, "application/json");
                var Response = await NetworkConnector.CreatePostRequest(uri, contentPost);
                var RewardsResult = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, RewardsResult);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Get rewards category
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceResponse> GetRewardsCategory()
        {
            try
            {
                // Categories are requested for the profile's stored programcode, not for a
                // caller-supplied one.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetRewardsCategory, AppConstants.Profile.values.paxtoken, AppConstants.Profile.values.programcode);
                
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
        /// Get rewards item by Id
        /// </summary>
        /// <param name="programCode">programCode</param>
        /// <param name="itemId">itemId</param>
        /// <returns></returns>
        public async Task<ServiceResponse> GetRewardsItemById(string programCode, int ItemId)
        {
            try
            {
                // ItemId fills slot {2}; for example, item 345 puts '345' after the paxtoken and
                // programCode.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetRewardsItemById, AppConstants.Profile.values.paxtoken, programCode, ItemId);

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
        /// GetRewardsSearch
        /// </summary>
        /// <param name="searchText">searchText</param>
        /// <returns>ServiceResponse</returns>
        public async Task<ServiceResponse> GetRewardsSearch(string searchText)
        {
            try
            {
                // searchText fills {2} as given, with the profile's stored programcode in {1}.
                var ApiAuthUrl = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.SearchRewards, AppConstants.Profile.values.paxtoken, AppConstants.Profile.values.programcode, searchText);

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
