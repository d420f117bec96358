/*
 * Sends a unit association to the my-units repository inside an operation request that adds the
 * current user's id and the device's platform, operating system and version, then returns the
 * repository's generic answer.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Data.MyUnits.Interfaces;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RennoVik.App.UseCases.MyUnits
{
    public class PostAssociateUnit
    {
        private IMyUnitsRepository _myUnitsRepository;
        private IAccountRepository _accountRepository;

        public PostAssociateUnit(IMyUnitsRepository myUnitsRepository, IAccountRepository accountRepository)
        {
            _myUnitsRepository = myUnitsRepository;
            _accountRepository = accountRepository;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, UnitAssociation unit)
        {
            // The request is built before the try. A failure here, such as in the operating system
            // lookup or in reading the current user, propagates to the caller instead of becoming
            // a result.
            var request = new OperationRequest<UnitAssociation>()
            {
                Data = unit,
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
                return await _myUnitsRepository.PostAssociateUnitAsync(ct, request);
            }
            catch (TaskCanceledException)
            {
                // Cancellation returns null rather than a result.
                return null;
            }
            catch (Exception ex)
            {
                // Errors are not passed to a logger; only the exception message is wrapped in a
                // new OperationResult.
                return new OperationResult<RespuestaGenerica>(ex.Message);
            }
        }
    }
}
