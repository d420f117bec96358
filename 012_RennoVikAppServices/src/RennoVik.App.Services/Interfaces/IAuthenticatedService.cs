/*
 * Contract for getting a typed REST client and refreshing the auth token it uses.
 */
using System.Threading.Tasks;

namespace RennoVik.App.Services.Interfaces
{
    public interface IAuthenticatedService
    {
        T GetRestService<T>();

        Task UpdateAuthToken();
    }
}
