/*
 * Returns the UserConfig held by the account repository, reading the property directly with no
 * loading, caching or error handling of its own.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Common;

namespace RennoVik.App.UseCases.Account
{
    public class GetUserConfig
    {
        private IAccountRepository _usuarioRepository;

        public GetUserConfig(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public UserConfig Invoke()
        {
            return _usuarioRepository.UserConfig;
        }
    }
}
