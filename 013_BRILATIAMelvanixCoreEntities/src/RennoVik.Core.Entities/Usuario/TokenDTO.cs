using System;
using System.Text.Json.Serialization;

namespace RennoVik.Core.Entities.Usuario
{
    /// <summary>
    /// Datos para regeneración de token
    /// </summary>
    public class TokenDTO
    {
        /// <summary>
        /// Access token
        /// </summary>
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }
        /// <summary>
        /// Minutos de expiración
        /// </summary>
        [JsonPropertyName("expires_in")]
        public long ExpiresIn { get; set; }
        /// <summary>
        /// Tipo de token
        /// </summary>
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }
        /// <summary>
        /// Refresh token
        /// </summary>
        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }
        /// <summary>
        /// Scope
        /// </summary>
        [JsonPropertyName("scope")]
        public string Scope { get; set; }
        /// <summary>
        /// Obtiene la fecha de expiración del token
        /// </summary>
        public DateTime ExpiresAt { get; set; }
    }
}
