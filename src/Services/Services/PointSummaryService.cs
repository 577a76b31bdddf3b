/*
 * Requests a point summary for one program over a date range and returns the raw status and body,
 * or InternalServerError with an empty body on any exception.
 */
using Gartafen.Elnefen.Service.Services.Networking;
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using DormeDex.Constants;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;

namespace DormeDex.Services.Services
{
    public class PointSummaryService:IPointSummaryService
    {
        /// <summary>
        /// Dates are formatted by string.Format with the invariant culture, so the text in
        /// the URL does not change with the device locale.
        /// </summary>
        public async Task<ServiceResponse> GetPointSummary(string programCode, DateTime fromDate, DateTime toDate)
        {
            try
            {
                // Only the template goes through Format; the base URL is joined afterwards, so
                // braces in it are not parsed. The indices are {0} token, {1} programCode, {2}
                // fromDate and {3} toDate. Without a format specifier in the template, each
                // DateTime prints in the invariant general pattern, including the time of day.
                var url = AppConstants.ApiUrl.BaseAPIUrl + String.Format(CultureInfo.InvariantCulture, AppConstants.ApiUrl.GetFilterPointSummary,
                   AppConstants.Profile.values.paxtoken,programCode,fromDate, toDate);
                var response = await NetworkConnector.CreateGetRequest(url);
                var responseMsg = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, responseMsg);
            }
            catch (Exception)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
    }
}
