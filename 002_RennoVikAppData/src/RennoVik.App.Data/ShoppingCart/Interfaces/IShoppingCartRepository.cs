using RennoVik.App.Domain.ShoppingCart;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.ShoppingCart.Interfaces
{
    /// <summary>
    /// Adding needs both the unit, as a long, and the invoice, but removal needs only the invoice
    /// string. PostPayoutAsync takes an int transactionId.
    /// </summary>
    public interface IShoppingCartRepository
    {
        /// <summary>
        /// Metodo que permite obtener el carrito de compras
        /// </summary>
        Task<OperationResult<ShoppingCartModel>> GetShoppingCartAsync(CancellationToken ct, bool updateAuthClient = false);

        /// <summary>
        /// Metodo que permite agregar al carrito
        /// </summary>
        Task<OperationResult<ShopCartResponse>> AddShoppingCartAsync(CancellationToken ct, long unit , string invoice);

        /// <summary>
        /// Metodo que permite remover del carrito
        /// </summary>
        Task<OperationResult<ShopCartResponse>> RemoveShoppingCartAsync(CancellationToken ct, string invoice);

        /// <summary>
        /// Metodo que permite remover todo los item del carrito
        /// </summary>
        Task<OperationResult<bool>> RemoveAllShoppingCartAsync(CancellationToken ct);

        /// <summary>
        /// PostPayout
        /// </summary>
        Task<OperationResult<PayoutResponse>> PostPayoutAsync(CancellationToken ct, int transactionId);
        
        
    }
}
