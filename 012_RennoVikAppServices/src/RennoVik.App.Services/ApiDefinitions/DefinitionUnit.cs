/*
 * Refit interface for the operations on a unit. It fetches a unit's debt header and generates its
 * debt balance. It also lists the unit's consumptions, payments and random owners. It covers alias
 * updates, association and disassociation, online invoicing, and registering a credit card or bank
 * account for direct debit. Most routes take the unit as a string path value; GetUnit takes a
 * long.
 */
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Domain.MyUnits;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.ApiDefinitions
{
    public interface IUnitApiDefinition
    {
        [Get("/api/unit/{unit}/debtheader")]
        Task<OperationResult<DebtHeader>> GetDebtHeader(CancellationToken ct, string unit);

        /// <summary>
        /// A POST with only a route value, so generation is requested for the unit named in the
        /// path.
        /// </summary>
        [Post("/api/unit/{unit}/debtbalance/generate")]
        Task<OperationResult<DebtBalanceResponseModel>> PostGenerateDebtBalance(CancellationToken ct, string unit);

        [Get("/api/unit/{unit}/consumptions")]
        Task<OperationResult<List<ConsumptionModel>>> GetConsumption(CancellationToken ct, string unit);

        /// <summary>
        /// Several units can be enrolled in one call, as a list of strings inside an
        /// OperationRequest.
        /// </summary>
        [Post("/api/unit/onlineinvoice/associate")]
        Task<OperationResult<RespuestaGenerica>> PostAssociateToOnlineInvoice(CancellationToken ct, OperationRequest<List<string>> unit);

        /// <summary>
        /// This route and the bank-account one sit under /api/directdebit, not /api/unit.
        /// </summary>
        [Post("/api/directdebit/creditcard")]
        Task<OperationResult<bool>> AddCreditCard(CancellationToken ct, CreditCard creditCard);

        [Post("/api/directdebit/bankaccount")]
        Task<OperationResult<bool>> AddBankAccount(CancellationToken ct, BankAccount bankaccount);

        /// <summary>
        /// unit is a long here, where the other unit routes take a string.
        /// </summary>
        [Get("/api/unit/{unit}/getunit")]
        Task<OperationResult<Unit>> GetUnit(CancellationToken ct, long unit);

        [Post("/api/unit/update")]
        Task<OperationResult<RespuestaGenerica>> PostUpdateAlias(CancellationToken ct, Unit unit);

        [Post("/api/unit/disassociate")]
        Task<OperationResult<RespuestaGenerica>> DisassociateUnit(CancellationToken ct, OperationRequest<List<string>> unit);

        /// <summary>
        /// Association sends a single UnitAssociation, while disassociation above sends a list of
        /// unit strings.
        /// </summary>
        [Post("/api/unit/associate")]
        Task<OperationResult<RespuestaGenerica>> AssociateUnit(CancellationToken ct, OperationRequest<UnitAssociation> unit);

        [Get("/api/unit/{unit}/randomowners")]
        Task<OperationResult<List<string>>> GetRandomOwners(CancellationToken ct, string unit);

        [Get("/api/unit/{unit}/payments")]
        Task<OperationResult<List<PaymentModel>>> GetPayments(CancellationToken ct, string unit);
    }
}
