using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Converters
{
    /// <summary>
    /// Shows amounts as currency in the es-AR culture, whatever culture the binding passes in, and
    /// reads typed text back as an amount in cents.
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // The value's text must parse as a decimal in the current culture, or this throws. The
            // result uses es-AR separators and currency symbol.
            return decimal.Parse(value.ToString()).ToString("C", new CultureInfo("es-AR"));
        }

        /// <summary>
        /// Every digit counts as cents. For example, "$ 1.234,56" becomes 123456, which is 1234.56.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Remove all non-numeric characters from the string
            var numericString = Regex.Replace(value.ToString(), @"\D", "");

            // Require the string to have at least one character
            if (numericString.Length <= 0)
                return decimal.Zero;

            // Attempt to parse the string into a long value
            long numericValue;
            // More than 19 digits overflow a long and give zero.
            if (!long.TryParse(numericString, out numericValue))
                return decimal.Zero;    // Return a zero value if the value couldn't be converted

            // Make sure that negative bank accounts, which are theoretically possible, return zero
            if (numericValue <= 0)
                return decimal.Zero;

            // Convert the number to a decimal, and divide it by 100 for the decimal points
            return (decimal)numericValue / 100;
        }
    }
}
