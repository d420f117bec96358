/*
 * Builds a request that identifies the current user and the device, then asks the client
 * repository to delete that client and returns its OperationResult. The request's Data is an empty
 * string; the fields that carry information are UserId, read from the account repository's
 * ActualUser, and the device description taken from Xamarin.Essentials DeviceInfo. Cancellation
 * returns null and other exceptions go to the logger.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Comun;
using Xamarin.Essentials;

namespace RennoVik.App.UseCases.Account
{
    public class PostDeleteClient
    {
        private IAccountRepository _accountRepository;
        private IClientRepository _clientRepository;
        private ICustomLogger _customLogger;

        public PostDeleteClient(IAccountRepository accountRepository, IClientRepository clientRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _clientRepository = clientRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct)
        {
            // The request is built outside the try. If ActualUser is null, or if the enum lookup
            // from the platform name throws, the exception reaches the caller instead of the
            // logger.
            OperationRequest<string> request = new OperationRequest<string>
            {
                Data = "",
                Device = new DeviceModel
                {
                    Platform = PlatformEnum.Mobile,
                    OperativeSystem = EnumHelper.GetValueFromDescription<OperatingSystemEnum>(DeviceInfo.Platform.ToString()),
                    Version = DeviceInfo.Version.ToString()
                },
                UserId = _accountRepository.ActualUser.UserId,
            };
            try
            {
              return await _clientRepository.DeleteClientAsync(ct,request);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(Ex, $"Ocurrió un problema al intentar cambiar el password. Intente de nuevo mas tarde.");
            }
        }
    }
}
