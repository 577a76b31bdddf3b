/*
 * Fetches earn and burn lists with GET requests. The query data is a JSON array of property/value
 * filters, built in code and placed into the URL by string.Format. Both methods read the pax token
 * from the stored profile and return the status code with the raw body text. On any exception, the
 * list method reports InternalServerError and the search method reports Unauthorized, both with
 * empty content. FilterValues here and FilterValue from EarnHistoryService have the same two
 * string properties, so both lists serialize to the same JSON shape.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using DormeDex.Constants;
using static DormeDex.Constants.AppConstants;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;
using Microsoft.Maui.Controls;
using DormeDex.DependencyServices;
using Gartafen.Elnefen.Service.Services.Networking;

namespace DormeDex.Services.Services
{
    public class EarnBurnService : IEarnBurnService
    {
        public async  Task<ServiceResponse> GetEarnBurnList(string programCode)
        {
            List<FilterValues> filterValue = new List<FilterValues>
            {
                new FilterValues
                {
                   property="region",
                   value = string.Empty,
                },
                new FilterValues
                {
                   property="areaoffice",
                   value = string.Empty,
                }
            };

            // System.Text.Json keeps the declared lowercase names, so this yields
            // [{"property":"region","value":""},{"property":"areaoffice","value":""}]. That text
            // is passed to the format string as argument 2, after the token and the program code.
            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnBurn, Profile.values.paxtoken, programCode, FilterValue);

            try
            {
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(url);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.InternalServerError, "");
            }
        }
        public async  Task<ServiceResponse> EarnBurnPagingSearch(string programCode, string region, string areaoffice, string searchText)
        {
            // Region and area office are sent as empty strings whatever the caller passes. Only
            // searchText is carried into the filters, as a third entry named search.
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="region",
                   value = string.Empty,
                },
                new FilterValue
                {
                   property="areaoffice",
                   value = string.Empty,
                },
                new FilterValue
                {
                   property="search",
                   value = searchText,
                }
            };

            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnBurnSearch, Profile.values.paxtoken, programCode, FilterValue);
            try
            {
                HttpResponseMessage response = await NetworkConnector.CreateGetRequest(url);

                string result = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, result);
            }
            catch (Exception e)
            {
                // A failure here is reported as Unauthorized, not InternalServerError as in
                // GetEarnBurnList, so callers of the two methods see different codes for the same
                // kind of failure.
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
    }
    /// <summary>
    /// The lowercase property names become the JSON keys property and value in the serialized
    /// filter array.
    /// </summary>
    public class FilterValues
    {
        public string property { get; set; }
        public string value { get; set; }
    }
}
