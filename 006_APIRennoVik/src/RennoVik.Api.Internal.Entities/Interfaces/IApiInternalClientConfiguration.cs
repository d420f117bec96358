/*
 * Pairs a service URL with an ICredentialsConfig holding a username and password.
 */
namespace RennoVik.Api.Internal.Entities.Interfaces
{
    public interface IApiInternalClientConfiguration
    {
        string Url { get; set; }
        ICredentialsConfig Credentials { get; set; }
    }
}
