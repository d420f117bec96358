/*
 * Supplies the platform HTTP handler to shared code: a CustomAndroidClientHandler that does not
 * follow redirects and decompresses gzip and deflate responses.
 */
using Android.App;
using RennoVik.App.Framework.Controls;
using System.Net;
using System.Net.Http;

namespace RennoVik.App.Droid.Implementations
{
    public class AndroidHttpMessageHandlerProvider : INativeHttpMessageHandlerProvider
    {
        public HttpMessageHandler Get()
        {
            var handler = new CustomAndroidClientHandler()
            {
                AllowAutoRedirect = false,
                AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip
            };
            return handler;
        }
    }
}
