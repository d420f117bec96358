/*
 * Declares asynchronous shopping-cart operations (reading the cart, adding or removing an invoice,
 * clearing it, and posting a payout for a transaction), with each result wrapped in an
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.Services.ShoppingCart.Interfaces
{
    public interface IShoppingCartService
    {
        /// <summary>
        /// Callers that omit updateAuthClient pass false.
        /// </summary>
        Task<OperationResult<ShoppingCartModel>> GetShoppingCartAsync(CancellationToken ct, bool updateAuthClient = false);
        Task<OperationResult<ShopCartResponse>> AddShoppingCartAsync(CancellationToken ct, long unit, string invoice);
        Task<OperationResult<ShopCartResponse>> RemoveShoppingCartAsync(CancellationToken ct, string invoice);
        /// <summary>
        /// Unlike the add and remove calls, this reports only a bool outcome.
        /// </summary>
        Task<OperationResult<bool>> RemoveAllShoppingCartAsync(CancellationToken ct);
        Task<OperationResult<PayoutResponse>> PostPayoutAsync(CancellationToken ct, int transactionId);
    }
}
