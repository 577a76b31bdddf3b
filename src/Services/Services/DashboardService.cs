/*
 * Reads dashboard, tier-benefit and PAN card data with GET requests through NetworkConnector. Each
 * URL is built from the base API address and values held in AppConstants.Profile. Every method
 * returns the status code and raw body text as a ServiceResponse. Any exception is turned into
 * InternalServerError with empty content.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;
using DormeDex.Constants;
using DormeDex.Services.IServices;
using Gartafen.Elnefen.Service.Services.Networking;

namespace DormeDex.Services.Services
{
    public class DashboardService : IDashboardService
    {
        public async Task<ServiceResponse> GetDasboardData(string programcode)
        {
            try
            {
                // The Dashboard format string receives the pax token as argument 0 and the program
                // code as argument 1.
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.Dashboard, AppConstants.Profile.values.paxtoken, programcode));
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
        public async Task<ServiceResponse> GetUserBenefitData(string programcode)
        {
            try
            {
                // The TierBenefit format string receives three arguments: the pax token in slot 0,
                // an empty string in slot 1 and the program code in slot 2.
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.TierBenefit, AppConstants.Profile.values.paxtoken, string.Empty, programcode));
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }

        public async Task<ServiceResponse> GetPanCardStatus()
        {
            try
            {
                // The path appended to the base address is the stored PAN card number itself,
                // passed to string.Format with no further arguments.
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.Profile.values.pancardno ));
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
