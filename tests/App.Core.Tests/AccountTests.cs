/*
 * Checks how the login state is worked out from a stored user and a stored token while the network
 * is off, and where the token ends up in secure storage. Each case starts from the Core base, so
 * storage is empty and every HTTP call is recorded.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.DTOs;
using Xamarin.Essentials;
using Xunit;

namespace App.Core.Tests
{
    public class AccountTests : Core
    {
        [Theory]
        [InlineData(false, null, LoginStateEnum.NotLogged)]
        [InlineData(false, 24, LoginStateEnum.AnonymousLogged)]
        [InlineData(true, 24, LoginStateEnum.Logged)]
        [InlineData(true, 1, LoginStateEnum.NotLogged)] // expires within 3 h: the refresh can't reach the API, so the user is logged off
        public async Task GetLoginState_follows_the_stored_user_and_token(bool userStored, int? tokenHoursLeft, LoginStateEnum expected)
        {
            // With no network, a token close to expiry cannot be refreshed, which is what turns
            // the fourth case into NotLogged.
            Connectivity.NetworkAccess = NetworkAccess.None;
            // A null hours value stores no token at all, and the first case expects that to read
            // as NotLogged.
            if (tokenHoursLeft.HasValue)
            {
                Get<ISecureStorageService>().SetAuthToken(new TokenDTO { AccessToken = "token", ExpiresAt = DateTime.Now.AddHours(tokenHoursLeft.Value) });
            }
            if (userStored)
            {
                // A token without a stored user gives AnonymousLogged, and a token with a user
                // gives Logged, unless the token is within the window of the fourth case.
                Get<IAccountRepository>().ActualUser = new User { UserId = 7, Name = "Ana" };
            }

            Assert.Equal(expected, await Get<GetLoginState>().Invoke(CancellationToken.None));
            // In every case no request reaches the recording handler, so the state is decided from
            // storage alone.
            Assert.Empty(Api.Requests);
        }

        [Fact]
        public async Task The_token_is_kept_as_json_under_authToken_where_the_API_client_reads_it()
        {
            var expiresAt = DateTime.Now.AddDays(1);
            Get<ISecureStorageService>().SetAuthToken(new TokenDTO { AccessToken = "abc", ExpiresIn = 86400, ExpiresAt = expiresAt });

            // Reads the raw entry under "authToken" rather than going through the service, so the
            // JSON shape that the API client reads is checked directly.
            var stored = JsonSerializer.Deserialize<TokenModel>(await SecureStorage.GetAsync("authToken"));

            Assert.Equal("abc", stored.AccessToken);
            Assert.Equal(expiresAt, stored.ExpiresAt);
            // The same token is read back through the service, confirming the round trip.
            Assert.Equal("abc", (await Get<ISecureStorageService>().GetAuthTokenAsync()).AccessToken);
        }
    }
}
