/*
 * A text-entry dialog owned by the main window: the caller passes a label, optional starting text
 * and optional confirm-button text, shows it, and reads Vm.Text when DialogResult is true. The
 * view model is filled in before it becomes the DataContext, so the bindings see Label and Yes
 * even though those two properties raise no change notification.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class AddItemModal : Window
    {
        public ViewModel Vm { get; set; }

        public AddItemModal(string label, string original = null, string yes = null)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;


            Vm = new ViewModel
            {
                Label = label,
                Text = original
            };

            if(yes != null)
            {
                // Only a non-null argument replaces the default confirm-button text set in
                // ViewModel.
                Vm.Yes = yes;
            }
    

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

        public class ViewModel : BaseViewModel
        {

            private string _Text;

            public string Text
            {
                get { return _Text; }
                set { _Text = value; OnPropertyChanged("Text"); }
            }

            public string Label { get; set; }
            public string Yes { get; set; } = "Hozzáadás";
        }

        private void AddItemModalGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferring through the Dispatcher lets the text box finish loading before it takes
            // focus, then puts the caret after any prefilled text.
            Dispatcher.BeginInvoke(new Action(() => { Keyboard.Focus(TbText); if (Vm.Text != null) TbText.CaretIndex = Vm.Text.Length; }));
        }
    }
}
