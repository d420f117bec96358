/*
 * Android HTTP handler that prepares each request before the native client sends it. When no
 * Authorization header is set, it adds a Bearer token read from secure storage. On GET requests it
 * works against caching. An IOException from the Java stack is thrown again as
 * TaskCanceledException, so callers handle it like a cancellation or timeout.
 */
using RennoVik.App.Domain.Account;
using Android.Content;
using Android.Telephony;
using AndroidX.AppCompat.App;
using Java.IO;
using Microsoft.AppCenter.Crashes;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Android.Net;
using Xamarin.Essentials;

namespace RennoVik.App.Droid.Implementations
{
    public class CustomAndroidClientHandler : AndroidClientHandler
    {
        public CustomAndroidClientHandler()
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // An Authorization header set by the caller is kept. A null token, from missing or
            // unreadable storage, leaves the request without one.
            if (request.Headers.Authorization == null)
            {
                var token = await GetAuthTokenAsync();
                if (token != null)
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            }


            if (request.Method == HttpMethod.Get)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue() { NoCache = true };
                // A random query value makes each GET URL unique. For example, /items becomes
                // /items?_r=<guid>, and /items?a=1 becomes /items?a=1&_r=<guid>.
                if (!request.RequestUri.AbsoluteUri.Contains("?"))
                {
                    request.RequestUri = new Uri(String.Format("{0}?_r={1}", request.RequestUri, Guid.NewGuid()));
                }
                else
                {
                    request.RequestUri = new Uri(String.Format("{0}&_r={1}", request.RequestUri, Guid.NewGuid()));
                }
            }
            try
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (IOException e)
            {
                // Only the IO message text is carried into the new exception.
                throw new TaskCanceledException(e.Message);
            }
        }

        private async Task<TokenModel> GetAuthTokenAsync()
        {

            try
            {
                // When nothing is stored, deserializing the null string throws. That error, or any
                // bad JSON, is reported to App Center, and the method returns null.
                string tokenJson = await SecureStorage.GetAsync("authToken");
                var autenticationModel = JsonSerializer.Deserialize<TokenModel>(tokenJson);
                return autenticationModel;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
