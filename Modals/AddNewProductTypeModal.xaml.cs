/*
 * A confirm-or-cancel dialog with no inputs: the caller learns the choice only from DialogResult,
 * true from the jump button and false from cancel.
 */
using System.Windows;

namespace Dravovel.Modals
{
    public partial class AddNewProductTypeModal : Window
    {
        public AddNewProductTypeModal()
        {
            InitializeComponent();
        }

        private void Button_JumpClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
    }
}
