/*
 * Gives the app its unit operations by forwarding each call, with its token, to the injected units
 * service and passing the reply through the inherited HandleResponse. These cover listing and
 * loading units, debt, consumption and payments, alias and association changes, and adding cards
 * or bank accounts. The only state kept is the service reference, and nothing is cached, so every
 * call reaches the service.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Domain.MyUnits;
using RennoVik.App.Services.MyUnits.Interfaces;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.MyUnits
{
    public class MyUnitsRepository : BaseRepository, IMyUnitsRepository
    {
        /// <summary>
        /// Set once by the constructor and shared by every method.
        /// </summary>
        IMyUnitsService _myUnitsService;
        public MyUnitsRepository(IMyUnitsService myUnitsService)
        {
            _myUnitsService = myUnitsService;
        }

        /// <summary>
        /// Returns a PagedResult rather than an OperationResult; the filter is passed to the
        /// service unchanged.
        /// </summary>
        public async Task<PagedResult<Unit>> GetMyUnitsAsync(CancellationToken ct, ClientUnitFilter filter)
        {
            var response = await _myUnitsService.GetMyUnitsAsync(ct, filter);
            return HandleResponse(response);
        }

        /// <summary>
        /// Unit identifiers are strings here, while GetUnitAsync takes a long.
        /// </summary>
        public async Task<OperationResult<DebtHeader>> GetDebtHeaderAsync(CancellationToken ct, string unit)
        {
            var response = await _myUnitsService.GetDebtHeaderAsync(ct, unit);
            return HandleResponse(response);
        }

        public async Task<OperationResult<DebtBalanceResponseModel>> PostGenerateDebtBalanceAsync(CancellationToken ct, string unit)
        {
            var response = await _myUnitsService.PostGenerateDebtBalanceAsync(ct, unit);
            return HandleResponse(response);
        }

        public async Task<OperationResult<List<ConsumptionModel>>> GetConsumptionAsync(CancellationToken ct, string unit)
        {
            var response = await _myUnitsService.GetConsumptionAsync(ct, unit);
            return HandleResponse(response);
        }

        /// <summary>
        /// Despite the Get prefix, it takes a request wrapping a list of unit identifiers, so
        /// several units go in one call; PostDisassociateAsync uses the same wrapper type.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> GetAssociateToOnlineInvoiceAsync(CancellationToken ct, OperationRequest<List<string>> unit)
        {
            var response = await _myUnitsService.GetAssociateToOnlineInvoiceAsync(ct, unit);
            return HandleResponse(response);
        }

        /// <summary>
        /// Card and bank account additions report only a bool inside the OperationResult.
        /// </summary>
        public async Task<OperationResult<bool>> AddCreditCardAsync(CancellationToken ct, CreditCard creditCard)
        {
            var response = await _myUnitsService.AddCreditCardAsync(ct, creditCard);
            return HandleResponse(response);
        }

        public async Task<OperationResult<bool>> AddBankAccountAsync(CancellationToken ct, BankAccount bankaccount)
        {
            var response = await _myUnitsService.AddBankAccountAsync(ct, bankaccount);
            return HandleResponse(response);
        }

        /// <summary>
        /// Takes the numeric identifier and returns a single Unit.
        /// </summary>
        public async Task<OperationResult<Unit>> GetUnitAsync(CancellationToken ct, long unit)
        {
            var response = await _myUnitsService.GetUnitAsync(ct, unit);
            return HandleResponse(response);
        }

        /// <summary>
        /// The whole Unit object is sent, not just its alias.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> PostUpdateAliasAsync(CancellationToken ct, Unit unit)
        {
            var response = await _myUnitsService.PostUpdateAliasAsync(ct, unit);
            return HandleResponse(response);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostDisassociateAsync(CancellationToken ct, OperationRequest<List<string>> unit)
        {
            var response = await _myUnitsService.PostDisassociateAsync(ct, unit);
            return HandleResponse(response);
        }

        public async Task<OperationResult<List<string>>> GetRandomOwnersAsync(CancellationToken ct, string unit)
        {
            var response = await _myUnitsService.GetRandomOwnersAsync(ct, unit);
            return HandleResponse(response);
        }

        /// <summary>
        /// Association takes a request wrapping a UnitAssociation rather than a plain list of
        /// identifiers.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> PostAssociateUnitAsync(CancellationToken ct, OperationRequest<UnitAssociation> unit)
        {
            var response = await _myUnitsService.PostAssociateUnitAsync(ct, unit);
            return HandleResponse(response);
        }

        public async Task<OperationResult<List<PaymentModel>>> GetPaymentsAsync(CancellationToken ct, string unit)
        {
            var response = await _myUnitsService.GetPaymentsAsync(ct, unit);
            return HandleResponse(response);
        }
    }
}
