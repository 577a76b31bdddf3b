/*
 * Wraps the promotion and contest endpoints as async calls that return a ServiceResponse with the
 * HTTP status code and raw body string. Lookups build a GET URL from
 * AppConstants.ApiUrl.BaseAPIUrl and a formatted template led by
 * AppConstants.Profile.values.paxtoken. Contest actions POST either form-encoded fields or a JSON
 * photo-contest model through NetworkConnector.CreatePostRequest. Every method catches any
 * exception and returns status 500 with an empty body, and none of them parses the response.
 */
using Gartafen.Elnefen.Service.Services.Networking;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;

namespace DormeDex.Services.Services
{
    /// <summary>
    /// Holds no state; the token and stored program code come from AppConstants.Profile.values at
    /// call time.
    /// </summary>
    public class PromotionsService : IPromotionsService
    {
        /// <summary>
        /// Arguments go in the order token, programCode, contestId into the GetPromotionContent
        /// template.
        /// </summary>
        public async Task<ServiceResponse> GetContestTerms(string programCode, string contestId)
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetPromotionContent, AppConstants.Profile.values.paxtoken, programCode,contestId));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> GetPromotionsList(string programCode)
        {
            try
            {
                // The program code placed into the URL is the one stored in
                // AppConstants.Profile.values.programcode, after the token.
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetPromotions, AppConstants.Profile.values.paxtoken, AppConstants.Profile.values.programcode));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> GetContestDetail(string programCode, string contestId)
        {
            try
            {
                // Uses the same token, programCode, contestId order as GetContestTerms, against
                // the GetContestDetail template.
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetContestDetail, AppConstants.Profile.values.paxtoken, programCode,contestId));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> GetScratchCardWinner(string programCode)
        {
            try
            {
                // Passes only the token and programCode, as {0} and {1}.
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ScratchCardWinner, AppConstants.Profile.values.paxtoken, programCode));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> GetContersTermsAccept(string programCode, string ContestId)
        {
            try
            {
                // Plain concatenation without string.Format, so any braces in the template are
                // sent literally.
                string url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.GetContestAcceptTerms;

                // FormUrlEncodedContent encodes the pairs as a form body, e.g. programcode "P1",
                // token "t" and contestid "7" become programcode=P1&paxtoken=t&contestid=7;
                // Convert.ToString on a string returns the same value.
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"programcode",programCode },
                    {"paxtoken",AppConstants.Profile.values.paxtoken },
                    { "contestid",Convert.ToString(ContestId)}
                });

                // Unlike the GET lookups, the token travels in the POST body here rather than in
                // the URL.
                var Response = await NetworkConnector.CreatePostRequest(new Uri(url), content);
                var responseContent = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// ReplaceContest1, 2 and 3 all POST to the same UploadContestPhotos endpoint and differ
        /// only in the model serialized as the JSON body.
        /// </summary>
        public async Task<ServiceResponse> ReplaceContest1(PhotoContest1 Contest)
        {
            try
            {
                string url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.UploadContestPhotos;

                // The JSON property names follow the PhotoContest1 members under Newtonsoft.Json's
                // default settings.
                var content = new StringContent(JsonConvert.SerializeObject(Contest), Encoding.UTF8, "application/json");

                var Response = await NetworkConnector.CreatePostRequest(new Uri(url), content);
                var responseContent = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> ReplaceContest2(PhotoContest2 Contest)
        {
            try
            {
                string url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.UploadContestPhotos;

                // Same endpoint as ReplaceContest1, carrying a PhotoContest2 body.
                var content = new StringContent(JsonConvert.SerializeObject(Contest), Encoding.UTF8, "application/json");

                var Response = await NetworkConnector.CreatePostRequest(new Uri(url), content);
                var responseContent = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> ReplaceContest3(PhotoContest3 Contest)
        {
            try
            {
                string url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.UploadContestPhotos;

                // Same endpoint again, carrying a PhotoContest3 body.
                var content = new StringContent(JsonConvert.SerializeObject(Contest), Encoding.UTF8, "application/json");

                var Response = await NetworkConnector.CreatePostRequest(new Uri(url), content);
                var responseContent = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> SubmitContest(string programCode, string ContestId)
        {
            try
            {
                // Sends the same three form fields as GetContersTermsAccept, but to the
                // SubmitContest endpoint.
                string url = AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.SubmitContest;

                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"programcode",programCode },
                    {"paxtoken",AppConstants.Profile.values.paxtoken },
                    { "contestid",Convert.ToString(ContestId)}
                });

                // A URL that is not absolute makes new Uri throw, and the catch below turns that
                // into 500.
                var Response = await NetworkConnector.CreatePostRequest(new Uri(url), content);
                var responseContent = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, responseContent);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
