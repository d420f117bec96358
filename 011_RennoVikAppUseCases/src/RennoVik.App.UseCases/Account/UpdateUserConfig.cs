/*
 * Sets the user configuration by assigning it to the UserConfig property of the account repository
 * passed to the constructor.
 */
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Common;

namespace RennoVik.App.UseCases.Account
{
    public class UpdateUserConfig
    {
        private IAccountRepository _usuarioRepository;

        public UpdateUserConfig(IAccountRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public void Invoke(UserConfig userConfig)
        {
            // No check is made here, so a null userConfig reaches the repository setter as is.
            _usuarioRepository.UserConfig = userConfig;
        }
    }
}
