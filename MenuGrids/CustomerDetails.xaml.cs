/*
 * Shows and edits one customer in a window: the constructor builds the view model from the passed
 * customer plus the stores whose customer Id matches, all inside Helpers.DbAction. Save either
 * adds the customer or copies its values onto the row loaded by Id, then calls SaveChanges. Back
 * replaces the main content with a newly built customer list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dravovel.Supplementary;
using Dravovel.Db;
using Dravovel.Models;

namespace Dravovel.MenuGrids
{
    public partial class CustomerDetails : Window
    {
        /// <summary>
        /// Chooses between add and update on Save; it starts as the constructor argument and turns
        /// false after a save completes.
        /// </summary>
        private bool IsNew { get; set; }

        public CustomerDetails(Customer customer, bool isNew = false)
        {
            IsNew = isNew;
            Helpers.DbAction(db => Vm = new ViewModel
            {
                Customer = customer, IsDeleteVisible = !isNew, IsBackVisible = true,
                CustomerStores = new ObservableCollection<CustomerStore>(
                    db.Stores.Where(x => x.Customer != null && x.Customer.Id == customer.Id).ToList())
            });
            InitializeComponent();
        }

        private void CustomerSave_Click(object sender, RoutedEventArgs e)
        {
            Helpers.DbAction(db =>
            {
                if (IsNew)
                {
                    db.Customers.Add(Vm.Customer);
                }
                else
                {
                    // When no row has this Id, nothing is copied, but SaveChanges still runs.
                    var editCustomer = db.Customers.Where(x => x.Id == Vm.Customer.Id).FirstOrDefault();
                    if (editCustomer != null)
                    {
                        Vm.Customer.CopyValuesTo(editCustomer);
                    }
                }

                db.SaveChanges();
                // Cleared so a second click updates the now-stored customer instead of adding it
                // again; it is not reached if SaveChanges throws.
                IsNew = false;
            });
        }

        private void CustomerBack_Click(object sender, RoutedEventArgs e)
        {
            var customerList = new CustomerList();
            MainWindow.SetContent(customerList.Vm, customerList.CustomerListGrid);
        }
    }
}
