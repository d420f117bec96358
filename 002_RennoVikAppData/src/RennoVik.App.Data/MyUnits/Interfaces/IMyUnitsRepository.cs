/*
 * Contract for a client's units: a paged, filtered list, single-unit lookup, debt header and debt
 * balance generation, consumption and payment history, alias updates, association and
 * disassociation, online invoice enrollment, and adding credit cards or bank accounts.
 */
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Domain.MyUnits;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.MyUnits.Interfaces
{
    public interface IMyUnitsRepository
    {
        /// <summary>
        /// The only member returning PagedResult rather than OperationResult; BaseRepository judges
        /// success for that type by Rows, and a failure carries a single Message instead of lists
        /// of errors and messages.
        /// </summary>
        Task<PagedResult<Unit>> GetMyUnitsAsync(CancellationToken ct, ClientUnitFilter filter);
        Task<OperationResult<DebtHeader>> GetDebtHeaderAsync(CancellationToken ct, string unit);
        Task<OperationResult<DebtBalanceResponseModel>> PostGenerateDebtBalanceAsync(CancellationToken ct, string unit);
        Task<OperationResult<List<ConsumptionModel>>> GetConsumptionAsync(CancellationToken ct, string unit);
        /// <summary>
        /// Takes a list of unit identifiers inside an OperationRequest, like PostDisassociateAsync,
        /// so several units can be sent in one call.
        /// </summary>
        Task<OperationResult<RespuestaGenerica>> GetAssociateToOnlineInvoiceAsync(CancellationToken ct, OperationRequest<List<string>> unit);
        Task<OperationResult<bool>> AddCreditCardAsync(CancellationToken ct, CreditCard creditCard);
        Task<OperationResult<bool>> AddBankAccountAsync(CancellationToken ct, BankAccount bankaccount);
        /// <summary>
        /// Identifies the unit by a long here, while most other members take it as a string.
        /// </summary>
        Task<OperationResult<Unit>> GetUnitAsync(CancellationToken ct, long unit);
        Task<OperationResult<RespuestaGenerica>> PostUpdateAliasAsync(CancellationToken ct, Unit unit);
        Task<OperationResult<RespuestaGenerica>> PostDisassociateAsync(CancellationToken ct, OperationRequest<List<string>> unit);

        /// <summary>
        /// Metodo que devuelve los propietarios de una unidad
        /// </summary>
        Task<OperationResult<List<string>>> GetRandomOwnersAsync(CancellationToken ct, string unit);

        /// <summary>
        /// Metodo que asocia una unidad al cliente
        /// </summary>
        Task<OperationResult<RespuestaGenerica>> PostAssociateUnitAsync(CancellationToken ct, OperationRequest<UnitAssociation> unit);

        /// <summary>
        /// GetPayments
        /// </summary>
        Task<OperationResult<List<PaymentModel>>> GetPaymentsAsync(CancellationToken ct, string unit);
    }
}
