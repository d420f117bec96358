/*
 * Gateway for unit operations: listing, debt header and balance, consumption, payments, alias
 * update, association and disassociation, card and bank account registration, and owner lookup.
 * Every method fetches a REST client from IAuthenticatedService and awaits one call, passing the
 * cancellation token and argument through. Results are returned as received, and no state is kept
 * besides the injected service.
 */
using RennoVik.App.Domain.Invoice;
using RennoVik.App.Domain.MyUnits;
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.MyUnits.Interfaces;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Filters;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.MyUnits
{
    public class MyUnitsService : IMyUnitsService
    {
        /// <summary>
        /// The only state: set once by the constructor and shared by all calls.
        /// </summary>
        IAuthenticatedService _apiService;
        public MyUnitsService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        /// <summary>
        /// The only method here using IClientApiDefinition, and the only one returning a
        /// PagedResult instead of an OperationResult; the filter is forwarded as given.
        /// </summary>
        public async Task<PagedResult<Unit>> GetMyUnitsAsync(CancellationToken ct, ClientUnitFilter filter)
        {
            return await this._apiService.GetRestService<IClientApiDefinition>().GetMyUnitsFiltered(ct, filter);
        }

        public async Task<OperationResult<DebtHeader>> GetDebtHeaderAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().GetDebtHeader(ct, unit);
        }

        public async Task<OperationResult<DebtBalanceResponseModel>> PostGenerateDebtBalanceAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().PostGenerateDebtBalance(ct, unit);
        }

        public async Task<OperationResult<List<ConsumptionModel>>> GetConsumptionAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().GetConsumption(ct, unit);
        }

        /// <summary>
        /// Despite the Get prefix, this forwards to PostAssociateToOnlineInvoice. The
        /// OperationRequest wraps a list, so several unit identifiers can go in one request.
        /// </summary>
        public async Task<OperationResult<RespuestaGenerica>> GetAssociateToOnlineInvoiceAsync(CancellationToken ct, OperationRequest<List<string>> unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().PostAssociateToOnlineInvoice(ct, unit);
        }

        public async Task<OperationResult<bool>> AddCreditCardAsync(CancellationToken ct, CreditCard creditCard)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().AddCreditCard(ct, creditCard);
        }

        public async Task<OperationResult<bool>> AddBankAccountAsync(CancellationToken ct, BankAccount bankaccount)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().AddBankAccount(ct, bankaccount);
        }

        /// <summary>
        /// Takes the unit as a long, while the other unit lookups here take a string.
        /// </summary>
        public async Task<OperationResult<Unit>> GetUnitAsync(CancellationToken ct, long unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().GetUnit(ct, unit);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostUpdateAliasAsync(CancellationToken ct, Unit unit)
        {
            // Sends the whole Unit object, not only the new alias.
            return await this._apiService.GetRestService<IUnitApiDefinition>().PostUpdateAlias(ct, unit);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostDisassociateAsync(CancellationToken ct, OperationRequest<List<string>> unit)
        {
            // Maps to DisassociateUnit. Like the online-invoice association, it accepts a list of
            // identifiers inside an OperationRequest.
            return await this._apiService.GetRestService<IUnitApiDefinition>().DisassociateUnit(ct, unit);
        }

        public async Task<OperationResult<RespuestaGenerica>> PostAssociateUnitAsync(CancellationToken ct, OperationRequest<UnitAssociation> unit)
        {
            // Maps to AssociateUnit with a single UnitAssociation payload wrapped in an
            // OperationRequest.
            return await this._apiService.GetRestService<IUnitApiDefinition>().AssociateUnit(ct, unit);
        }

        public async Task<OperationResult<List<string>>> GetRandomOwnersAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().GetRandomOwners(ct, unit);
        }

        public async Task<OperationResult<List<PaymentModel>>> GetPaymentsAsync(CancellationToken ct, string unit)
        {
            return await this._apiService.GetRestService<IUnitApiDefinition>().GetPayments(ct, unit);
        }
    }
}
