/*
 * Turns an int group key into the matching entry of the List dictionary on a shared
 * ProductTypeWindow's view model, returning null for non-int values or absent keys. setParent must
 * run before any binding calls Convert, since every instance reads that one static window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dravovel.MenuGrids
{
    public class GroupSourceConverter : IValueConverter
    {
        private static ProductTypeWindow parent;

        public static void setParent(ProductTypeWindow p)
        {
            parent = p;
        }

        public object Convert(object value, Type targetType,  object parameter, CultureInfo culture)
        {
            if(value is int i)
            {
                if (parent.Vm.List.ContainsKey(i))
                {
                    return parent.Vm?.List[i];
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
