using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Account.Enums;
using RennoVik.App.Domain.Common;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Social.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace RennoVik.App.Data.Account.Interfaces
{
    /// <summary>
    /// Account state and sign-in calls.
    /// </summary>
    public interface IAccountRepository
    {
        /// <summary>
        /// Getter y Setter 
        /// </summary>
        public User ActualUser { get; set; }
        /// <summary>
        /// In AccountRepository, setting these stores the value in the account service, not in the
        /// repository itself.
        /// </summary>
        public User SocialUser { get; set; }
        public UserConfig UserConfig { get; set; }




        /// <summary>
        /// para saber si el usuario esta registrado
        /// </summary>
        Task<LoginStateEnum> GetLoginStateAsync(CancellationToken ct);

        /// <summary>
        /// Metodo para solicitar Token de usuario plano
        /// </summary>
        Task<bool> RequestUserTokenAsync(CancellationToken ct,string username, string password);

        /// <summary>
        /// Metodo para solicitar Token de usuario social
        /// </summary>
        Task<bool> RequestSocialUserTokenAsync(CancellationToken ct,  string socialToken, string provider, string platform, SocialUser socialUser = null);

        /// <summary>
        /// Metodo que permite informar de la salida del usuario
        /// </summary>
        Task LogOff(CancellationToken ct);

        /// <summary>
        /// AccountRepository passes this result back unchecked, so a failure comes back as a
        /// result, not an exception.
        /// </summary>
        Task<OperationResult<RespuestaGenerica>> PostChangeNewPasswordAsync(CancellationToken ct, ChangePasswordModel changePasswordModel);
    }
}
