/*
 * Collects a name and an affects-price flag in a dialog that is reused for different prompts. The
 * constructor seeds the view model, which bindings then update while the user edits. After
 * ShowDialog returns true, the caller reads GetResult. The labels and the confirm caption are
 * supplied per use.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class PropertyGroupModal : Window
    {
        public ViewModel Vm { get; set; }

        public PropertyGroupModal(string label, string originalName = null, bool affectsPrice = false, string yes = null, string inputLabel = null)
        {
            InitializeComponent();

            this.Owner = App.Current.MainWindow;
            Vm = new()
            {
                Label = label,
                Text = originalName,
                AffectsPrice = affectsPrice,
                InputLabel = inputLabel
            };
            // A null yes keeps the view model's default caption rather than overwriting it with
            // null.
            if (yes != null)
            {
                Vm.Yes = yes;
            }
            this.DataContext = Vm;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Copies the current view model values into a new result. Cancel does not reset the view
        /// model, so callers should check the dialog result first.
        /// </summary>
        public PropertyGroupModalResult GetResult()
        {
            var result = new PropertyGroupModalResult()
            {
                Text = Vm.Text,
                AffectsPrice = Vm.AffectsPrice
            };

            return result;
        }

        private void AddItemModalGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is queued on the dispatcher so it runs after loading completes, when the text
            // box can take keyboard focus.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Keyboard.Focus(TbText);
                // With no original name the text is null and the caret keeps its default position;
                // otherwise it moves to the end, e.g. index 6 for a six-letter name.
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
                set
                {
                    _Text = value;
                    OnPropertyChanged("Text");
                }
            }

            private bool _AffectsPrice;
            public bool AffectsPrice
            {
                get { return _AffectsPrice; }
                set
                {
                    _AffectsPrice = value;
                    OnPropertyChanged("AffectsPrice");
                }
            }

            private string _InputLabel;
            public string InputLabel
            {
                get { return _InputLabel; }
                set
                {
                    _InputLabel = value;
                    OnPropertyChanged("InputLabel");
                }
            }

            public string Label { get; set; }
            public string Yes { get; set; } = "Hozzáadás";
        }
    }
}
