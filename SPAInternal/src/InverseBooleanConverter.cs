/*
 * A WPF value converter that negates a boolean in both binding directions, so a control can show
 * the opposite of a bool property and write the negation back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;


namespace SPAInternal
{
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool val = false;
            // Parsing the text form accepts a bool or a string such as "True". A null value throws
            // on ToString, and any other value that does not parse raises TypeLoadException.
            if (bool.TryParse(value.ToString(), out val))
            {
                return !val;
            }
            else
                throw new TypeLoadException("value is not of type boolean");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool val = false;
            if(bool.TryParse(value.ToString(), out val))
            {
                return !val;
            }
            else
                throw new TypeLoadException("value is not of type boolean");
        }

        #endregion
    }
}
