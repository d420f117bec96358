/*
 * Fetches the terms text from the API through an IInfoApiDefinition client from
 * IAuthenticatedService.
 */
using RennoVik.App.Services.ApiDefinitions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.Services.Terms.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Terms
{
    public class TermsService : ITermsService
    {
        IAuthenticatedService _apiService;
        public TermsService(IAuthenticatedService apiService)
        {
            this._apiService = apiService;
        }

        public async Task<string> GetTermsAsync(CancellationToken ct)
        {
            // Returns a bare string, not an OperationResult, so there is no success flag to check.
            return await this._apiService.GetRestService<IInfoApiDefinition>().GetTerms(ct);
        }
    }
}
