/*
 * Serves phone types and credit card networks from Akavache's LocalMachine cache, and calls the
 * injected common service only when a key is absent or expired. The cached or fetched response
 * then goes through the inherited HandleResponse. Each entry is keyed by its method's name, so
 * renaming a method starts a fresh cache entry.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.Common.Interfaces;
using RennoVik.App.Services.Common.Interfaces;
using RennoVik.Core.Entities;
using Akavache;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Common
{
    public class CommonRepository : BaseRepository, ICommonRepository
    {
        ICommonService _commonService;
        public CommonRepository(ICommonService commonService)
        {
            _commonService = commonService;
        }

        public async Task<OperationResult<List<PhoneType>>> GetPhoneTypesAsync(CancellationToken ct)
        {
            // Phone types are stored with an absolute expiration seven days after the fetch, so
            // the first call after a week refetches them.
            var response = await BlobCache.LocalMachine.GetOrFetchObject(
                key: nameof(GetPhoneTypesAsync),
                fetchFunc: async () => await _commonService.GetPhoneTypesAsync(ct),
                absoluteExpiration: DateTimeOffset.Now.AddDays(7)
            );
            return HandleResponse(response);
        }

        public async Task<OperationResult<List<CreditCardNetwork>>> GetCreditCardNetworkAsync(CancellationToken ct)
        {
            // No expiration is given, so once fetched, networks stay cached with no time limit.
            var response = await BlobCache.LocalMachine.GetOrFetchObject(
                key: nameof(GetCreditCardNetworkAsync),
                fetchFunc: async () => await _commonService.GetCreditCardNetworkAsync(ct)
            );
            return HandleResponse(response);
        }
    }
}
