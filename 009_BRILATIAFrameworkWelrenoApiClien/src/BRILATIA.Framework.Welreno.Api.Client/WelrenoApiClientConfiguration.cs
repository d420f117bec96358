/*
 * Plain settings holder. Url must be an absolute address.
 */
using Welreno.Api.Client.Interfaces;

namespace Welreno.Api.Client
{
    public class WelrenoApiClientConfiguration : IWelrenoApiClientConfiguration
    {
        public string Url { get; set; }
    }
}
