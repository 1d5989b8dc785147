/*
 * Lists orders newest first with their customers, and narrows the list as the search text changes.
 * A double-click opens the selected order in the NewOrder screen, and the button opens a blank
 * NewOrder. The filter is set on the collection's default view, so the same ObservableCollection
 * stays bound while rows are hidden.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    public partial class Orders
    {
        public Orders()
        {
            InitializeComponent();
            Vm = new ViewModel();
            Helpers.DbAction(db =>
            {
                // Customer is loaded together with the orders because the search reads
                // Customer.Name after this context has been disposed.
                Vm.Orders = new ObservableCollection<Order>(db.Orders.Include(i => i.Customer).OrderByDescending(o => o.Date).ToList());
            });
        }

        private void OrderSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var search = (Vm.OrderSearch ?? "").ToLower();
            // The match is a case-insensitive substring test on order number, customer name or
            // shipping address. An empty search keeps every order that has at least one of these
            // set, while an order with all three null is hidden.
            CollectionViewSource.GetDefaultView(Vm.Orders).Filter = item => item is Order o &&
                (o.OrderNumber?.ToLower().Contains(search) == true
                 || o.Customer?.Name?.ToLower().Contains(search) == true
                 || o.ShippingAddress?.ToLower().Contains(search) == true);
        }

        private void Order_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Vm.SelectedOrder != null)
            {
                var newOrder = new NewOrder(Vm.SelectedOrder);
                MainWindow.SetContent(newOrder.Vm, newOrder.NewOrderGrid);
            }
        }

        private void NewOrder_Click(object sender, RoutedEventArgs e)
        {
            var newOrder = new NewOrder();
            MainWindow.SetContent(newOrder.Vm, newOrder.NewOrderGrid);
        }
    }
}
