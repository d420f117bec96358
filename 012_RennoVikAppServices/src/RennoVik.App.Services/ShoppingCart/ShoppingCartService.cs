/*
 * Manages the API-side shopping cart: reading it, adding or removing invoices, clearing it and
 * posting a payout. Each call takes a REST client from IAuthenticatedService, and only
 * GetShoppingCartAsync can refresh the auth token first.
 */
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.ShoppingCart.Interfaces;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ShoppingCart
{
    public class ShoppingCartService : IShoppingCartService
    {
        IAuthenticatedService _apiService;
        public ShoppingCartService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<ShoppingCartModel>> GetShoppingCartAsync(CancellationToken ct, bool updateAuthClient = false)
        {
            // With updateAuthClient true, UpdateAuthToken finishes before GetRestService is
            // called, so the client is obtained after the refresh; the default false skips it.
            if (updateAuthClient)
            {
                await this._apiService.UpdateAuthToken();
            }
            return await this._apiService.GetRestService<IShoppingCartApiDefinition>().GetShoppingCart(ct);
        }

        public async Task<OperationResult<ShopCartResponse>> AddShoppingCartAsync(CancellationToken ct, long unit, string invoice)
        {
            // Adding takes both the unit and the invoice; removal below needs only the invoice.
            return await this._apiService.GetRestService<IShoppingCartApiDefinition>().AddShoppingCart(ct, unit, invoice);
        }

        public async Task<OperationResult<ShopCartResponse>> RemoveShoppingCartAsync(CancellationToken ct, string invoice)
        {
            return await this._apiService.GetRestService<IShoppingCartApiDefinition>().RemoveShoppingCart(ct, invoice);
        }

        public async Task<OperationResult<bool>> RemoveAllShoppingCartAsync(CancellationToken ct)
        {
            // Clears the whole cart in one call and returns a bool result rather than a
            // ShopCartResponse.
            return await this._apiService.GetRestService<IShoppingCartApiDefinition>().RemoveAllShoppingCart(ct);
        }

        public async Task<OperationResult<PayoutResponse>> PostPayoutAsync(CancellationToken ct, int transactionId)
        {
            return await this._apiService.GetRestService<IShoppingCartApiDefinition>().PostPayout(ct, transactionId);
        }
    }
}
