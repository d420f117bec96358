/*
 * External login input with the provider held as free text rather than an enum.
 */
namespace RennoVik.Core.Entities.DTOs
{
    public class LoginExternalModelDTO
    {
        public string? Provider { get; set; }
        public string? Token { get; set; }
    }
}
