// Stands in for Plugin.Fingerprint: the phone here has no fingerprint hardware, so the sensor is reported as
// missing and every authentication ends as NotAvailable.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>
        /// This stub always returns the no-sensor implementation, whatever the device; the plugin
        /// picks a platform implementation that queries the real hardware.
        /// </summary>
        static readonly Lazy<IFingerprint> _implementation = new Lazy<IFingerprint>(() => new NoSensorFingerprint());
        public static IFingerprint Current => _implementation.Value;

        sealed class NoSensorFingerprint : IFingerprint
        {
            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
                => Task.FromResult(FingerprintAvailability.NoSensor);

            public async Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
                => await GetAvailabilityAsync(allowAlternativeAuthentication) == FingerprintAvailability.Available;

            public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(AuthenticationType.None);

            /// <summary>
            /// Shows no prompt and always returns NotAvailable here, because availability is fixed
            /// at NoSensor; with an available sensor the plugin would prompt the user and return
            /// their real outcome.
            /// </summary>
            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                if (authRequestConfig == null) throw new ArgumentNullException(nameof(authRequestConfig));
                var availability = await GetAvailabilityAsync(authRequestConfig.AllowAlternativeAuthentication);
                return new FingerprintAuthenticationResult
                {
                    Status = availability == FingerprintAvailability.Available ? FingerprintAuthenticationResultStatus.Failed : FingerprintAuthenticationResultStatus.NotAvailable,
                    ErrorMessage = availability.ToString()
                };
            }
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAvailability { Available, NoImplementation, NoApi, NoPermission, NoSensor, NoFingerprint, Unknown, Denied }
    public enum FingerprintAuthenticationResultStatus { Unknown, Succeeded, FallbackRequested, Failed, Canceled, TooManyAttempts, UnknownError, NotAvailable, Denied }
    public enum AuthenticationType { None, Fingerprint, Face }

    public interface IFingerprint
    {
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<AuthenticationType> GetAuthenticationTypeAsync();
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason) { Title = title; Reason = reason; }
        public string Title { get; }
        public string Reason { get; }
        public string CancelTitle { get; set; }
        public string FallbackTitle { get; set; }
        public bool AllowAlternativeAuthentication { get; set; }
        public bool ConfirmationRequired { get; set; } = true;
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }
}
