/*
 * Converts a bool binding value to a WPF Visibility, turning true into Visible and false into
 * Collapsed. Any non-null converter parameter flips the bool first. Converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace JW_Scheduler.Helpers
{
    public class BooleanToVisibilityConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes this unboxing cast throw.
            bool bValue = (bool)value;

            // Only whether a parameter is present matters, so a parameter of "False" still
            // inverts, and false then shows as Visible.
            if (parameter != null)
            {
                bValue = !bValue;
            }

            return bValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
