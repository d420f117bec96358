/*
 * Input for a login through an external provider. Required makes data-annotation validation reject
 * a null or empty Token or ClientId.
 */
using BRILATIA.Framework.Social.Enums;
using System.ComponentModel.DataAnnotations;

namespace RennoVik.Core.Entities.Auth
{
    public class LoginExternalModel
    {
        [Required]
        public OauthIdentityProviderEnum Provider { get; set; }

        [Required]
        public string Token { get; set; }

        [Required]
        public string ClientId { get; set; }

    }
}
