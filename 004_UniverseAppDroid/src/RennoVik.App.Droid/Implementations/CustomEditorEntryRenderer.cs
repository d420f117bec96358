/*
 * Styles the native Android view behind a Xamarin.Forms Editor with a light blue fill, black text,
 * side padding of 25, font size in dp and the app's cursor drawable, and turns off
 * reveal-on-focus. Styling runs once, when the element is attached. Any failure is sent to App
 * Center and leaves the control partly styled.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.Core.Graphics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Graphics.Color;

namespace RennoVik.App.Droid.Implementations
{
    public class CustomEditorEntryRenderer : EditorRenderer
    {
        public CustomEditorEntryRenderer(Android.Content.Context context) : base(context)
        {
            AutoPackage = false;
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                try
                {
                    Control.SetPadding(25, 0, 25, 0);
                    Control.SetTextColor(Android.Graphics.Color.Black);
                    Control.SetBackgroundColor(ParseColor("#E7F3FA"));
                    // The same color is also laid over the background drawable as a SrcAtop color
                    // filter.
                    Control.Background.SetColorFilter(
                        BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat((int)ParseColor("#E7F3FA"), BlendModeCompat.SrcAtop));
                    // Dip units, unlike sp, are not scaled by the system font-size setting.
                    Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)e.NewElement.FontSize);


                    // RevealOnFocusHint exists only from API 23.
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                    {
                        Control.RevealOnFocusHint = false;
                    }

                    // providing cursor color
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
                    {
                        // API 29 and later have a public cursor-drawable setter. Older versions
                        // set TextView's private mCursorDrawableRes field through Java reflection
                        // instead.
                        Control.SetTextCursorDrawable(Resource.Drawable.cursor);
                    }
                    else
                    {
                        var cls = Java.Lang.Class.FromType(typeof(TextView));
                        var field = cls.GetDeclaredField("mCursorDrawableRes");
                        field.Accessible = true;
                        field.Set(Control, Resource.Drawable.cursor);
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }
    }
}
