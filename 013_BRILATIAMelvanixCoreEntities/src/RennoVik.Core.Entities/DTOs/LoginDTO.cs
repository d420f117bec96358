/*
 * Login credentials: a numeric Cuil held in an int, plus a password.
 */
namespace RennoVik.Core.Entities.DTOs
{
    public class LoginDTO
    {
        public int Cuil { get; set; }
        public string Password { get; set; }
    }
}
