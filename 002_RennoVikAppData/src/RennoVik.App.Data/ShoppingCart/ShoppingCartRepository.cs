/*
 * Reads the shopping cart, adds or removes invoices, clears it and pays out a transaction. Each
 * call is forwarded to the injected cart service, and the reply passes through the inherited
 * HandleResponse. The repository keeps no cart state of its own.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.ShoppingCart.Interfaces;
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.App.Services.ShoppingCart.Interfaces;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.ShoppingCart
{
    public class ShoppingCartRepository : BaseRepository, IShoppingCartRepository
    {
        IShoppingCartService _shoppingCartService;
        public ShoppingCartRepository(IShoppingCartService shoppingCartService)
        {
            _shoppingCartService = shoppingCartService;
        }

        /// <summary>
        /// updateAuthClient defaults to false and is passed to the service unchanged; this class
        /// never reads it.
        /// </summary>
        public async Task<OperationResult<ShoppingCartModel>> GetShoppingCartAsync(CancellationToken ct, bool updateAuthClient = false)
        {
            var response = await _shoppingCartService.GetShoppingCartAsync(ct, updateAuthClient);
            return HandleResponse(response);
        }

        /// <summary>
        /// Adding needs both the numeric unit and the invoice, while RemoveShoppingCartAsync takes
        /// only the invoice.
        /// </summary>
        public async Task<OperationResult<ShopCartResponse>> AddShoppingCartAsync(CancellationToken ct, long unit, string invoice)
        {
            var response = await _shoppingCartService.AddShoppingCartAsync(ct, unit, invoice);
            return HandleResponse(response);
        }

        public async Task<OperationResult<ShopCartResponse>> RemoveShoppingCartAsync(CancellationToken ct, string invoice)
        {
            var response = await _shoppingCartService.RemoveShoppingCartAsync(ct, invoice);
            return HandleResponse(response);
        }

        public async Task<OperationResult<bool>> RemoveAllShoppingCartAsync(CancellationToken ct)
        {
            var response = await _shoppingCartService.RemoveAllShoppingCartAsync(ct);
            return HandleResponse(response);
        }

        /// <summary>
        /// Takes an int transaction id, unlike the long unit id used when adding.
        /// </summary>
        public async Task<OperationResult<PayoutResponse>> PostPayoutAsync(CancellationToken ct, int transactionId)
        {
            var response = await _shoppingCartService.PostPayoutAsync(ct, transactionId);
            return HandleResponse(response);
        }
    }
}
