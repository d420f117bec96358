/*
 * Holds a numeric Cuil and a password string as one object.
 */
namespace RennoVik.Core.Entities.DTOs
{
    public class LoginDTO
    {
        /// <summary>
        /// As a long, Cuil keeps no leading zeros and defaults to 0.
        /// </summary>
        public long Cuil { get; set; }
        public string Password { get; set; }
    }
}
