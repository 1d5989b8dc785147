using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dravovel.MenuGrids;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Turns a ProdType into the category list shown for it. The window comes from a static field,
    /// so setParent must be called first. With several windows open, the last one set is used.
    /// </summary>
    public class GroupSourceConverter : IValueConverter
    {
        public static void setParent(ProductTypeWindow p) => parentClass = p;
        private static ProductTypeWindow parentClass;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a ProdType, including null, is returned unchanged.
            if ((value is null) || !(value is ProdType)) return value;
            // Only Unknown takes this branch. It returns a lazy query that is evaluated again each
            // time it is enumerated.
            var set = ((ProdType)value == ProdType.Unknown)
                ? parentClass.Vm.ProductCategories
                : null;
            if (set is not null)
            {
                var prodType = (ProdType)value;
                var filtered = set.Where(x => x.Category.DefaultProductType == prodType);
                return filtered;
            }
            // Szovet shows Fotel categories. If there are none, it falls through to the combined
            // list.
            var s = ((ProdType)value == ProdType.Szovet)
                ? parentClass.Vm.ProductCategories.Where(x => x.Category.DefaultProductType == ProdType.Fotel).ToList()
                : new List<ProductTypeWindow.CategoryEntry>();
            if (s.Any())
                return s;
            
            // All other types, and Szovet with no Fotel categories, get the categories of these
            // six types together.
            s.AddRange(parentClass.Vm.ProductCategories.Where(x => x.Category.DefaultProductType == ProdType.Hevero
            || x.Category.DefaultProductType == ProdType.Franciaagy || x.Category.DefaultProductType == ProdType.Kanape
            || x.Category.DefaultProductType == ProdType.SarokKarral || x.Category.DefaultProductType == ProdType.SarokKarTamla
            || x.Category.DefaultProductType == ProdType.Matrac));

            // The List entry is replaced each time. SelectedProperties is only appended to, so
            // each call adds another unchecked entry per category.
            parentClass.Vm.List[(int)value] = new ObservableCollection<ExtendedComboEntry>(s.Select(x => new ExtendedComboEntry(x.Category, x.Name).ForCheckComboView()));
            foreach (var comboEntry in parentClass.Vm.List[(int)value])
            {
                parentClass.Vm.SelectedProperties.Add(new CheckComboEntry(false, comboEntry));
            }

            return parentClass.Vm.List[(int)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotSupportedException();
        }
    }
}
