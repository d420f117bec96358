/*
 * Contract for fetching terms text as a plain string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Terms.Interfaces
{
    public interface ITermsRepository
    {
        Task<string> GetTermsAsync(CancellationToken ct);
    }
}
