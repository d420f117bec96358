/*
 * Formats a DateTime as a long es-AR date with 24-hour time (weekday, day, month name, year, then
 * "HH:mm hs"); null becomes an empty string, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Converters
{
    public class DatetimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            return ((DateTime)value).ToString("dddd, dd 'de' MMMM 'de' yyyy - HH:mm 'hs'", new CultureInfo("es-AR"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
