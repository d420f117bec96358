/*
 * Holds a username and password pair for ICredentialsConfig; the parameterless constructor lets
 * both properties be assigned after construction.
 */
using RennoVik.Api.Internal.Entities.Interfaces;

namespace RennoVik.Api.Internal.Entities.Config
{
    public class CredentialsConfig : ICredentialsConfig
    {
        public CredentialsConfig() { }
        public CredentialsConfig(string username, string password)
        {
            Username = username;
            Password = password;
        }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
