/*
 * Message dialog that hosts any element supplied by the caller in YesModalContent, with a single
 * button whose label comes from the caller.
 */
using System.Windows;
using System.Windows.Controls;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for YesModal.xaml
    /// </summary>
    public partial class YesModal : Window
    {
        public ViewModel Vm { get; set; }

        public YesModal(FrameworkElement content, string buttontext)
        {

            InitializeComponent();
            Vm = new ViewModel();
            DataContext = Vm;
            YesModalContent.Content = content;
            // This runs after DataContext is set, so the button label relies on the Yes change
            // notification. A null label falls back to "OK".
            Vm.Yes = buttontext ?? "OK";
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is not set, so ShowDialog reports no confirmation.
            Close();
        }
        public class ViewModel: BaseViewModel
        {
            private string _Yes;

            public string Yes
            {
                get { return _Yes; }
                set { _Yes = value; OnPropertyChanged(nameof(Yes)); }
            }


        }


    }
}
