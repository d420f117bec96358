/*
 * Returns the login state that the account repository computes. Nothing is caught, so a
 * cancellation or a repository exception propagates straight to the caller.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.UseCases.Account
{
    public class GetLoginState
    {
        private IAccountRepository _usuarioRepository;

        public GetLoginState(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public async Task<LoginStateEnum> Invoke(CancellationToken ct)
        {
            return await _usuarioRepository.GetLoginStateAsync(ct);
        }
    }
}
