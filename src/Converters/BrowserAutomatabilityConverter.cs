/*
 * WPF binding converter that turns a BrowserType into whether BrowserAdapter.SupportsAutomation
 * accepts it, with null giving false; it only converts one way, and ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using BelveNex.Plugins.Dissection.Shelob;
using BelveNex.Plugins.Dissection.Shelob.Adapters;

namespace BelveNex.Plugins.Dissection.UI.Converters
{
	/// <summary>
	/// Takes a browser type and returns whether it supports automation
	/// </summary>
	[ValueConversion(typeof(BrowserType), typeof(bool))]
	public class BrowserAutomatabilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null) return false;

			// A non-null value that is not a BrowserType makes this cast throw
			// InvalidCastException.
			var item = (BrowserType)value;
			return BrowserAdapter.SupportsAutomation(item);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
