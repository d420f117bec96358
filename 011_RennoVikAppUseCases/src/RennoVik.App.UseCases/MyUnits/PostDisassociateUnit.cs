/*
 * Sends a disassociation request for a unit to the my-units repository. The request holds the unit
 * id as text in a one-element list, the current user's id and the device's platform, operating
 * system and version. The repository's generic answer is returned, cancellation yields null, and
 * other exceptions become the logger's result.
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
    public class PostDisassociateUnit
    {
        private IMyUnitsRepository _myUnitsRepository;
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public PostDisassociateUnit(IMyUnitsRepository myUnitsRepository, IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _myUnitsRepository = myUnitsRepository;
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, long unit)
        {
            // The numeric id is converted to its decimal text, so unit 1024 is sent as the list
            // ["1024"].
            List<string> data = new List<string>();
            data.Add(unit.ToString());
            // This request is built outside the try, so any exception while creating it reaches
            // the caller instead of the logger.
            var request = new OperationRequest<List<string>>()
            {
                Data = data,
                Device = new DeviceModel()
                {
                    Platform = PlatformEnum.Mobile,
                    OperativeSystem = EnumHelper.GetValueFromDescription<OperatingSystemEnum>(DeviceInfo.Platform.ToString()),
                    Version = DeviceInfo.Version.ToString()
                },
                UserId = _accountRepository.ActualUser.UserId
            };
            try
            {
                return await _myUnitsRepository.PostDisassociateAsync(ct, request);
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                // Only the exception's message, not the exception object, is passed to
                // HandleLogError here.
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(e.Message);
            }
        }
    }
}
