/*
 * Lets a binding test whether an ordering value matches the name given as the converter parameter,
 * for one-way uses such as checked states.
 */
using SelroLin.ViewModels;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SelroLin.Converter
{
    [ValueConversion(typeof(StatusViewModel.OrderByType), typeof(bool))]
    public class CompareOrderByTypeConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (!(value is StatusViewModel.OrderByType)) { throw new InvalidOperationException("The target must be a OrderByType"); }
            if (!(parameter is String)) { throw new InvalidOperationException("The target must be a string"); }

            // Compares the enum member's name case-insensitively with the parameter, so a
            // parameter in any letter case matches the same member. A value of another type or a
            // non-string parameter throws instead.
            return String.Equals(value.ToString(), (String)parameter, StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
