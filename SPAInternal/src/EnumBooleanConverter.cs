/*
 * Value converter that binds an enum property to a group of radio buttons or check boxes, each
 * given the name of one enum member as its converter parameter. Convert reports whether the bound
 * value is that member, and ConvertBack turns a checked state back into the member.
 */
using System;
using System.Windows.Data;

namespace SPAInternal
{
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            // The bound value must be an enum instance; a numeric value that matches no defined
            // member yields UnsetValue instead of a comparison.
            if (Enum.IsDefined(value.GetType(), value) == false)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            // The parameter is parsed as a member name of the value's own enum type: with value B,
            // parameter "B" gives true and parameter "A" gives false.
            object parameterValue = Enum.Parse(value.GetType(), parameterString);

            if (parameterValue.Equals(value))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            // An unchecked button leaves the source to the option that was checked instead.
            if (!true.Equals(value))
            {
                return Binding.DoNothing;
            }
            return Enum.Parse(targetType, parameterString);
        }
    }
}
