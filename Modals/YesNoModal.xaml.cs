/*
 * Confirmation dialog that shows a question, or a fixed default prompt when the caller passes
 * none. It reports the answer through DialogResult: the Yes button sets it to true and the No
 * button sets it to false.
 */
using System.Windows;
using System.Windows.Controls;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for YesNoModal.xaml
    /// </summary>
    public partial class YesNoModal : Window
    {
        public ViewModel Vm { get; set; }

        public YesNoModal(string text = null)
        {

            InitializeComponent();
            // All texts are set in the initializer before DataContext is assigned, so the first
            // binding reads them. The setters' notifications matter only for later changes through
            // Vm.
            Vm = new ViewModel() { Question = text ?? "Biztos benne?", Yes = "Igen", No = "Nem" };
            DataContext = Vm;
            
        }
        public class ViewModel : BaseViewModel
        {
            private string _Question;

            public string Question
            {
                get { return _Question; }
                set { _Question = value;OnPropertyChanged(nameof(Question)); }
            }
            private string _Yes;

            public string Yes
            {
                get { return _Yes;}
                set { _Yes = value; OnPropertyChanged(nameof(Yes)); }
            }
            private string _No;

            public string No
            {
                get { return _No; }
                set { _No = value; OnPropertyChanged(nameof(No)); }
            }
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window any other way also yields false, so a No answer cannot be told
            // apart from a dismissal.
            DialogResult = false;
            Close();
        }
    }
}
