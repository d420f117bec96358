/*
 * Returns the account repository's SocialUser as held; GetClientByUserName copies this same value
 * into ActualUser once a complete client is found.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;

namespace RennoVik.App.UseCases.Account
{
    public class GetSocialUser
    {
        private IAccountRepository _usuarioRepository;
        public GetSocialUser(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public User Invoke()
        {
            return _usuarioRepository.SocialUser;
        }
    }
}
