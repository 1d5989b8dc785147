/*
 * Moves chosen quantities of open order lines into production under a worksheet number. The
 * constructor copies the open entries into the view model and proposes a production number from
 * ProductionPlanNumbers. Each quantity box is checked against what is still left to produce, and
 * CheckQuantities flags any entry that asks for too much. OK finds or creates the worksheet and
 * links each ordered product to it. It then adds to or creates that product's worksheet entry and
 * saves everything in one SaveChanges call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.EntityFrameworkCore;

using static Dravovel.MenuGrids.OpenOrders;
using Dravovel.Db;
using Dravovel.Models;


namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for MoveToProductionModal.xaml
    /// </summary>
    public partial class MoveToProductionModal : Window
    {
        public ViewModel Vm { get; set; }

        private Brush tbBackground;
        private Brush tbForeground;
        bool initialized = false;
        string WorksheetNumber;

        public MoveToProductionModal(string WorksheetNumber, List<OpenOrderEntry> opens)
        {
            this.WorksheetNumber = WorksheetNumber;
            
            Vm = new ViewModel();
            DataContext = Vm;


            // The list is copied into a new collection, but the entry objects themselves are
            // shared with the caller.
            Vm.OpenEntries = new ObservableCollection<OpenOrderEntry>(opens);

            // The normal text box brushes are kept so that a box flagged orange-red can be
            // restored once its value is valid again.
            tbBackground = Application.Current.Resources["ColorTextBoxBackground"] as Brush;
            tbForeground = Application.Current.Resources["ColorTextBoxForeground"] as Brush;

            Supplementary.Helpers.DbAction((DravovelDb db) =>
                {
                    var ppn = db.ProductionPlanNumbers.FirstOrDefault();
                    // Without a ProductionPlanNumbers row the number starts at 1; otherwise the
                    // stored LastNumber is incremented and used, e.g. 41 becomes 42.
                    int number = (ppn == null) ? 1 : ++ppn.LastNumber;
                    string datenow = DateTime.Now.ToString("yyyyMMdd");
                    
                    // The "0000" format pads to at least four digits, so 42 prints as "0042",
                    // while 12345 keeps all five digits; the date part is yyyyMMdd.
                    Vm.ProductionNumber = $"WM-{datenow}-{number:0000}";
                }
            );

            // The view model is filled before the components load, so the bindings find populated
            // values when they are created.
            InitializeComponent();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }


        private void CheckQuantities()
        {
            // The flag is reset first and then set by any single entry, so it is true when at
            // least one entry is over its limit.
            Vm.HasTooMuch = false;
            foreach (var entry in Vm.OpenEntries)
            {
                int qPlan = entry.QuantityToProduction;
                int qProduct = (entry.QuantityInProduction == null) ? 0 : entry.QuantityInProduction.Value;
                // Remaining is Quantity minus the amount already in production, counting a null
                // in-production value as 0; for example, 10 ordered with 4 in production leaves 6,
                // so planning 7 sets the flag.
                int? qRem = entry.Quantity - qProduct;
                // If Quantity is null, qRem is null, the comparison is false and the entry is not
                // flagged.
                if (qRem < qPlan)
                {
                    Vm.HasTooMuch = true;
                }
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null)
            {
                // An over-limit value turns the box orange-red, and a valid one restores the saved
                // background.
                tb.Background = checktextBox(tb)? tbBackground : Brushes.OrangeRed;
                tb.Foreground = tbForeground;
            }
            CheckQuantities();
        }

        private bool checktextBox(TextBox tb)
        {
            // Text that does not parse counts as 0.
            Int32.TryParse(tb.Text, out int currentQuantity);
            // The check only applies when the box's Tag carries its OpenOrderEntry; without it the
            // box always counts as valid.
            if (tb.Tag is OpenOrderEntry entry)
            {
                int qProduct = (entry.QuantityInProduction == null) ? 0 : entry.QuantityInProduction.Value;
                int? qRem = entry.Quantity - qProduct;
                if (qRem < currentQuantity)
                {
                    return false;
                }
            }
            return true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Once the content has rendered, the window is centred on the primary screen using its
            // Width and Height.
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = (SystemParameters.PrimaryScreenWidth - this.Width) / 2;
            Top = (SystemParameters.PrimaryScreenHeight - this.Height) / 2;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The check is run again here so that an over-limit value leaves the dialog open
            // without saving.
            CheckQuantities();
            if (Vm.HasTooMuch)
            {
                return;
            }

            if (this.ShowActivated)
            {
                Supplementary.Helpers.DbAction((DravovelDb db) =>
                    {
                        // Megnyitni
                        var worksheet = db.Worksheets.Include(i => i.OrderedProducts).Include(i => i.WorksheetProducts)
                                          .FirstOrDefault(x => x.WorkSheetNumber != null && x.WorkSheetNumber.Equals(WorksheetNumber));
                        // A missing worksheet is created with Waiting status and empty
                        // collections, then saved at once so it has an Id for the link check
                        // below.
                        if (worksheet == null)
                        {
                            worksheet = new Worksheet() { WorkSheetNumber = WorksheetNumber, WorksheetStatus = WorksheetStatus.Waiting,
                                                          OrderedProducts = new List<OrderedProduct>(),
                                                          WorksheetProducts = new List<WorksheetProductEntry>() };
                            db.Worksheets.Add(worksheet);
                            db.SaveChanges();
                        }

                                              
                        foreach (var entry in Vm.OpenEntries)
                        {
                            // get product (orderedproduct!!!)
                            var product = db.OrderedProducts.Include(i => i.Product).Include(i => i.Worksheets).ThenInclude(t => t.WorksheetProducts).FirstOrDefault(x => x.Id == entry.OrderedProduct.Id);
                            // Links the ordered product to the worksheet unless it is linked
                            // already.
                            if (!product.Worksheets.Any(w => w.Id == worksheet.Id))
                            {
                                product.Worksheets.Add(worksheet);
                            }

                            var product_entry = worksheet.WorksheetProducts.Where(w => w.Product?.Id == product.Id).FirstOrDefault();
                            // An existing entry for the same product has both quantities raised;
                            // for example, 5 plus 3 newly sent becomes 8 in both Quantity and
                            // QuantityInProduction.
                            if (product_entry != null)
                            {
                                product_entry.Quantity += entry.QuantityToProduction;
                                product_entry.QuantityInProduction += entry.QuantityToProduction;
                            }
                            else
                            {
                                // A new entry starts with QuantityReady 0 and both other
                                // quantities equal to the amount sent.
                                product_entry = new WorksheetProductEntry()
                                {
                                    Quantity = entry.QuantityToProduction,
                                    QuantityInProduction = entry.QuantityToProduction,
                                    QuantityReady = 0,
                                    Worksheet= worksheet,
                                    Product = product
                                };
                                worksheet.WorksheetProducts.Add(product_entry);
                            }
                        }

                        // One save commits all the links and worksheet entries together.
                        db.SaveChanges();
                    }
                );
                // DialogResult is set to true only after the database action has run.
                DialogResult = true;
                Close();
            }
        }

        public class ViewModel : Supplementary.BaseViewModel
        {
            private string _ProductionNumber;
            public string ProductionNumber
            {
                get => _ProductionNumber;
                set
                {
                    _ProductionNumber = value;
                    OnPropertyChanged(nameof(ProductionNumber));
                }
            }

            private int _MaxProductionNumber;
            public int MaxProductionNumber
            {
                get => _MaxProductionNumber;
                set
                {
                    _MaxProductionNumber = value;
                    OnPropertyChanged(nameof(MaxProductionNumber));
                }
            }

            private string _ProductionDate;
            public string ProductionDate
            {
                get => _ProductionDate;
                set
                {
                    _ProductionDate = value;
                    OnPropertyChanged(nameof(ProductionDate));
                }
            }

            public ObservableCollection<OpenOrderEntry> OpenEntries { get; set; } = new();
            private bool _HasTooMuch;
            /// <summary>
            /// Set by CheckQuantities; true while any entry asks for more than it has remaining.
            /// </summary>
            public bool HasTooMuch
            {
                get => _HasTooMuch;
                set
                {
                    _HasTooMuch = value;
                    OnPropertyChanged(nameof(HasTooMuch));
                }
            }
        }
    }
}
