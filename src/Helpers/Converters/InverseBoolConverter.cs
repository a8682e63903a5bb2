/*
 * Binding converter that returns the negation of a bool value.
 */
using System;

namespace BelraTro.Helpers.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-bool value, null included, throws InvalidOperationException, so the bound
            // source must be a bool.
            if (!(value is bool)) throw new InvalidOperationException("The target must be a boolean");
            return !(bool)value;
        }

        /// <summary>
        /// ConvertBack returns null rather than negating again.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
