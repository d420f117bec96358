/*
 * Contract for a mutable username and password pair, implemented by CredentialsConfig.
 */
namespace RennoVik.Api.Internal.Entities.Interfaces
{
    public interface ICredentialsConfig
    {
        string Username { get; set; }
        string Password { get; set; }
    }
}
