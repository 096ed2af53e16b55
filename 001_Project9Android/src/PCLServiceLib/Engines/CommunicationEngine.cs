/*
 * Blocking HTTP access to the back-end: each public call builds a route, Call sends it through
 * Send and turns the JSON reply into the requested type. Send checks the ISNETWORKAVAILABLE hook,
 * adds a Token header from the GetToken hook, waits for the response on the calling thread and
 * turns error statuses into exceptions. LibraryConstants.PROJECTSHARPBASEURL must be set before
 * the first call; the hooks may stay null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Project9Entities.Entities;
using Project9Entities.Exceptions;

namespace PCLServiceLib.Engines
{
    /// <summary>
    /// Plain HTTP calls to the back-end at PROJECTSHARPBASEURL. Calls block until the answer is read;
    /// an error status becomes the matching exception with the response text as its message.
    /// </summary>
    public static class CommunicationEngine
    {
        /// <summary>
        /// One client serves every request; the token goes on each HttpRequestMessage, not on the
        /// client's default headers, so one call's header is not carried into another.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Null skips the check; returning false makes Send throw ConnectivityException before any
        /// request is built.
        /// </summary>
        public static Func<bool> ISNETWORKAVAILABLE { get; set; }
        public static Func<string, string, bool> SetToken { get; set; }
        /// <summary>
        /// Queried with the key "AccessToken"; a null hook or an empty value sends the request
        /// without a Token header.
        /// </summary>
        public static Func<string, string> GetToken { get; set; }

        /// <summary>
        /// Posts the three values as JSON under exactly these property names and reads the reply as
        /// a bool; only ConnectivityException is caught here, so status errors such as
        /// BadRequestException reach the caller.
        /// </summary>
        public static bool SendOTP(string mobileNumber, string userName, string emailId)
        {
            try
            {
                string body = JsonConvert.SerializeObject(new { mobileNumber, userName, emailId });
                return Call<bool>(HttpMethod.Post, "api/Account/SendOTP", new StringContent(body, Encoding.UTF8, "application/json"));
            }
            catch (ConnectivityException ex)
            {
                // The callers wait on a pool thread; no network means "not sent".
                if (BILLogger.PCLLoggerHelper.writeLogError != null)
                    BILLogger.PCLLoggerHelper.writeLogError("CommunicationEngine", "SendOTP", ex);
                return false;
            }
        }

        public static List<MultiMediaFileInfo> SaveMultMediaFile(string activityType, string contentType, MultipartFormDataContent content)
        {
            // Null parameters become empty query values, and both are URL-escaped. The content is
            // disposed along with the request inside Send, so it cannot be reused for a retry.
            return Call<List<MultiMediaFileInfo>>(HttpMethod.Post, "api/MultiMedia/SaveMultMediaFile?activityType=" + Uri.EscapeDataString(activityType ?? string.Empty) + "&contentType=" + Uri.EscapeDataString(contentType ?? string.Empty), content);
        }

        public static List<GeoState> GetAllStates(string countryCode)
        {
            return Call<List<GeoState>>(HttpMethod.Get, "api/Geo/GetAllStates?countryCode=" + Uri.EscapeDataString(countryCode ?? string.Empty), null);
        }

        public static List<GeoCity> GetAllCities(string countryCode, string stateCode)
        {
            return Call<List<GeoCity>>(HttpMethod.Get, "api/Geo/GetAllCities?countryCode=" + Uri.EscapeDataString(countryCode ?? string.Empty) + "&stateCode=" + Uri.EscapeDataString(stateCode ?? string.Empty), null);
        }

        public static PersonModel GetAddressFromLatLng(string latlng)
        {
            return Call<PersonModel>(HttpMethod.Get, "api/Geo/GetAddressFromLatLng?latlng=" + Uri.EscapeDataString(latlng ?? string.Empty), null);
        }

        /// <summary>
        /// The route is appended directly to the base URL, so the base must end in "/" while routes
        /// start with "api/".
        /// </summary>
        private static T Call<T>(HttpMethod method, string route, HttpContent content)
        {
            return JsonConvert.DeserializeObject<T>(Send(method, LibraryConstants.PROJECTSHARPBASEURL + route, content));
        }

        /// <summary>
        /// Sends one request and returns the response text.
        /// </summary>
        internal static string Send(HttpMethod method, string url, HttpContent content)
        {
            if (ISNETWORKAVAILABLE != null && !ISNETWORKAVAILABLE())
                throw new ConnectivityException("No Internet, Please check your connections.");
            // Disposing the request also disposes the content that was passed in.
            using (var request = new HttpRequestMessage(method, url) { Content = content })
            {
                string token = GetToken == null ? null : GetToken("AccessToken");
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Token", token);
                HttpResponseMessage response;
                try
                {
                    // Blocks the calling thread until the response arrives; a transport failure is
                    // raised as ConnectivityException, the same as the offline check.
                    response = client.SendAsync(request).GetAwaiter().GetResult();
                }
                catch (HttpRequestException ex)
                {
                    throw new ConnectivityException(ex.Message);
                }
                using (response)
                {
                    // The body is read before the status is checked, so each error exception
                    // carries the server's text as its message.
                    string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    // For example, 401 throws TokenException and 404 throws NoDataFoundException;
                    // a 500 matches no case, falls through to the IsSuccessStatusCode check and
                    // throws InternalCommunicationException.
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                            throw new BadRequestException(text);
                        case HttpStatusCode.Unauthorized:
                            throw new TokenException(text);
                        case HttpStatusCode.Forbidden:
                            throw new ForbiddenException(text);
                        case HttpStatusCode.NotFound:
                            throw new NoDataFoundException(text);
                    }
                    if (!response.IsSuccessStatusCode)
                        throw new InternalCommunicationException(text);
                    return text;
                }
            }
        }
    }
}
