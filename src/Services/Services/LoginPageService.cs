/*
 * Wraps calls to a remote API for login and logout, survey status and questions, terms content,
 * password reset and change, OTP request and check, user profile, notification-device registration
 * and language culture. Each method joins AppConstants.ApiUrl.BaseAPIUrl with a per-call path and
 * sends the request through NetworkConnector, as a GET or a POST. Most calls also read the session
 * token and sometimes the program code from AppConstants.Profile.values, so they depend on that
 * shared static profile being filled. The response status and the whole body, read as a string,
 * come back unchanged in a ServiceResponse, and interpreting them is left to callers. Every method
 * wraps its work in a catch-all that returns InternalServerError with an empty body, so callers
 * get a result object rather than an exception.
 */
using Gartafen.Elnefen.Service.Services.Networking;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;

namespace DormeDex.Services.Services
{
    /// <summary>
    /// Has no fields, so one call does not affect another except through the static constants and
    /// profile they all read.
    /// </summary>
    public class LoginPageService:ILoginService
    {
        /// <summary>
        /// Posts the credentials as an application/x-www-form-urlencoded form, with orgcode fixed
        /// to a literal instead of a parameter. The raw body is returned unparsed.
        /// </summary>
        public async Task<ServiceResponse> Login(string username, string password)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.Login);
                // FormUrlEncodedContent percent-encodes each value. For example, username "a b" is
                // sent as username=a+b and password "p&q" as password=p%26q.
                var parameters = new Dictionary<string, string>
                {
                    { "username", username },
                    { "password", password },
                    {"orgcode", "TML" }
                    
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var Response = await NetworkConnector.CreatePostRequest(url, postData);
                var GetLoginResponse = await Response.Content.ReadAsStringAsync();
                // Whatever status the returned response carries is passed on, whether success or
                // error. Only thrown exceptions reach the catch below.
                return new ServiceResponse(Response.StatusCode, GetLoginResponse);
            }
            catch (Exception)
            {
                // Covers local failures such as a UriFormatException from new Uri, a send error or
                // a read error. Callers cannot tell this from a server 500 with an empty body.
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Tells the server to end the session by posting the current token. Nothing in
        /// AppConstants.Profile is cleared here.
        /// </summary>
        public async Task<ServiceResponse> Logout()
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.Logout);
                // onesignalid is sent as an empty string, so the form still carries the key as
                // onesignalid= with no value.
                var parameters = new Dictionary<string, string>
                {
                    { "onesignalid", string.Empty },
                    { "paxtoken", AppConstants.Profile.values.paxtoken },
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var Response = await NetworkConnector.CreatePostRequest(url, postData);
                var GetLogoutResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, GetLogoutResponse);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// GET request in which the token fills {0} and the program code fills {1} of the URL
        /// template.
        /// </summary>
        public async Task<ServiceResponse> GetSurveyStatus()
        {
            try
            {

                // string.Format inserts the values as plain text with no URL escaping. A template
                // index above {1} throws FormatException, which the catch turns into the 500
                // result.
                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetSurveyStatus, AppConstants.Profile.values.paxtoken,AppConstants.Profile.values.programcode);

        

                var Response = await NetworkConnector.CreateGetRequest(url);
                var GetSurveyStatusResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, GetSurveyStatusResponse);

            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Despite the Get name, this posts the program code and token as a form instead of sending
        /// a GET.
        /// </summary>
        public async Task<ServiceResponse> GetParticipantLoginTerms()
        {
            try
            {
                // string.Format with no arguments returns the template unchanged only when it
                // holds no placeholder. A brace pair such as {0} would throw FormatException and
                // end in the 500 result.
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ParticipantLoginTerms));
                var parameters = new Dictionary<string, string>()
{
                    {"programcode",AppConstants.Profile.values.programcode},
                    { "paxtoken", AppConstants.Profile.values.paxtoken },
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);

