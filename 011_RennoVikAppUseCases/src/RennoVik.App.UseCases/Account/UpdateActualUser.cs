/*
 * Overwrites the account repository's ActualUser with the given user; GetActualUser later returns
 * this value and PostDeleteClient reads its UserId.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.UseCases.Base.Interface;

namespace RennoVik.App.UseCases.Account
{
    public class UpdateActualUser
    {
        private IAccountRepository _usuarioRepository;
        public UpdateActualUser(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public void Invoke(User user)
        {
            _usuarioRepository.ActualUser = user;
        }
    }
}
