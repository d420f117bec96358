/*
 * Thin wrapper over Plugin.Fingerprint. HaveFingerprintAsync reports whether fingerprint
 * authentication is available. AuthenticateAsync shows the prompt with a fixed Spanish title and
 * reason.
 */
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace RennoVik.App.Framework.Behavior
{
    public static class FingerprintAuthentication
    {
        public static Task<bool> HaveFingerprintAsync()
        {
            return CrossFingerprint.Current.IsAvailableAsync();
        }

        public static async Task<bool> AuthenticateAsync()
        {
            var request = new AuthenticationRequestConfiguration("Acceso con huella", "Ingrese con su huella digital");
            var result = await CrossFingerprint.Current.AuthenticateAsync(request);
            // Only the success flag is returned; the result's failure status is dropped.
            return result.Authenticated;
        }
    }
}
