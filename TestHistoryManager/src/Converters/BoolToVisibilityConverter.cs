using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace TestHistoryManager.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean value to a visibility state
        /// </summary>
        /// <param name="value">Value should be a boolean, anything else gives Visibility.Collapsed</param>
        /// <param name="targetType">Unused</param>
        /// <param name="parameter">Unused</param>
        /// <param name="culture">Unused</param>
        /// <returns>Visibility.Visible if true, Visibility.Collapsed if false</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value or a non-bool value ends up collapsed. The unboxing cast throws
                // InvalidCastException for other types, which is caught below.
                return value != null && (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (InvalidCastException)
            {
                // A non-bool binding value hides the element rather than failing the binding.
                return Visibility.Collapsed;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter is one-way only, so two-way bindings to it throw.
            throw new NotSupportedException();
        }
    }
}
