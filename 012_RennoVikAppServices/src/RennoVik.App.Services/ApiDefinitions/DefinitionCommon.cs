/*
 * Refit interface for two lookup lists used by forms: phone types and credit card networks.
 */
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface ICommonApiDefinition
    {
        [Get("/api/common/phonetypes")]
        Task<OperationResult<List<PhoneType>>> GetPhoneTypes(CancellationToken ct);

        [Get("/api/common/creditcardnetwork")]
        Task<OperationResult<List<CreditCardNetwork>>> GetCreditCardNetwork(CancellationToken ct);
    }
}
