/*
 * Implements the notification interface as a Refit client: searching, updating state, marking all
 * as read, and deleting. Each call packs the CancellationToken and one argument into an array in
 * interface order. It resolves the request function from IRequestBuilder by name and parameter
 * types, runs it on Client, and casts the result to OperationResult. Search and DeleteNotification
 * take the same filter type, so their keys differ only in name. Each operation is implemented
 * twice, publicly and explicitly, with matching bodies.
 */
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using global::RennoVik.Core.Entities.Extensions;
    using global::RennoVik.Core.Entities.Filters;
    using global::RennoVik.Core.Entities.Notification;
    using global::BRILATIA.Framework.Libreria.Comun;

    partial class Generated
    {
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::RennoVik.App.ServicesRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    partial class RennoVikAppServicesApiDefinitionsINotificationApiDefinition : global::RennoVik.App.Services.ApiDefinitions.INotificationApiDefinition
    {
        /// <summary>
        /// Shared builder for all four operations; each lookup key is the method name paired with
        /// the exact Type array passed alongside it.
        /// </summary>
        private readonly IRequestBuilder requestBuilder;

        /// <inheritdoc />
        public HttpClient Client { get; }

        /// <inheritdoc />
        public RennoVikAppServicesApiDefinitionsINotificationApiDefinition(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Only stores its arguments; all notification requests go out through this one
            // HttpClient.
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.Extensions.MelvanixMensajeExtension>>> Search(CancellationToken ct, NotificacionFiltro filtro)
        {
            // The filter sits at index 1 and the result is a list wrapped in OperationResult. The
            // cast names that full generic type, so the interface return type must match it
            // exactly.
            var arguments = new object[] { ct, filtro };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.Extensions.MelvanixMensajeExtension>>>)requestBuilder.BuildRestResultFuncForMethod("Search", new Type[] { typeof(CancellationToken), typeof(NotificacionFiltro) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> StateUpdate(CancellationToken ct, NotificacionEstadoActualizar model)
        {
            // The state-update model is at index 1; the call reports its outcome as
            // OperationResult of bool.
            var arguments = new object[] { ct, model };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("StateUpdate", new Type[] { typeof(CancellationToken), typeof(NotificacionEstadoActualizar) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> MarkAllAsRead(CancellationToken ct, int userId)
        {
            // The int userId is boxed into the array; for a userId of 15, slot 1 holds a boxed
            // Int32, which pairs with typeof(int) in the key.
            var arguments = new object[] { ct, userId };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }

        /// <inheritdoc />
        public Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> DeleteNotification(CancellationToken ct, NotificacionFiltro filtro)
        {
            // This call has the same parameter types as Search, but the DeleteNotification name
            // gives it its own key, and it returns OperationResult of bool instead of a list.
            var arguments = new object[] { ct, filtro };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("DeleteNotification", new Type[] { typeof(CancellationToken), typeof(NotificacionFiltro) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.Extensions.MelvanixMensajeExtension>>> global::RennoVik.App.Services.ApiDefinitions.INotificationApiDefinition.Search(CancellationToken ct, NotificacionFiltro filtro)
        {
            // Explicit interface version of Search, with the same filter position and list cast.
            var arguments = new object[] { ct, filtro };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<System.Collections.Generic.List<RennoVik.Core.Entities.Extensions.MelvanixMensajeExtension>>>)requestBuilder.BuildRestResultFuncForMethod("Search", new Type[] { typeof(CancellationToken), typeof(NotificacionFiltro) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.INotificationApiDefinition.StateUpdate(CancellationToken ct, NotificacionEstadoActualizar model)
        {
            // Mirrors the public StateUpdate; the model type in the key has to match the interface
            // parameter.
            var arguments = new object[] { ct, model };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("StateUpdate", new Type[] { typeof(CancellationToken), typeof(NotificacionEstadoActualizar) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.INotificationApiDefinition.MarkAllAsRead(CancellationToken ct, int userId)
        {
            // Repeats the MarkAllAsRead lookup, keeping the boxed int and typeof(int) paired.
            var arguments = new object[] { ct, userId };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", new Type[] { typeof(CancellationToken), typeof(int) })(Client, arguments));
        }

        /// <inheritdoc />
        Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>> global::RennoVik.App.Services.ApiDefinitions.INotificationApiDefinition.DeleteNotification(CancellationToken ct, NotificacionFiltro filtro)
        {
            // Same key as the public DeleteNotification, so both entry points share one request
            // function.
            var arguments = new object[] { ct, filtro };
            return ((Task<global::BRILATIA.Framework.Libreria.Comun.OperationResult<bool>>)requestBuilder.BuildRestResultFuncForMethod("DeleteNotification", new Type[] { typeof(CancellationToken), typeof(NotificacionFiltro) })(Client, arguments));
        }
    }
    }
}
