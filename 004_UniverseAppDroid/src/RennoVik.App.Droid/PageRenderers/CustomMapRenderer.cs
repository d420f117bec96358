/*
 * Map renderer for CustomMap elements that only asks for the native GoogleMap when a new element
 * is attached. OnMapReady leaves all handling to the base renderer.
 */
using Android.Content;
using Android.Gms.Maps;
using RennoVik.App.Framework.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;

namespace RennoVik.App.Droid.PageRenderers
{
    public class CustomMapRenderer : MapRenderer
    {
        Pin pins;

        public CustomMapRenderer(Context context)
            : base(context)
        {

        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            var oldMapView = e.OldElement;
            if (e.NewElement != null)
            {
                // This cast throws if the renderer is attached to a plain Map and not a CustomMap.
                var formsMap = (CustomMap)e.NewElement;

                //let's setup the map
                Control.GetMapAsync(this);
            }
        }
    }
}
