/*
 * Validates Facebook access tokens through the Graph API debug_token call and reads the user's
 * profile from the me endpoint. Both ValidateTokenAsync overloads fetch token info, take its data
 * object with Newtonsoft's JObject, and bind that with System.Text.Json to FacebookApiTokenInfo.
 * They return true only when is_valid is set and expires_at has not passed. The overloads differ
 * only in the access_token they send: the one-argument form repeats the input token, the
 * three-argument form sends app id and secret joined by a pipe. Each call takes a new client from
 * IHttpClientFactory.
 */
using BRILATIA.Framework.Social.Entities;
using BRILATIA.Framework.Social.Facebook.Entities;
using BRILATIA.Framework.Social.Facebook.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

#nullable enable
namespace BRILATIA.Framework.Social.Facebook
{
    public class FacebookProfileService : IFacebookProfileService
    {
        /// <summary>
        /// {0} appears twice, so the single input token fills both query parameters.
        /// </summary>
        private const string FACEBOOK_APITOKENINFO_ENDPOINT = "https://graph.facebook.com/debug_token?access_token={0}&input_token={0}";
        /// <summary>
        /// {1}|{2} joins app id and secret into the app access token that authorizes the debug
        /// call.
        /// </summary>
        private const string FACEBOOK_APITOKENINFO_V2_ENDPOINT = "https://graph.facebook.com/debug_token?input_token={0}&access_token={1}|{2}";
        private const string FACEBOOK_USERDETAIL_ENDPOINT = "https://graph.facebook.com/me?fields=first_name,last_name,email&access_token={0}";

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            AllowTrailingCommas = true
        };

        public FacebookProfileService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<bool> ValidateTokenAsync(string token)
        {
            bool valid = true;

            HttpClient httpClient = _httpClientFactory.CreateClient();
            var uri = string.Format(FACEBOOK_APITOKENINFO_ENDPOINT, token);

            var response = await httpClient.GetAsync(uri);
            var content = await response.Content.ReadAsStringAsync();

            JObject parsedObject = JObject.Parse(content);
            var data = parsedObject["data"];

            // The data JToken is written back to JSON text by interpolation so System.Text.Json
            // can bind it with the trailing-comma options.
            var responseData = JsonSerializer.Deserialize<FacebookApiTokenInfo>($"{data}", _options);

            if (!responseData.IsValid)
            {
                valid = false;
            }

            DateTime now = DateTime.Now.ToUniversalTime();
            DateTime expiration = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(responseData.ExpiresAt)).DateTime;

            // Both checks always run and either can clear valid: is_valid true with expires_at 100
            // seconds ago still returns false.
            if (now > expiration)
            {
                valid = false;
            }

            return valid;
        }

        public async Task<bool> ValidateTokenAsync(string token, string facebookAppId, string facebookAppSecret)
        {
            bool valid = true;

            HttpClient httpClient = _httpClientFactory.CreateClient();
            var uri = string.Format(FACEBOOK_APITOKENINFO_V2_ENDPOINT, token, facebookAppId,
                facebookAppSecret);

            var response = await httpClient.GetAsync(uri);
            // Unlike the one-argument overload, an error status here throws HttpRequestException
            // before any parsing.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();

            JObject parsedObject = JObject.Parse(content);
            var data = parsedObject["data"];

            // Bound without _options, so trailing commas are not accepted in this path.
            var responseData = JsonSerializer.Deserialize<FacebookApiTokenInfo>($"{data}");

            if (!responseData.IsValid)
            {
                valid = false;
            }

            DateTime now = DateTime.Now.ToUniversalTime();
            DateTime expiration = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(responseData.ExpiresAt)).DateTime;

            if (now > expiration)
            {
                valid = false;
            }

            return valid;
        }

        public async Task<SocialUser?> GetUserDetailsFromTokenAsync(string token)
        {
            HttpClient httpClient = _httpClientFactory.CreateClient();
            // The fields query limits the me response to first name, last name and email.
            var uri = string.Format(FACEBOOK_USERDETAIL_ENDPOINT, token);

            var response = await httpClient.GetAsync(uri);

            // A rejected token gives null rather than an exception.
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            var content = await response.Content.ReadAsStringAsync();

            var userInfo = JsonSerializer.Deserialize<FacebookProviderUserDetails>(content, _options);

            SocialUser socialUser = new()
            {
                FirstName = userInfo.FirstName,
                LastName = userInfo.LastName,
                Email = userInfo.Email,
                SocialId = userInfo.Id,
                Provider = "facebook"
            };

            return socialUser;
        }

        /// <summary>
        /// Not supported for Facebook; the one- and three-argument overloads do the validation.
        /// </summary>
        public Task<bool> ValidateTokenAsync(string token, string clientId)
        {
            throw new NotSupportedException();
        }
    }
}
