/*
 * Lists all customers sorted by name and narrows the grid as the user types. The constructor loads
 * the customers through Helpers.DbAction and wraps them in the view model's collection. A
 * double-click on a customer row opens CustomerDetails in update mode, and the add button opens it
 * with a blank customer in add mode. Typing three or more characters sets a case-insensitive
 * filter on the grid's default collection view, and shorter text removes the filter.
 */
using Dravovel.Supplementary;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using Dravovel.Models;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for CustomerList.xaml
    /// </summary>
    public partial class CustomerList
    {
        public class ViewModel : BaseViewModel
        {
            private string _CustomerSearch;

            public string CustomerSearch
            {
                get => _CustomerSearch;
                set
                {
                    _CustomerSearch = value;
                    OnPropertyChanged(nameof(CustomerSearch));
                }
            }

            public ObservableCollection<Customer> CustomersList { get; set; } = new ObservableCollection<Customer>();
        }

        public ViewModel Vm { get; set; }

        public CustomerList()
        {
            InitializeComponent();

            // Starts empty so the view model still receives a list if the query assigns nothing.
            var customers = new System.Collections.Generic.List<Customer>();
            Helpers.DbAction(db =>
            {
                // Turned off before the query so navigation properties of the loaded customers are
                // not fetched when accessed later.
                db.ChangeTracker.LazyLoadingEnabled = false;
                customers = db.Customers.OrderBy(o => o.Name).ToList();
            });
            Vm = new ViewModel
            {
                CustomersList = new ObservableCollection<Customer>(customers)
            };
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is DataGrid list)
            {
                // A null selection or an item that is not a Customer does nothing.
                if (list.SelectedItem is Customer c)
                {

                    var customer = new CustomerDetails(c);
                    // Opened with isNew false, so Save updates this row.
                    MainWindow.SetContent(customer.Vm, customer.CustomerDetailsGrid);
                }
            }
        }

        private void AddCustomer_Click(object sender, RoutedEventArgs e)
        {
            var customer = new Customer();
            var customerDetails = new CustomerDetails(customer, true);
            // Content is swapped only when the details view model was built.
            if (customerDetails.Vm != null)
            {
                MainWindow.SetContent(customerDetails.Vm, customerDetails.CustomerDetailsGrid);
            }
        }

        private void FilterList(string filter)
        {
            // Each call replaces the previous predicate on the default view rather than adding
            // another one.
            var customerList = CollectionViewSource.GetDefaultView(dgCustomers.ItemsSource);
            customerList.Filter = customer =>
            {
                if (customer is Customer c)
                {
                    var lower = filter.ToLower();
                    // A null field counts as no match through "?." with "== true". For example,
                    // the filter "ANN" becomes "ann" and matches the name "Joanne" or an email
                    // containing "anna".
                    return c.Name?.ToLower().Contains(lower) == true ||
                           c.ShortName?.ToLower().Contains(lower) == true ||
                           c.Email?.ToLower().Contains(lower) == true ||
                           c.Phone?.ToLower().Contains(lower) == true ||
                           c.BillingAddress?.ToLower().Contains(lower) == true;
                }

                // Items that are not customers are hidden while a filter is set.
                return false;
            };
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox t)
            {
                // For example, "an" shows every row, while "ann" starts filtering.
                if (t.Text.Length >= 3)
                {
                    FilterList(t.Text);
                }
                else
                {
                    // clear filter
                    var customerList = CollectionViewSource.GetDefaultView(dgCustomers.ItemsSource);
                    // A null filter shows every item in the view again.
                    customerList.Filter = null;
                }
            }
        }
    }
}
