/*
 * Gives the other services Refit clients that all share one named HttpClient, so a single
 * Authorization and X-Version header set applies to every API interface. The constructor loads the
 * stored token from SecureStorage under "authToken" and sets those headers only when a token
 * exists. UpdateAuthToken reloads the token later, for example after a sign-in, and re-applies the
 * headers. GetAuthTokenAsync returns null when nothing is stored or reading fails.
 */
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Services.Interfaces;

using Microsoft.AppCenter.Crashes;

using Refit;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

using Xamarin.Essentials;

namespace RennoVik.App.Services.Helpers
{
    public class AuthenticatedService : IAuthenticatedService
    {
        HttpClient _client;
        ICurrentConfiguration _currentConfiguration;

        public AuthenticatedService(IHttpClientFactory httpClientFactory, ICurrentConfiguration currentConfiguration)
        {
            // Same client name as the token requests in the account service, so both are built
            // from one named client configuration.
            this._client = httpClientFactory.CreateClient("AguasClient");
            this._currentConfiguration = currentConfiguration;
            // The constructor cannot await, so the token is read synchronously through
            // GetAuthToken, and the constructor blocks until secure storage answers.
            var token = this.GetAuthToken();
            if (token != null)
            {
                this._client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
                this._client.DefaultRequestHeaders.Add("X-Version", this._currentConfiguration.ApiVersion);
            }
            this._currentConfiguration = currentConfiguration;
        }

        public T GetRestService<T>()
        {
            // Each call builds a new Refit proxy over the same HttpClient, so headers changed
            // later by UpdateAuthToken also apply to proxies created earlier.
            return RestService.For<T>(this._client);
        }

        private TokenModel GetAuthToken()
        {
            // The async read runs on a thread-pool task and its Result is awaited by blocking; any
            // exception is already caught inside GetAuthTokenAsync, so this returns null rather
            // than throwing.
            return Task.Run(async () =>
            { 
                var authToken = await this.GetAuthTokenAsync();
                return authToken;
            }).Result;
        }

        public async Task UpdateAuthToken()
        {
            var authToken = await this.GetAuthTokenAsync();
            // With no stored token the current headers are left as they are, including any bearer
            // value set earlier.
            if (authToken != null)
            {
                this._client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken.AccessToken);
                this._client.DefaultRequestHeaders.Add("X-Version", this._currentConfiguration.ApiVersion);
            }
        }

        private async Task<TokenModel> GetAuthTokenAsync()
        {
            try
            {
                // A missing key gives null and so no token. A stored value that fails to
                // deserialize is reported to crash tracking and also gives null.
                var strToken = await SecureStorage.GetAsync("authToken");
                if (strToken != null)
                {
                    return JsonSerializer.Deserialize<TokenModel>(strToken);
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
