/*
 * Fetches the detail of a public claim from the claim repository for the given request model and
 * returns its OperationResult. Errors are not sent to a logger here. Any exception other than
 * cancellation becomes an OperationResult constructed from the exception's message, with no alert
 * and no crash report.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.Claim.Interfaces;
using RennoVik.App.Domain.Claims;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Claim
{
    public class GetPublicClaimDetail
    {
        private IClaimRepository _claimRepository;
        private IAccountRepository _accountRepository;

        public GetPublicClaimDetail(IClaimRepository claimRepository, IAccountRepository accountRepository)
        {
            _claimRepository = claimRepository;
            _accountRepository = accountRepository;
        }

        public async Task<OperationResult<PublicClaimModel>> Invoke(CancellationToken ct, PublicClaimDetailRequestModel publicClaim)
        {
            try
            {
                return await _claimRepository.GetPublicClaimDetailAsync(ct, publicClaim);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                return new OperationResult<PublicClaimModel>(ex.Message);
            }
        }
    }
}