                var Response = await NetworkConnector.CreatePostRequest(url, postData);
                var GetParticipantLoginTermsResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, GetParticipantLoginTermsResponse);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The template indices are {0} token, {1} langId, {2} AppConstants.SurveyId and {3}
        /// program code.
        /// </summary>
        public async Task<ServiceResponse> GetSurveyMainQuestion(int langId)
        {
            try
            {

                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetSurveyMainQuestion,
                    AppConstants.Profile.values.paxtoken,langId,AppConstants.SurveyId,AppConstants.Profile.values.programcode);

                var Response = await NetworkConnector.CreateGetRequest(url);
                var GetSurveyMainQuestionResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, GetSurveyMainQuestionResponse);

            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The order differs from GetSurveyMainQuestion: {1} is selectedChoiceId and langId moves
        /// to {4}. For example, choice 15 with language 2 puts 15 at {1} and 2 at {4}.
        /// </summary>
        public async Task<ServiceResponse> GetSurveySubQuestion(int selectedChoiceId, int langId)
        {
            try
            {

                var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetSurveySubQuestion,
                    AppConstants.Profile.values.paxtoken,selectedChoiceId,AppConstants.SurveyId,AppConstants.Profile.values.programcode,langId);

                var Response = await NetworkConnector.CreateGetRequest(url);
                var GeSurveySubQuestionResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, GeSurveySubQuestionResponse);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Unlike the form posts, this serializes the whole request object with Json.NET and posts
        /// it as UTF-8 application/json. No token or program code is added here, so any such fields
        /// must already be set on questionChoiceList.
        /// </summary>
        public async Task<ServiceResponse> SubmitSurvey(SubmitSurveyRequest questionChoiceList)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl +  string.Format(AppConstants.ApiUrl.SubmitSurvey));
               
                // A null questionChoiceList serializes to the JSON text null rather than throwing.
                var parameters = Newtonsoft.Json.JsonConvert.SerializeObject(questionChoiceList);
                var stringContent = new StringContent(parameters, System.Text.Encoding.UTF8, "application/json");

                var Response = await NetworkConnector.CreatePostRequest(url, stringContent);
                var SubmitSurveyResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, SubmitSurveyResponse);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The program code comes from the caller, but the token still comes from the profile. The
        /// indices are {0} token, {1} programCode and {2} contentIdentifier.
        /// </summary>
        public async Task<ServiceResponse> GetTermsContent(string programCode, string contentIdentifier)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + String.Format(AppConstants.ApiUrl.GetTermsConditionContent,
                   AppConstants.Profile.values.paxtoken, programCode,contentIdentifier);

                var response = await NetworkConnector.CreateGetRequest(url);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Reads no profile value, so it can run before login. The org code and the
        /// username-or-mobile text go as form fields.
        /// </summary>
        public async Task<ServiceResponse> ForgotPassword(string orgCode, string userMobileNumber)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.forgotPassword);
                var parameters = new Dictionary<string, string>
                {
                    { "orgcode", orgCode },
                    { "usernamemobileno", userMobileNumber },
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var forgotPwdResp = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, forgotPwdResp);
            }
            catch (Exception ex)
            {
                // This method, ChangePassword, UpdatePassword, GetOtpRequest and ValidateOTP write
                // the exception to the console before returning. The other methods drop it without
                // output.
                Console.WriteLine(ex);
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Sends the OTP together with both password entries. No match check between password and
        /// confrimPassword happens here; the server receives both as given.
        /// </summary>
        public async Task<ServiceResponse> ChangePassword(string orgCode, string userMobileNumber, string otp, string confrimPassword, string password)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.changePassword);
                var parameters = new Dictionary<string, string>
                {
                    { "confirmpassword", confrimPassword },
                    { "orgcode", orgCode },
                    { "otp", otp },
                    { "password", password },
                    { "usernamemobileno", userMobileNumber }
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var changePwdResp = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, changePwdResp);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Unlike ChangePassword, this identifies the user by the profile token and program code
        /// and sends the old password instead of an OTP.
        /// </summary>
        public async Task<ServiceResponse> UpdatePassword(string confirmPwd, string newPwd, string oldPwd)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.UpdatePassword);
                var parameters = new Dictionary<string, string>
                {
                    { "confirmpassword", confirmPwd },
                    { "newpassword", newPwd },
                    { "oldpassword", oldPwd },
                    { "paxtoken", AppConstants.Profile.values.paxtoken},
                    { "programcode", AppConstants.Profile.values.programcode}
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var updatePwdResp = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, updatePwdResp);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The program code comes from the caller while the token comes from the profile, so the
        /// code sent can differ from AppConstants.Profile.values.programcode.
        /// </summary>
        public async Task<ServiceResponse> GetOtpRequest(string programCode, string username)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.requestOTP);
                var parameters = new Dictionary<string, string>
                {
                    { "username", username },
                    {"paxtoken", AppConstants.Profile.values.paxtoken },
                    {"programcode", programCode }

                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Posts the same fields as GetOtpRequest plus the otp value.
        /// </summary>
        public async Task<ServiceResponse> ValidateOTP(string programCode, string username, string otp)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.ValidateOTP);
                var parameters = new Dictionary<string, string>
                {
                    { "otp", otp },
                    { "username", username },
                    { "paxtoken", AppConstants.Profile.values.paxtoken},
                    { "programcode", programCode}
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// The indices are {0} token, {1} username and {2} programCode. The username goes into the
        /// URL as-is, without escaping.
        /// </summary>
        public async Task<ServiceResponse> GetUserProfile(string programCode, string username)
        {
            try
            {
                var url = AppConstants.ApiUrl.BaseAPIUrl + String.Format(AppConstants.ApiUrl.GetUserProfile,
                   AppConstants.Profile.values.paxtoken,username,programCode);
                var response = await NetworkConnector.CreateGetRequest(url);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        /// <summary>
        /// Posts subscriptionId under the onesignalid key with the current token. Logout sends that
        /// same key empty to its own endpoint.
        /// </summary>
        public async Task<ServiceResponse> RegisterDeviceNotification(string subscriptionId)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.RegisterNotificationDevice));
                var parameters = new Dictionary<string, string>
                {
                    { "onesignalid", subscriptionId},
                    { "paxtoken", AppConstants.Profile.values.paxtoken },
                };

                HttpContent postData = new FormUrlEncodedContent(parameters);
                var response = await NetworkConnector.CreatePostRequest(url, postData);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception )
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }


        /// <summary>
        /// Same JSON pattern as SubmitSurvey: the LanguageRequest is serialized whole, and no
        /// profile values are added.
        /// </summary>
        public async Task<ServiceResponse> UpdateLangCulture(LanguageRequest languageRequest)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.UpdateCulture);
                var parameters = Newtonsoft.Json.JsonConvert.SerializeObject(languageRequest);
                var stringContent = new StringContent(parameters, System.Text.Encoding.UTF8, "application/json");

                var Response = await NetworkConnector.CreatePostRequest(url, stringContent);
                var UpdateLangCultureResponse = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, UpdateLangCultureResponse);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

    }
    
   
}
