/*
 * Returns the terms text from the injected terms service as a plain string, with no
 * OperationResult wrapper and no HandleResponse step, even though the class derives from
 * BaseRepository.
 */
using RennoVik.App.Data.Base;
using RennoVik.App.Data.Terms.Interfaces;
using RennoVik.App.Services.Terms.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Terms
{
    public class TermsRepository : BaseRepository, ITermsRepository
    {
        ITermsService _termsService;
        public TermsRepository(ITermsService termsService)
        {
            _termsService = termsService;
        }

        public async Task<string> GetTermsAsync(CancellationToken ct)
        {
            return await _termsService.GetTermsAsync(ct);
        }
    }
}
