/*
 * Sends a ChangePasswordModel to the account repository and returns its OperationResult of
 * RespuestaGenerica as is. This differs from PostChangePassword, which takes a ResetPasswordVm and
 * goes through the client repository. Cancellation returns null, and other exceptions are reported
 * before the logger's return value is handed back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.UseCases.Base.Interface;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;

namespace RennoVik.App.UseCases.Account
{
    public class PostChangeNewPassword
    {
        private IAccountRepository _accountRepository;
        private ICustomLogger _customLogger;

        public PostChangeNewPassword(IAccountRepository accountRepository, ICustomLogger customLogger)
        {
            _accountRepository = accountRepository;
            _customLogger = customLogger;
        }

        public async Task<OperationResult<RespuestaGenerica>> Invoke(CancellationToken ct, ChangePasswordModel changePasswordModel)
        {
            try
            {
              return await _accountRepository.PostChangeNewPasswordAsync(ct, changePasswordModel);
            }
            catch (TaskCanceledException)
            {
                // Null signals cancellation; callers must test for it before reading IsSuccess or
                // Data.
                return null;
            }
            catch (Exception Ex)
            {
                return await _customLogger.HandleLogError<OperationResult<RespuestaGenerica>>(Ex, $"Ocurrió un problema al intentar cambiar el password. Intente de nuevo mas tarde.");
            }
        }
    }
}
