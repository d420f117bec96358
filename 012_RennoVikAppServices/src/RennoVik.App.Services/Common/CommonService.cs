/*
 * Fetches phone types and credit card networks from the API. Each call asks IAuthenticatedService
 * for an ICommonApiDefinition client, awaits it with the caller's cancellation token and returns
 * the OperationResult unchanged.
 */
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Common.Interfaces;
using RennoVik.App.Services.Interfaces;
using RennoVik.Core.Entities;
using BRILATIA.Framework.Libreria.Comun;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Common
{
    public class CommonService : ICommonService
    {
        IAuthenticatedService _apiService;
        public CommonService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<OperationResult<List<PhoneType>>> GetPhoneTypesAsync(CancellationToken ct)
        {
            // There is no try/catch, so transport errors and cancellation reach the caller as
            // exceptions.
            return await this._apiService.GetRestService<ICommonApiDefinition>().GetPhoneTypes(ct);
        }

        public async Task<OperationResult<List<CreditCardNetwork>>> GetCreditCardNetworkAsync(CancellationToken ct)
        {
            return await this._apiService.GetRestService<ICommonApiDefinition>().GetCreditCardNetwork(ct);
        }
    }
}
