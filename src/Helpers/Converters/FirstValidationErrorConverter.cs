/*
 * Binding converter that shows just the first message from a list of validation errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelraTro.Helpers.Converters
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than a non-empty ICollection<string> yields null; for example, errors
            // "Required" then "Too short" give "Required".
            if (value is ICollection<string> errors && errors.Count > 0) return errors.ElementAt(0);
            return null;
        }

        /// <summary>
        /// Converting back always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
