/*
 * Refit interface for the shopping cart of invoices: read the current cart, add or remove one
 * invoice or clear it all, and pay out a transaction from mobile.
 */
using RennoVik.App.Domain.ShoppingCart;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IShoppingCartApiDefinition
    {
        [Get("/api/shopcart/current")]
        Task<OperationResult<ShoppingCartModel>> GetShoppingCart(CancellationToken ct);

        /// <summary>
        /// Adding and removing use GET with route values; unit is a long here and is written into
        /// the path.
        /// </summary>
        [Get("/api/shopcart/add/{unit}/{invoice}")]
        Task<OperationResult<ShopCartResponse>> AddShoppingCart(CancellationToken ct, long unit, string invoice);

        [Get("/api/shopcart/remove/{invoice}")]
        Task<OperationResult<ShopCartResponse>> RemoveShoppingCart(CancellationToken ct, string invoice);

        [Get("/api/shopcart/removeall")]
        Task<OperationResult<bool>> RemoveAllShoppingCart(CancellationToken ct);

        /// <summary>
        /// transactionId is an int route value, and this POST carries no request model.
        /// </summary>
        [Post("/api/shopcart/payout/{transactionId}/frommobile")]
        Task<OperationResult<PayoutResponse>> PostPayout(CancellationToken ct, int transactionId);
    }
}
