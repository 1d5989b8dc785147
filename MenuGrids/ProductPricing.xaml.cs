/*
 * A window that raises product prices for chosen product categories from a chosen date by adding
 * new price records. The constructor loads every category into the view model's entry list, and
 * that model is the window's DataContext. The check box handlers keep each entry's selection and
 * the pricing switch in step. Ok_Click reads the percentage or fixed amount from the view model
 * and passes each raised price to setPrice, which stores it as a new record valid from the change
 * date.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for ProductPricing.xaml
    /// </summary>
    public partial class ProductPricing : Window

    {
        public ViewModel Vm;

        public ProductPricing()
        {
            InitializeComponent();
            // The change date starts as tomorrow and percentage mode is on, while fixed mode and
            // pricing are off until an entry is ticked.
            Vm = new ViewModel() { ChangeDate = Tomorrow, IsPricingEnabled = false, IsRisePercent = true, StartDate = DateTime.Now };
            DataContext = Vm;
            Helpers.DbAction(db =>
            {
                var pc = db.ProductCategories.ToList();
                int i = 0;
                foreach (var a in pc)
                {
                    // Each entry gets its own group name (Group0, Group1, …) from the running
                    // counter.
                    Vm.PricingEntries.Add(new PricingEntry { Type = a.Name, GroupName = $"Group{i++}", ProductType = a });
                }
            });
        }

        /// <summary>
        /// A selectable row for one product category; only IsSelected raises change notifications.
        /// </summary>
        public class PricingEntry : BaseEntity
        {
            public ProductCategory ProductType { get; set; }

            public bool IsSelected
            {
                get => _IsSelected;
                set
                {
                    _IsSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
            public string Type { get; set; }
            public string GroupName { get; set; }

            private bool _IsSelected;
        }
        /// <summary>
        /// Holds the dialog's inputs; rise amounts stay strings and are parsed only in Ok_Click.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            public DateTime ChangeDate { get; set; }
            public DateTime? StartDate { get; set; }
            public ObservableCollection<PricingEntry> PricingEntries { get; set; } = new();
            public bool IsPricingEnabled
            {
                get => _IsPricingEnabled;
                set
                {
                    _IsPricingEnabled = value;
                    OnPropertyChanged(nameof(IsPricingEnabled));
                }
            }
            public string RisePercent
            {
                get => _RisePercent;
                set
                {
                    _RisePercent = value;
                    OnPropertyChanged(nameof(RisePercent));
                }
            }

            public string RiseFixed
            {
                get => _RiseFixed;
                set
                {
                    _RiseFixed = value;
                    OnPropertyChanged(nameof(RiseFixed));
                }
            }

            public bool IsRisePercent
            {
                get => _IsRisePercent;
                set
                {
                    _IsRisePercent = value;
                    OnPropertyChanged(nameof(IsRisePercent));
                }
            }

            public bool IsRiseFixed
            {
                get => _IsRiseFixed;
                set
                {
                    _IsRiseFixed = value;
                    OnPropertyChanged(nameof(IsRiseFixed));
                }
            }

            private bool _IsPricingEnabled;
            private string _RisePercent;
            private string _RiseFixed;
            private bool _IsRisePercent;
            private bool _IsRiseFixed;
        }
        /// <summary>
        /// This is computed on every read, so it always gives the day after the current date.
        /// </summary>
        public static DateTime Tomorrow { get => DateTime.Today.AddDays(1); }

        /// <summary>
        /// Every product of each ticked type gets its prices raised from the chosen date: by the
        /// percentage or by the amount. For each fabric priority the product has records for, the
        /// newest record valid on that date is raised. Unreadable input gives a zero price, which
        /// changes nothing.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Counts the price records that get a non-zero new price, and picks the message shown
            // at the end.
            int changed = 0;
            Helpers.DbAction(db =>
            {
                foreach (var item in Vm.PricingEntries.Where(x => x.IsSelected))
                {
                    // The query loads the price records and their fabric categories, so setPrice
                    // can copy the category. ToList reads the products before any new record is
                    // added.
                    foreach (var product in db.ProductExs.Include(i => i.PriceRecords).ThenInclude(t => t.FabricCategory).Where(w => w.ProductCategory.Id == item.ProductType.Id).ToList())
                    {
                        // The newest record valid on the chosen date, one for each fabric priority.
                        foreach (var current in product.PriceRecords.Where(w => w.ValidFrom <= Vm.ChangeDate).GroupBy(g => g.FabricPriority)
                            .Select(s => s.OrderByDescending(o => o.ValidFrom).First()).ToList())
                        {
                            // Stays zero when neither mode has readable input, and setPrice then
                            // skips the record.
                            decimal newPrice = decimal.Zero;

                            if (Vm.IsRisePercent && Vm.RisePercent != null && Vm.RisePercent.Length > 0)
                            {
                                if (!decimal.TryParse(Vm.RisePercent, out decimal change))
                                {
                                }
                                else
                                {
                                    // For example, a price of 1000 with "10" gives 1000 × 1.10 =
                                    // 1100; "-5" gives 950.
                                    newPrice = current.Price * (1 + change / 100);
                                }
                            }
                            // This test comes after the percentage one and starts again from the
                            // old price, so when both modes are on, the fixed amount wins.
                            if (Vm.IsRiseFixed && Vm.RiseFixed != null && Vm.RiseFixed.Length > 0)
                            {
                                if (!decimal.TryParse(Vm.RiseFixed, out decimal change))
                                {
                                }
                                else
                                {
                                    // For example, a price of 1000 with "250" gives 1250.
                                    newPrice = current.Price + change;
                                }
                            }

                            if (newPrice != 0)
                            {
                                changed++;
                            }
                            setPrice(db, current, newPrice, Vm.ChangeDate);
                        }
                    }
                }
                db.SaveChanges();


            });
            // Queued on the dispatcher, so the message box opens after this handler returns.
            Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(changed > 0 ? "Az árakat sikeresen frissítettem." : "Egyetlen ár sem változott.")));
        }

        /// <summary>
        /// The new record keeps the raised record's product, fabric priority and fabric category.
        /// </summary>
        private void setPrice(DravovelDb db, PriceRecord current, decimal newPrice, DateTime validFrom)
        {
            if (newPrice != 0)
            {
                // For example, with records valid from day 1 and day 10 and a change date of day
                // 5, the day-1 record is raised. The new record, valid from day 5, then takes
                // effect on that date.
                var record = new PriceRecord
                {
                    Price = newPrice,
                    ValidFrom = validFrom,
                    ProductEx = current.ProductEx,
                    FabricPriority = current.FabricPriority,
                    FabricCategory = current.FabricCategory,
                };
                db.PriceRecords.Add(record);
                if (Vm.ChangeDate.Date == DateTime.Now.Date)
                {
                }

                // Saves after each added record, and the final SaveChanges in Ok_Click then writes
                // whatever is left.
                db.SaveChanges();
            }
        }
        /// <summary>
        /// Checks only the typed chunk, so text like "1.2.3" or "5-" can still get in.
        /// decimal.TryParse then fails, and the record is not changed.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex deci = new("^[0-9.-]+$");
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // if there's any non-numeric value
            if (!deci.IsMatch(e.Text))
                // Don't let those characters in the TextBox
                e.Handled = true;

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// The header check box sets every entry to its own state, and an indeterminate (null)
        /// state counts as unticked.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox ch)
            {
                foreach (var item in Vm.PricingEntries)
                {
                    item.IsSelected = ch.IsChecked == true;
                }
            }
        }

        /// <summary>
        /// Pricing is turned on as soon as one ticked entry is found and turned off when none are
        /// ticked.
        /// </summary>
        private void EntryCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var item in Vm.PricingEntries)
            {
                if (item.IsSelected)
                {
                    Vm.IsPricingEnabled = true;
                    return;
                }
            }
            Vm.IsPricingEnabled = false;
        }
    }

}
