using System.Threading.Tasks;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;

namespace DormeDex.Services.IServices
{
    /// <summary>
    /// Login, one-time code, survey, password and device registration calls.
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Returns a ServiceResponse rather than throwing, so callers must check the result.
        /// </summary>
        Task<ServiceResponse> Login(string username, string password);

        Task<ServiceResponse> Logout();
        // to check survey is done
        Task<ServiceResponse> GetSurveyStatus();

        // To get term's content
        Task<ServiceResponse> GetTermsContent(string programCode, string contentIdentifier);

        // To get Terms and conditions
        Task<ServiceResponse> GetParticipantLoginTerms();

        // To get survey main question
        Task<ServiceResponse> GetSurveyMainQuestion(int langId);

        // To get survey sub question
        Task<ServiceResponse> GetSurveySubQuestion(int selectedChoiceId, int langId);

        // To Submit 360 degree Survery question
        Task<ServiceResponse> SubmitSurvey(SubmitSurveyRequest submitSurveyRequest);

        // To send otp if password is forgotten
        Task<ServiceResponse> ForgotPassword(string orgCode, string userMobileNumber);

        //change password
        Task<ServiceResponse> ChangePassword(string orgCode, string userMobileNumber, string otp, string confrimPassword, string password);

        //update password
        Task<ServiceResponse> UpdatePassword(string confirmPwd, string newPwd, string oldPwd);
        /// <summary>
        /// Requests a one-time code, which is then checked through ValidateOTP.
        /// </summary>
        Task<ServiceResponse> GetOtpRequest(string programCode, string username);

        Task<ServiceResponse> GetUserProfile(string programCode, string username);

        /// <summary>
        /// Must use the same programCode and username that were sent to GetOtpRequest.
        /// </summary>
        Task<ServiceResponse> ValidateOTP(string programCode, string username, string otp);

        /// <summary>
        /// Registers this device's push subscription id with the service.
        /// </summary>
        Task<ServiceResponse> RegisterDeviceNotification(string subscriptionId);

        /// <summary>
        /// Sends the user's chosen language and culture to the service.
        /// </summary>
        Task<ServiceResponse> UpdateLangCulture(LanguageRequest languageRequest);
    }
}
