/*
 * Wraps the profile endpoints as async calls that return a ServiceResponse holding the HTTP status
 * code and the raw body string. The lookup methods append a formatted URL template to
 * AppConstants.ApiUrl.BaseAPIUrl, always with AppConstants.Profile.values.paxtoken as the first
 * argument, and send a GET through NetworkConnector.CreateGetRequest. The submit methods serialize
 * a profile model to JSON and POST it through NetworkConnector.CreatePostRequest. The token is
 * read on every call, so it must be set first. No method parses the body, and every method turns a
 * thrown exception into status 500 with an empty body.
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
    /// Holds no fields of its own; all shared state comes from AppConstants, so instances carry
    /// nothing between calls.
    /// </summary>
    public class ProfileService : IProfileService
    {
        /// <summary>
        /// Takes only the token as the single format argument, so the GetAccountType template's {0}
        /// is where it lands.
        /// </summary>
        public async Task<ServiceResponse> GetAccountType()
        {
            try
            {
                // The server's status code and body are passed back as received; this method does
                // not decide what counts as success.
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAccountType, AppConstants.Profile.values.paxtoken));
                // The null-forgiving operator only silences the compiler; a null Content would
                // still throw here and end in the catch below.
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                // Network, URI or read failures all collapse to this one result, so callers see
                // 500 with an empty string and cannot tell which step failed.
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Format arguments go in the order token, programCode, stateId, so the GetDistrict
        /// template's {0}, {1} and {2} must follow that order; stateId is turned into text by
        /// string.Format, e.g. 12 becomes "12".
        /// </summary>
        public async Task<ServiceResponse> GetDistrict(string programCode, int stateId)
        {
            try
            {
                // The values are inserted into the URL as given, with no escaping, so they are
                // expected to be plain path- or query-safe text.
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetDistrict,AppConstants.Profile.values.paxtoken, programCode,stateId));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Same GET pattern with userName as {1} and programCode as {2}; for userName "ann" and
        /// programCode "P1" the template receives token, "ann", "P1" in that order.
        /// </summary>
        public async Task<ServiceResponse> GetEditProfile(string userName,string programCode)
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.EditProfile, AppConstants.Profile.values.paxtoken, userName, programCode));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Token-only lookup, built and handled exactly like GetAccountType.
        /// </summary>
        public async Task<ServiceResponse> GetEducation()
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEducation, AppConstants.Profile.values.paxtoken));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Passes programCode as {1} after the token.
        /// </summary>
        public async Task<ServiceResponse> GetGarageIDs(string programCode)
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetGarageIds,AppConstants.Profile.values.paxtoken,programCode));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Token-only lookup against the GetIDProof template.
        /// </summary>
        public async Task<ServiceResponse> GetIDProof()
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetIDProof, AppConstants.Profile.values.paxtoken));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Token-only lookup against the GetMaritalStatus template.
        /// </summary>
        public async Task<ServiceResponse> GetMaritalStatus()
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetMaritalStatus, AppConstants.Profile.values.paxtoken));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Mirrors GetEditProfile but uses the GetReborerProfile template, with the same argument
        /// order of token, userName, programCode.
        /// </summary>
        public async Task<ServiceResponse> GetReborerEditProfile(string userName, string programCode)
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetReborerProfile, AppConstants.Profile.values.paxtoken, userName, programCode));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Token-only lookup against the GetProfileState template.
        /// </summary>
        public async Task<ServiceResponse> GetState()
        {
            try
            {
                var Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetProfileState, AppConstants.Profile.values.paxtoken));
                var content = await Response.Content!.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, content);
            }
            catch (Exception ex)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// POSTs the whole EditProfile as a JSON body; unlike the GET methods, the token is not
        /// added to the URL here.
        /// </summary>
        public async Task<ServiceResponse> SubmitChampionProfile(EditProfile profile)
        {
            try
            {
                // string.Format is called with no arguments, so a {n} placeholder in the template
                // would throw FormatException and end in the catch, while {{ and }} would become
                // single braces.
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.SubmitChampionProfile);
                // Newtonsoft.Json serializes with default settings, so the JSON property names
                // follow the EditProfile members.
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
                // new Uri requires an absolute URL; a malformed one throws UriFormatException,
                // which the catch turns into 500.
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
        /// Same JSON POST as SubmitChampionProfile, sent to the GuruUpdateSubmission endpoint.
        /// </summary>
        public async Task<ServiceResponse> SubmitGuruProfile(EditProfile profile)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GuruUpdateSubmission);
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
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
        /// Same EditProfile payload, sent to the GuruEnrollSubmission endpoint.
        /// </summary>
        public async Task<ServiceResponse> SubmitGuruEnroll(EditProfile profile)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GuruEnrollSubmission);
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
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
        /// Takes a ReborerProfile rather than an EditProfile, so the JSON body has that model's
        /// shape.
        /// </summary>
        public async Task<ServiceResponse> SubmitReborerProfile(ReborerProfile profile)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ReborerUpdateSubmission);
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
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
        /// EditProfile payload sent to the RetailerEnrollSubmission endpoint.
        /// </summary>
        public async Task<ServiceResponse> SubmitRetailerEnroll(EditProfile profile)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.RetailerEnrollSubmission);
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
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
        /// ReborerProfile payload sent to the ReborerEnrollSubmission endpoint.
        /// </summary>
        public async Task<ServiceResponse> SubmitReborerEnroll(ReborerProfile profile)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ReborerEnrollSubmission);
                var content = new StringContent(JsonConvert.SerializeObject(profile), Encoding.UTF8, "application/json");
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
