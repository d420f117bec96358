/*
 * Returns the account repository's ActualUser as it currently stands, with no fetch or copy here;
 * UpdateActualUser and GetClientByUserName are the shown code that sets it.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.UseCases.Base.Interface;

namespace RennoVik.App.UseCases.Account
{
    public class GetActualUser
    {
        private IAccountRepository _usuarioRepository;
        public GetActualUser(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public User Invoke()
        {
            return _usuarioRepository.ActualUser;
        }
    }
}
