/*
 * Reads the device location with a different strategy on Android and iOS and returns whatever it
 * obtained, which may be null or an empty default.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RennoVik.App.UseCases.Location
{
    public class GetLocation
    {
        public GetLocation()
        {
        }

        public async Task<Xamarin.Essentials.Location> Invoke()
        {
            // High accuracy applies only on Android; the iOS fallback below calls GetLocationAsync
            // without this request.
            var request = new GeolocationRequest(GeolocationAccuracy.High);
            // Any platform other than Android or iOS receives this default-constructed Location
            // unchanged.
            var location = new Xamarin.Essentials.Location();

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                // On Android, exceptions are not caught here and reach the caller.
                location = await Geolocation.GetLocationAsync(request);
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                // On iOS, the last known fix is tried first, and a fresh reading is taken only
                // when that is null. If the fresh reading throws, the error is tracked and null is
                // returned.
                location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    try
                    {
                        location = await Geolocation.GetLocationAsync();
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                }
            }
            return location;

        }
    }
}
