/*
 * Shows a preview of the products about to be created and returns the user's choice through
 * DialogResult. The caller builds a TextBlock, and the constructor places it in the scroll viewer.
 * True means the user confirmed; false means they went back.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class ProductReviewModal : Window
    {
        public ViewModel Vm { get; set; }

        /// <summary>
        /// The passed TextBlock becomes the scroll viewer's content, so it must not already have
        /// another parent element.
        /// </summary>
        public ProductReviewModal(TextBlock productList)
        {
            InitializeComponent();

            this.Owner = App.Current.MainWindow;
            Vm = new() { Text = "Létrehozandó termékek" };
            this.DataContext = Vm;

            SVProductPreview.Content = productList;
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set when the window was opened with ShowDialog, and this
            // value is what ShowDialog returns to the caller.
            this.DialogResult = true;
            this.Close();
        }
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<string> ProductList { get; set; }

            private string _Text;
            public string Text
            {
                get { return _Text; }
                set
                {
                    _Text = value;
                    OnPropertyChanged("Text");
                }
            }

            public string Yes { get; set; } = "Rendben";
        }
    }
}
