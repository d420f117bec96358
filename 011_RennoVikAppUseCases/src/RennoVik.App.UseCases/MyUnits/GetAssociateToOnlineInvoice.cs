/*
 * Wraps one unit identifier in an operation request that carries the current user's id and a
 * description of the device, sends it through GetAssociateToOnlineInvoiceAsync, and returns the
 * generic answer. Cancellation returns null. Any other exception, including one raised while the
 * request is being built, goes to the custom logger, whose result is returned.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RennoVik.App.UseCases.MyUnits
{
    public class GetAssociateToOnlineInvoice
    {
        private IAccountRepository _accountRepository;
        private IMyUnitsRepository _myUnitsRepository;
        private ICustomLogger _customLogger;

        public GetAssociateToOnlineInvoice(IAccountRepository accountRepository, IMyUnitsRepository myUnitsRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _myUnitsRepository = myUnitsRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, string unit)
        {
            try
            {
                // The repository takes a list, so the single unit is placed in a one-element list.
                List<string> data = new List<string>();
                data.Add(unit);

                // The operating system is found by matching the text of DeviceInfo.Platform
                // against enum descriptions, and the version is sent as a string. The user id
                // comes from the account repository's current user, read at call time.
                var request = new OperationRequest<List<string>>()
                {
                    Device = new DeviceModel()
                    {
                        Platform = PlatformEnum.Mobile,
                        OperativeSystem = EnumHelper.GetValueFromDescription<OperatingSystemEnum>(DeviceInfo.Platform.ToString()),
                        Version = DeviceInfo.Version.ToString()
                    },
                    UserId = _accountRepository.ActualUser.UserId,
                    Data = data,
                };

                return await _myUnitsRepository.GetAssociateToOnlineInvoiceAsync(ct, request);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(e);
            }
        }
    }
}
