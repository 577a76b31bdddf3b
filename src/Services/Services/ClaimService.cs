/*
 * Sends claim requests to the server by HTTP POST through NetworkConnector and returns each reply
 * as a ServiceResponse holding the status code and the raw body text. The two coupon methods
 * serialize their request object to a JSON body with Newtonsoft.Json and post it to the same
 * ClaimCoupon path. The scratch-card method posts a form-encoded body instead. Every method
 * catches any exception and reports it as InternalServerError with empty content, so callers check
 * the status code rather than handle exceptions.
 */
using DormeDex.Constants;
using DormeDex.Models.ServiceModel;
using DormeDex.Models;

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DormeDex.Services.IServices;
using Newtonsoft.Json;
using System.Text;
using Gartafen.Elnefen.Service.Services.Networking;

namespace DormeDex.Services.Services
{
	public class ClaimService : IClaimService
    {        
        public async  Task<ServiceResponse> SubmitClaimCoupon(SubmitCouponRequest couponRequest)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl +  string.Format(AppConstants.ApiUrl.ClaimCoupon));
              
                // The whole request object becomes the body as UTF-8 JSON with an application/json
                // content type.
                StringContent content = new StringContent(JsonConvert.SerializeObject(couponRequest), Encoding.UTF8, "application/json");

                HttpResponseMessage Response = await NetworkConnector.CreatePostRequest(url, content);
                string result = await Response.Content.ReadAsStringAsync();
                // Non-success status codes pass through unchanged with whatever body the server
                // sent. Only thrown exceptions become InternalServerError.
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
        public async Task<ServiceResponse> SubmitMSRDSRClaimCoupon(SubmitMSRDSRCouponRequest couponRequest)
        {
            try
            {
                // Posts to the same ClaimCoupon path as SubmitClaimCoupon; only the type of the
                // serialized request object differs.
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ClaimCoupon));

                StringContent content = new StringContent(JsonConvert.SerializeObject(couponRequest), Encoding.UTF8, "application/json");

                HttpResponseMessage Response = await NetworkConnector.CreatePostRequest(url, content);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
        public async  Task<ServiceResponse> SubmitScratchCard(string UserName, string ProgramCode)
        {
            try
            {
                var url = new Uri(AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.ScratchCard));
                // Sent as application/x-www-form-urlencoded with the keys username and
                // programcode, not as JSON.
                HttpContent httpContent = new FormUrlEncodedContent(new Dictionary<string, string>()
                {
                    { "username", UserName },
                    { "programcode", ProgramCode }
                });
                HttpResponseMessage Response = await NetworkConnector.CreatePostRequest(url, httpContent);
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
