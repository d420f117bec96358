/*
 * Implements the shopping-cart interface as a Refit client. It reads the cart, adds or removes
 * entries, clears the cart, and posts a payout. Each call builds an object array in the
 * interface's parameter order, sometimes boxing long or int values. It then resolves the request
 * function from IRequestBuilder by name and exact Type array, invokes it on Client, and casts the
 * result to the declared OperationResult task. Public and explicit interface bodies are duplicated
 * with identical keys.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.App.Domain.ShoppingCart;
    using global::RennoVik.Core.Entities;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsIShoppingCartApiDefinition : global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition
    {
        /// <summary>
        /// This builder is shared by every cart operation; argument positions in each array have to
        /// line up with the Type array passed next to them.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsIShoppingCartApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Only stores its arguments; every cart request uses this one HttpClient.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<ShoppingCartModel>> GetShoppingCart(CancellationToken ct)
        {
            // Only the token is passed; the cart model comes back inside OperationResult.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<ShoppingCartModel>>)requestBuilder.BuildRestResultFuncForMethod("GetShoppingCart", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>> AddShoppingCart(CancellationToken ct, long unit, string invoice)
        {
            // This is the only three-slot array in this class. For a unit of 42 and an invoice
            // string, index 0 holds the token, index 1 a boxed Int64 with the value 42, and index
            // 2 the invoice, matching the parameter order.
            var arguments = new object[] { ct, unit, invoice };
            // The Type array lists typeof(long) and then typeof(string), in that order. Declaring
            // the unit as int on the interface, or swapping the order, would stop this key from
            // matching.
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>>)requestBuilder.BuildRestResultFuncForMethod("AddShoppingCart", new Type[] { typeof(CancellationToken), typeof(long), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>> RemoveShoppingCart(CancellationToken ct, string invoice)
        {
            // Removing an entry needs only the invoice string, at index 1. The response type is
            // the same ShopCartResponse that AddShoppingCart returns.
            var arguments = new object[] { ct, invoice };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>>)requestBuilder.BuildRestResultFuncForMethod("RemoveShoppingCart", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> RemoveAllShoppingCart(CancellationToken ct)
        {
            // Takes only the token and reports success as OperationResult of bool instead of a
            // cart response.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("RemoveAllShoppingCart", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.PayoutResponse>> PostPayout(CancellationToken ct, int transactionId)
        {
            // The transaction id is an int boxed at index 1, paired with typeof(int) in the key;
            // the payout result comes back inside OperationResult.
            var arguments = new object[] { ct, transactionId };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.PayoutResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostPayout", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<ShoppingCartModel>> global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition.GetShoppingCart(CancellationToken ct)
        {
            // Explicit interface version of GetShoppingCart, with the same single-token key.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<ShoppingCartModel>>)requestBuilder.BuildRestResultFuncForMethod("GetShoppingCart", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>> global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition.AddShoppingCart(CancellationToken ct, long unit, string invoice)
        {
            // Mirrors AddShoppingCart: the same three slots and the same long-then-string Type
            // array.
            var arguments = new object[] { ct, unit, invoice };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>>)requestBuilder.BuildRestResultFuncForMethod("AddShoppingCart", new Type[] { typeof(CancellationToken), typeof(long), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>> global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition.RemoveShoppingCart(CancellationToken ct, string invoice)
        {
            // Repeats the RemoveShoppingCart lookup with the invoice at index 1.
            var arguments = new object[] { ct, invoice };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.ShopCartResponse>>)requestBuilder.BuildRestResultFuncForMethod("RemoveShoppingCart", new Type[] { typeof(CancellationToken), typeof(string) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition.RemoveAllShoppingCart(CancellationToken ct)
        {
            // Same key as the public RemoveAllShoppingCart, so interface callers get the same
            // result.
            var arguments = new object[] { ct };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("RemoveAllShoppingCart", new Type[] { typeof(CancellationToken) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.PayoutResponse>> global::RennoVik.App.Services.ApiDefinitions.IShoppingCartApiDefinition.PostPayout(CancellationToken ct, int transactionId)
        {
            // Mirrors PostPayout, keeping the boxed int and typeof(int) paired.
            var arguments = new object[] { ct, transactionId };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<RennoVik.Core.Entities.PayoutResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostPayout", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }
    }
    }
}
