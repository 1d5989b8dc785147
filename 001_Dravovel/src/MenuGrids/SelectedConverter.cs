using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dravovel.Models;
using System.Windows;
using System.Windows.Controls;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Every item must be a CheckComboBoxGrid, or the cast throws.
    /// </summary>
    public class SelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visElements = ((ItemCollection)value).Cast<CheckComboBoxGrid>().Where(x => x.Visibility == Visibility.Visible).ToList();
            // With exactly one visible grid, Unknown returns the whole SelectedCategories
            // collection. Any other type returns the descriptions of the checked categories, so
            // the result type differs between the two cases.
            if (visElements.Count == 1)
            {
                Debug.WriteLine((ProdType)visElements.First().FilterComboBox.SelectedValue);
                // A null SelectedValue throws when it is unboxed to ProdType.
                return (ProdType)visElements.First().FilterComboBox.SelectedValue == ProdType.Unknown
                    ? visElements.First().VM.SelectedCategories
                    : visElements.First().VM.SelectedCategories.Where(x => x.IsChecked == true).Select(x => (x.inputProps.Value as ProductCategory).ProductProperty.Description).ToList();
            }
            // With no visible grid, or with several, each grid's selected category properties are
            // listed minus those of its checked categories. For example, properties A, B and C
            // with B checked give A and C. Except also drops duplicates. A null selected category
            // makes the List constructor throw.
            var toRet = visElements.SelectMany(x => new List<ProductProperty>(((ExtendedComboEntry)x.VM.SelectedCategory)?.Category?.Properties)
                .Except(x.VM.SelectedCategories.Where(y => y.IsChecked == true).Select(y => (y.inputProps.Value as ProductCategory))
                    .SelectMany(y => y.Properties)))
                .Select(p => p.ProductProperty.Description).ToList();
            Debug.WriteLine($"visElements == {visElements.Count}; toRet == {toRet.Count}; toRet[0] == {toRet.FirstOrDefault()}");
            return toRet;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
