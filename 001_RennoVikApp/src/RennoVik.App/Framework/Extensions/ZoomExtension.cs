/*
 * Clamp bounds a double to min and max; with min 1 and max 4, 5.2 gives 4.
 */
namespace RennoVik.App.Framework.Extensions
{
    public static class ZoomExtension
    {
        public static double Clamp(this double self, double min, double max)
        {
            return System.Math.Min(max, System.Math.Max(self, min));
        }
    }
}
