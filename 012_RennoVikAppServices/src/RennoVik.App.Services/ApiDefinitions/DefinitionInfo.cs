/*
 * Refit interface for server information: terms and conditions, an out-of-service notice, the API
 * version and the latest mobile app configuration.
 */
using RennoVik.Api.Internal.Entities;
using RennoVik.App.Domain.Configuration;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IInfoApiDefinition
    {
        /// <summary>
        /// It returns Task&lt;string&gt; with no OperationResult wrapper, so Refit hands back the
        /// response body as a plain string.
        /// </summary>
        [Get("/api/info/TermsAndConditions")]
        Task<string> GetTerms(CancellationToken ct);

        [Get("/api/info/outofservice")]
        Task<OperationResult<OutOfServiceResponse>> GetOutOfService(CancellationToken ct);

        [Get("/api/status/version")]
        Task<OperationResult<string>> GetApiVersion(CancellationToken ct);
        [Get("/api/status/mobileversion")]
        Task<OperationResult<MobileConfig>> GetAppLastVersion(CancellationToken ct);
    }
}
