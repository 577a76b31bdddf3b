/*
 * Sends GET, DELETE and POST requests for the app's services and returns the raw response to the
 * caller. Each method builds a new client, clears its default headers and sends the request. On a
 * 401 it shows a "Session Timed Out" toast. Any thrown exception becomes a 500 response instead.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DormeDex.Constants;
using DormeDex.DependencyServices;

namespace Gartafen.Elnefen.Service.Services.Networking
{
    public static class NetworkConnector
    {
        /// <summary>
        /// Each request replaces this shared field with a fresh client, so it holds whichever
        /// client was created last.
        /// </summary>
        public static HttpClient _client = new HttpClient();
        public static async Task<HttpResponseMessage> CreateGetRequest(string uri)
        {
            try
            {
                _client = new HttpClient();
                _client.DefaultRequestHeaders.Clear();
                var response = await _client.GetAsync(uri);
                // After the toast the 401 response is still returned, so callers must handle the
                // status themselves.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    DependencyService.Get<IToast>().ShowToastMsg("Session Timed Out");
                }

                return response;
            }
            catch (Exception)
            {
                // Network errors and timeouts come back as an empty 500 response, so callers see
                // failure only through the status code.
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }

        }

        public static async Task<HttpResponseMessage> CreateDeleteRequest(string uri, string bearerToken)
        {
            try
            {
                _client = new HttpClient();
                _client.DefaultRequestHeaders.Clear();
                var response = await _client.DeleteAsync(uri);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    DependencyService.Get<IToast>().ShowToastMsg("Session Timed Out");
                }

                return response;
            }
            catch (Exception)
            {
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }

        }


        public static async Task<HttpResponseMessage> CreatePostRequest(Uri uri, HttpContent data, string bearerToken = null)
        {
            try
            {
                _client = new HttpClient();
                // Only POST gets this two-minute limit; GET and DELETE keep HttpClient's default
                // timeout.
                _client.Timeout = TimeSpan.FromMinutes(2);
                _client.DefaultRequestHeaders.Clear();
                var baseURL = AppConstants.ApiUrl.BaseAPIUrl;
                // A relative uri resolves against this base, while an absolute uri ignores it.
                _client.BaseAddress = new Uri(baseURL);
                var response = await _client.PostAsync(uri, data);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    DependencyService.Get<IToast>().ShowToastMsg("Session Timed Out");
                }
                return response;
            }
            catch (Exception)
            {
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
        }
    }
}
