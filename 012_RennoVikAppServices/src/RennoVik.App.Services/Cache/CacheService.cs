/*
 * Reports whether a key is present in Akavache's LocalMachine cache by listing all keys; any error
 * is sent to crash tracking and reported as false.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RennoVik.App.Services.Cache.Interface;

using Akavache;
using Microsoft.AppCenter.Crashes;

namespace RennoVik.App.Services.Cache
{
    public class CacheService : ICacheService
    {
        public async Task<bool> ExistsKeyInLocalMachine(string key)
        {
            try
            {
                return (await BlobCache.LocalMachine.GetAllKeys()).Contains(key);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }
    }
}
