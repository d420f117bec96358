// Stands in for Xamarin.Forms (no rendering): value types (Color, Thickness, CornerRadius, GridLength, LayoutOptions,
// geometry, Keyboard, Font sizes) with the string conversions XAML needs.
using System;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>Converts a XAML attribute string to a value (Xamarin.Forms' own TypeConverter).</summary>
    public abstract class TypeConverter
    {
        /// <summary>
        /// This stub has only this one abstract member. Xamarin.Forms' TypeConverter also has
        /// CanConvertFrom and ConvertFrom, and its ConvertFromInvariantString is virtual.
        /// </summary>
        public abstract object ConvertFromInvariantString(string value);
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Interface | AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type) { ConverterType = type; }
        public TypeConverterAttribute(string typeName) { ConverterType = Type.GetType(typeName); }
        public Type ConverterType { get; }
    }

    static class Parse
    {
        public static double D(string s) => double.Parse(s.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
        public static double[] Ds(string s) => s.Split(',').Select(D).ToArray();
    }

    [TypeConverter(typeof(ColorTypeConverter))]
    public readonly struct Color : IEquatable<Color>
    {
        readonly bool _isDefault;
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        Color(bool isDefault) { _isDefault = isDefault; R = G = B = -1; A = -1; }
        public Color(double r, double g, double b, double a) { _isDefault = false; R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a); }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }
        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public bool IsDefault => _isDefault;
        public static Color Default { get; } = new Color(true);

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255d, g / 255d, b / 255d);
        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255d, g / 255d, b / 255d, a / 255d);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB (alpha first, as in Xamarin.Forms).</summary>
        public static Color FromHex(string hex)
        {
            if (string.IsNullOrEmpty(hex)) return Default;
            var h = hex.Trim().TrimStart('#');
            int V(int i, int n) => int.Parse(h.Substring(i, n), NumberStyles.HexNumber);
            int D(int i) { var v = V(i, 1); return v * 16 + v; }
            switch (h.Length)
            {
                case 3: return FromRgb(D(0), D(1), D(2));
                case 4: return FromRgba(D(1), D(2), D(3), D(0));
                case 6: return FromRgb(V(0, 2), V(2, 2), V(4, 2));
                case 8: return FromRgba(V(2, 2), V(4, 2), V(6, 2), V(0, 2));
                default: return Default;
            }
        }

        public string ToHex() => IsDefault ? "" : $"#{(int)(A * 255):X2}{(int)(R * 255):X2}{(int)(G * 255):X2}{(int)(B * 255):X2}";

        public bool Equals(Color o) => (_isDefault && o._isDefault) || (!_isDefault && !o._isDefault && R == o.R && G == o.G && B == o.B && A == o.A);
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(_isDefault, R, G, B, A);
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => IsDefault ? "Default" : ToHex();

        /// <summary>
        /// Only these twelve named colours exist in this stub, so ColorTypeConverter's name lookup
        /// rejects any other name. Xamarin.Forms defines the full set of named web colours, such as
        /// AliceBlue or Teal.
        /// </summary>
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color DimGray = FromRgb(105, 105, 105);
    }

    public sealed class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value?.Trim();
            if (string.IsNullOrEmpty(v)) throw new InvalidOperationException("Cannot convert \"\" into Xamarin.Forms.Color");
            if (v.StartsWith("#")) return Color.FromHex(v);
            if (v.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                var parts = v.Substring(v.IndexOf('(') + 1).TrimEnd(')').Split(',');
                double P(int i) => parts[i].Trim().EndsWith("%") ? Parse.D(parts[i].Trim().TrimEnd('%')) / 100 : Parse.D(parts[i]) / 255;
                return new Color(P(0), P(1), P(2), parts.Length > 3 ? Parse.D(parts[3]) : 1);
            }
            // This stub does not parse hsl(...) or hsla(...) strings, so they fall through to the
            // name lookup and throw. Xamarin.Forms' converter accepts them.
            var name = v.StartsWith("Color.") ? v.Substring(6) : v;
            if (name.Equals("Default", StringComparison.OrdinalIgnoreCase)) return Color.Default;
            var f = typeof(Color).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            if (f != null) return f.GetValue(null);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.Color");
        }
    }

    [TypeConverter(typeof(ThicknessTypeConverter))]
    public readonly struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
        public override string ToString() => $"{Left},{Top},{Right},{Bottom}";
    }

    public sealed class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var d = Parse.Ds(value);
            return d.Length switch
            {
                1 => new Thickness(d[0]),
                2 => new Thickness(d[0], d[1]),
                4 => new Thickness(d[0], d[1], d[2], d[3]),
                _ => throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.Thickness"),
            };
        }
    }

    [TypeConverter(typeof(CornerRadiusTypeConverter))]
    public readonly struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
        public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
        public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
    }

    public sealed class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var d = Parse.Ds(value);
            return d.Length switch
            {
                1 => new CornerRadius(d[0]),
                4 => new CornerRadius(d[0], d[1], d[2], d[3]),
                _ => throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.CornerRadius"),
            };
        }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    [TypeConverter(typeof(GridLengthTypeConverter))]
    public readonly struct GridLength : IEquatable<GridLength>
    {
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        /// <summary>
        /// This stub accepts any value. Xamarin.Forms' GridLength constructor throws an
        /// ArgumentException for a negative value or NaN.
        /// </summary>
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public bool Equals(GridLength o) => Value == o.Value && GridUnitType == o.GridUnitType;
        public override bool Equals(object obj) => obj is GridLength g && Equals(g);
        public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);
        public override string ToString() => $"{Value}.{GridUnitType}";
    }

    public sealed class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value.Trim();
            if (v.Equals("auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (v == "*") return GridLength.Star;
            if (v.EndsWith("*")) return new GridLength(Parse.D(v.TrimEnd('*')), GridUnitType.Star);
            return new GridLength(Parse.D(v));
        }
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    [TypeConverter(typeof(LayoutOptionsConverter))]
    public readonly struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }
        public bool Equals(LayoutOptions o) => Alignment == o.Alignment && Expands == o.Expands;
        public override bool Equals(object obj) => obj is LayoutOptions l && Equals(l);
        public override int GetHashCode() => HashCode.Combine(Alignment, Expands);
    }

    public sealed class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value.Trim();
            if (name.StartsWith("LayoutOptions.")) name = name.Substring(14);
            var f = typeof(LayoutOptions).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            return f?.GetValue(null) ?? throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.LayoutOptions");
        }
    }

    public sealed class FontSizeConverter : TypeConverter
    {
        /// <summary>A number, or a NamedSize (Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption, Default).</summary>
        public override object ConvertFromInvariantString(string value)
        {
            var v = value.Trim();
            if (double.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out var d)) return d;
            if (v.StartsWith("NamedSize.")) v = v.Substring(10);
            if (Enum.TryParse<NamedSize>(v, true, out var n)) return Device.GetNamedSize(n, typeof(Label));
            throw new InvalidOperationException($"Cannot convert \"{value}\" into System.Double");
        }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static Point Zero => new Point();
    }

    [TypeConverter(typeof(RectangleTypeConverter))]
    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public static readonly Rectangle Zero = new Rectangle();
    }

    public sealed class RectangleTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var d = Parse.Ds(value);
            if (d.Length != 4) throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.Rectangle");
            return new Rectangle(d[0], d[1], d[2], d[3]);
        }
    }

    [Flags]
    public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }

    [TypeConverter(typeof(KeyboardTypeConverter))]
    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name, KeyboardFlags flags = KeyboardFlags.None) { _name = name; Flags = flags; }
        public KeyboardFlags Flags { get; }
        /// <summary>
        /// This stub lacks Chat and Plain, which Xamarin.Forms defines, so KeyboardTypeConverter
        /// throws for "Chat" or "Plain".
        /// </summary>
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public static Keyboard Create(KeyboardFlags flags) => new Keyboard("Custom", flags);
        public override string ToString() => _name;
    }

    public sealed class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value.Trim();
            if (name.StartsWith("Keyboard.")) name = name.Substring(9);
            var p = typeof(Keyboard).GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            return p?.GetValue(null) ?? throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.Keyboard");
        }
    }

    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum TextType { Text, Html }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum StackOrientation { Vertical, Horizontal }
}

namespace Xamarin.Forms
{
    /// <summary>An easing curve (animations are not run here; the curve is kept as given).</summary>
    [TypeConverter(typeof(EasingTypeConverter))]
    public class Easing
    {
        readonly Func<double, double> _f;
        public Easing(Func<double, double> easingFunc) { _f = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc)); }
        public double Ease(double v) => _f(v);

        /// <summary>
        /// Only Linear, SinOut and SinIn exist in this stub, so EasingTypeConverter throws for
        /// names Xamarin.Forms accepts, such as CubicIn, BounceOut or SpringIn.
        /// </summary>
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
    }

    public sealed class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value?.Trim() ?? "";
            if (name.StartsWith("Easing.")) name = name.Substring(7);
            var f = typeof(Easing).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            return f?.GetValue(null) ?? throw new InvalidOperationException($"Cannot convert \"{value}\" into Xamarin.Forms.Easing");
        }
    }
}
