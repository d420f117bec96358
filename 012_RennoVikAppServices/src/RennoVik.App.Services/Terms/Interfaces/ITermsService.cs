/*
 * Declares one cancellable asynchronous call that returns the terms as a string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Services.Terms.Interfaces
{
    public interface ITermsService
    {
        Task<string> GetTermsAsync(CancellationToken ct);
    }
}
