/*
 * Dialog that lists the product sizes from the database that are not in the caller's collection
 * and lets the user pick one. The buttons set DialogResult to true or false, and the caller then
 * reads the choice through GetResult.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dravovel.Db;
using Dravovel.Supplementary;
using Dravovel.Models;
using System.Collections;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for SizeModal.xaml
    /// </summary>
    public partial class SizeModal : Window
    {
        public ViewModel Vm { get; set; }

        public SizeModal(ICollection<ProductSize> existingSizes)
        {
            InitializeComponent();
            Vm = new ViewModel();

            
            Helpers.DbAction(
                (db) =>
                {

                    Vm.Sizes = db.ProductSizes.Where(w => !existingSizes.Contains(w)).ToList();
                }
                );
            // Sizes raises no change notification, so it is filled before DataContext is set and
            // the first binding sees the whole list.
            DataContext = Vm;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// The Yes button does not check for a selection, so this can be null even when
        /// DialogResult is true.
        /// </summary>
        public ProductSize GetResult() => Vm.SelectedSize;

        public class ViewModel : BaseViewModel
        {
            public List<ProductSize> Sizes { get; set; }
            public ProductSize SelectedSize { get; set; }

            public string Yes { get; } = "Hozzáadás";
        }
    }
}
