using System;
using System.Globalization;
using System.Windows.Data;

namespace TestHistoryManager.Converters
{
	public class InvertBooleanConverter : IValueConverter
	{
		/// <summary>
		/// Converts a boolean to its opposite
		/// </summary>
		/// <param name="value">Boolean Value</param>
		/// <param name="targetType">Unused</param>
		/// <param name="parameter">Unused</param>
		/// <param name="culture">Unused</param>
		/// <returns>True where given false, false where given true</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-bool value throws here: NullReferenceException or
			// InvalidCastException. Bind it only to bool sources.
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This converter supports one-way bindings only.
			throw new NotSupportedException();
		}
	}
}
