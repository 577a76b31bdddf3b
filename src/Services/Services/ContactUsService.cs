/*
 * Fetches contact-us content with a GET request to the base address plus the contactUs path,
 * formatted with the stored pax token. Nothing here catches exceptions, so a failed request throws
 * to the caller.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DormeDex.Models.ServiceModel;
using DormeDex.Constants;
using static DormeDex.Constants.AppConstants;
using DormeDex.Services.IServices;
using Gartafen.Elnefen.Service.Services.Networking;

namespace DormeDex.Services.Services
{
    public class ContactUsService : IContactUsService
    {
        public async Task<ServiceResponse> ContactUs()
        {
            HttpResponseMessage response = await NetworkConnector.CreateGetRequest(string.Format(AppConstants.ApiUrl.BaseAPIUrl + AppConstants.ApiUrl.contactUs, Profile.values.paxtoken));

            string result = await response.Content.ReadAsStringAsync();
            return new ServiceResponse(response.StatusCode, result);
        }

    }
}
