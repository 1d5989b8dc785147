/*
 * Dialog owned by the main window for editing one property text and a flag marking whether it
 * affects the norm. The caller passes the starting values, shows the dialog, then reads both with
 * GetResult. Both buttons only set DialogResult and close, so GetResult returns the edited values
 * either way and the caller must check DialogResult.
 */
using System.Windows;
using System.Windows.Input;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for ProductPropertyModal.xaml
    /// </summary>
    public partial class ProductPropertyModal : Window
    {
        public ViewModel Vm { get; set; }

        public ProductPropertyModal(bool affectsNorm, string original)
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            Vm = new ViewModel
            {
                Text = original,
                AffectsNorm = affectsNorm
            };
            DataContext = Vm;
        }

        /// <summary>
        /// AffectsNorm is a plain bool in the view model, so the nullable half is never null here.
        /// </summary>
        public (bool? AffectsNorm, string Result) GetResult()
        {
            return (Vm.AffectsNorm, Vm.Text);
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

        private void ProductPropertyModalGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferring through the dispatcher runs the focus call after the Loaded handler
            // returns. Placing the caret at the end lets typing append to the existing text.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Keyboard.Focus(TbText);

                // With null text the caret is left where it is.
                if (Vm.Text != null)
                {
                    TbText.CaretIndex = Vm.Text.Length;
                }
            }));
        }

        public class ViewModel : BaseViewModel
        {
            private string _Text;

            public string Text
            {
                get { return _Text; }
                set { _Text = value; OnPropertyChanged("Text"); }
            }

            private bool _AffectsNorm;

            public bool AffectsNorm
            {
                get { return _AffectsNorm; }
                set { _AffectsNorm = value; OnPropertyChanged("AffectsNorm"); }
            }
        }
    }
}
