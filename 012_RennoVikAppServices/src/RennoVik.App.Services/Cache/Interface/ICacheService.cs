/*
 * Contract that checks whether a key is stored on the local machine.
 */
using System.Threading.Tasks;

namespace RennoVik.App.Services.Cache.Interface
{
    public interface ICacheService
    {
        Task<bool> ExistsKeyInLocalMachine(string key);
    }
}
