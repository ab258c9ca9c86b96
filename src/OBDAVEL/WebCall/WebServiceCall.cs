/*
 * Wraps the app's HTTP calls: each method joins a base URL from ModCommon with a method name,
 * posts the request object as UTF-8 JSON and returns the reply body, throwing on a non-success
 * status.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.UtilityClasses;

namespace OBDAVEL.WebCall
{
    /// <summary>
    /// Posts a request object as JSON to the web API and returns the reply's text.
    /// </summary>
    public static class WebServiceCall
    {
        /// <summary>
        /// One client is shared by every call, so its settings apply to all requests.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// The two entry points differ only in their base URL: WebAPi here and MainAPIService_URL
        /// below.
        /// </summary>
        public static Task<string> GetDataFromAPI(string Method, object Request)
        {
            return Post(ModCommon.WebAPi + Method, Request);
        }

        public static Task<string> GetDataDefaultAPI(string Method, object Request)
        {
            return Post(ModCommon.MainAPIService_URL + Method, Request);
        }

        private static async Task<string> Post(string Url, object Request)
        {
            StringContent Content = new StringContent(JsonConvert.SerializeObject(Request), Encoding.UTF8, "application/json");
            // ConfigureAwait(false) lets the rest run off the UI thread; callers that await
            // without it resume on their own context.
            HttpResponseMessage Response = await Client.PostAsync(Url, Content).ConfigureAwait(false);
            // Throws on a non-2xx status, so callers see failures as exceptions, never as error
            // text.
            Response.EnsureSuccessStatusCode();
            return await Response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
