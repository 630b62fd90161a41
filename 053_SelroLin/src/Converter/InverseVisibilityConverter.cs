/*
 * Flips a Visibility for one-way bindings and refuses any target type other than Visibility.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLin.Converter
{
    [ValueConversion(typeof(Visibility), typeof(Visibility))]
    public class InverseVisibilityConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility)) { throw new InvalidOperationException("The target must be a Visibility"); }
            // Visible becomes Hidden, so the element keeps its layout space, while Hidden and
            // Collapsed both become Visible.
            return (Visibility)value == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
