/*
 * Binding converter that yields true when the bound value is a PropertyEntry and false for
 * anything else, null included; ConvertBack throws, so it fits only one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dravovel.MenuGrids
{
    public class SelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,  object parameter, CultureInfo culture)
        {
            if(value is PropertyEntry)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
