/*
 * Scales its Content with a pinch and shifts it with a pan while zoomed. A pinch multiplies the
 * scale held at its start by the gesture's factor, bounded by Clamp(1, 4). Panning is ignored
 * until a pinch has left currentScale above 1.
 */
using RennoVik.App.Framework.Extensions;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Controls
{
    // Contenedor que agranda (pellizco) y desplaza su contenido, entre 1 y 4 veces su tamaño.
    public class PinchPanContainer : ContentView
    {
        double currentScale = 1;
        double startScale = 1;

        public PinchPanContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // e.Scale is relative to the pinch's start, hence startScale. For example, a start
                // of 2 with e.Scale 1.5 gives 3.
                currentScale = (startScale * e.Scale).Clamp(1, 4);
                Content.Scale = currentScale;
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Running && currentScale > 1)
            {
                // TotalX and TotalY count from this pan's start, so each pan offsets the content
                // from its untranslated position.
                Content.TranslationX = e.TotalX;
                Content.TranslationY = e.TotalY;
            }
        }
    }
}
