/*
 * Fetches a user's earn history with GET requests that all use the GetEarnHistory path, so the
 * methods differ only in the filter values they send. Each method builds the same three filters,
 * startdate, enddate and search, and serializes them as a JSON array. It then formats the URL with
 * the pax token, program code, user name and that JSON as arguments 0 to 3. The reply's status
 * code and raw body come back as a ServiceResponse. Any exception, from serialization, formatting
 * or the request, is reported as Unauthorized with empty content. FilterValue is declared here and
 * is also used by EarnBurnService.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using DormeDex.Constants;
using DormeDex.Models.ServiceModel;
using DormeDex.Services.IServices;
using static DormeDex.Constants.AppConstants;
using Gartafen.Elnefen.Service.Services.Networking;

namespace DormeDex.Services.Services
{
	public class EarnHistoryService : IEarnHistoryService
	{
        /// <summary>
        /// Unfiltered request: all three filter values are empty, so the server gets no date range
        /// and no search text.
        /// </summary>
        public async  Task<ServiceResponse> EarnHistoryPaging( string userName, string programcode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="enddate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="search",
                   value = string.Empty,
                }
            };

            // With every value empty this produces
            // [{"property":"startdate","value":""},{"property":"enddate","value":""},{"property":"search","value":""}],
            // which is inserted into the URL as argument 3.
            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programcode, userName, FilterValue);

            try
            {
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(url);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                // Exceptions of any kind land here and come back as Unauthorized, so a caller
                // cannot tell a network failure from a rejected token by the status code alone.
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
        /// <summary>
        /// Builds the same filters and the same URL as EarnHistoryPaging, so for the same arguments
        /// the two methods send identical requests.
        /// </summary>
        public async  Task<ServiceResponse> EarnHistoryPagingAll(string userName, string programcode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="enddate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="search",
                   value = string.Empty,
                }
            };

            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programcode, userName, FilterValue);

            try
            {
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(url);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
        /// <summary>
        /// The date window comes entirely from startdates and enddates, which are sent as given.
        /// Nothing here computes, parses or checks the dates, so the caller decides both the range
        /// and the date text format.
        /// </summary>
        public async Task<ServiceResponse> EarnHistoryPagingSeven( string userName, string startdates, string enddates, string programCode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = startdates,
                },
                new FilterValue
                {
                    property="enddate",
                   value = enddates,
                },
                new FilterValue
                {
                    property="search",
                   value = string.Empty,
                }
            };

            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programCode, userName, FilterValue);

            try
            {
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(url);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
        /// <summary>
        /// For the same arguments this builds exactly the request EarnHistoryPagingSeven builds.
        /// Any difference in range comes only from the dates the caller passes.
        /// </summary>
        public async Task<ServiceResponse> EarnHistoryPagingThirty(string userName, string startdates, string enddates, string programCode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = startdates,
                },
                new FilterValue
                {
                    property="enddate",
                   value = enddates,
                },
                new FilterValue
                {
                    property="search",
                   value = string.Empty,
                }
            };

            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programCode, userName, FilterValue);

            try
            {
                HttpResponseMessage Response = await NetworkConnector.CreateGetRequest(url);
                string result = await Response.Content.ReadAsStringAsync();
                return new ServiceResponse(Response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
        /// <summary>
        /// startdates and enddates are accepted but sent as empty strings, so only searchText
        /// narrows the result.
        /// </summary>
        public async Task<ServiceResponse> EarnHistoryPagingSearch( string userName, string startdates, string enddates, string searchText, string programcode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="enddate",
                   value = string.Empty,
                },
                new FilterValue
                {
                    property="search",
                   value = searchText,
                }
            };

            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programcode, userName, FilterValue);

            try
            {
                HttpResponseMessage response = await NetworkConnector.CreateGetRequest(url);

                string result = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
        /// <summary>
        /// The only variant that sends all three caller values, so a date range and search text
        /// apply together.
        /// </summary>
        public async Task<ServiceResponse> EarnHistoryPagingDateRange( string userName, string startdates, string enddates, string searchText, string programcode)
        {
            List<FilterValue> filterValue = new List<FilterValue>
            {
                new FilterValue
                {
                    property="startdate",
                   value = startdates,
                },
                new FilterValue
                {
                    property="enddate",
                   value = enddates,
                },
                new FilterValue
                {
                    property="search",
                   value = searchText,
                }
            };

            // For example, startdates "a", enddates "b" and searchText "c" serialize to
            // [{"property":"startdate","value":"a"},{"property":"enddate","value":"b"},{"property":"search","value":"c"}].
            // A null argument would serialize as null rather than an empty string.
            var FilterValue = JsonSerializer.Serialize(filterValue);
            var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetEarnHistory, Profile.values.paxtoken, programcode, userName, FilterValue);

            try
            {
                HttpResponseMessage response = await NetworkConnector.CreateGetRequest(url);

                string result = await response.Content.ReadAsStringAsync();
                return new ServiceResponse(response.StatusCode, result);
            }
            catch (Exception e)
            {
                return new ServiceResponse(HttpStatusCode.Unauthorized, "");
            }
        }
    }
    /// <summary>
    /// These lowercase property names become the JSON keys property and value, and every filter
    /// array in this service and in EarnBurnService's search depends on that shape.
    /// </summary>
    public class FilterValue
    {
        public string property { get; set; }
        public string value { get; set; }
    }

}
