using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using Dravovel.Modules;
using System.Windows.Media.Media3D;
using System.Web;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewOrder.xaml
    /// </summary>
    public partial class NewOrder : Window
    {
        public ViewModel Vm { get; set; }

        public class ProductItem : BaseViewModel
        {

            public ProductEx2? Product { get; set; }
            /// <summary>
            /// Quantity and Price are nullable so an item can exist before they are entered.
            /// IsInvalid marks items that cannot be saved as they are.
            /// </summary>
            public int? Quantity { get; set; }

            public decimal? Price { get; set; }
            public bool IsInvalid { get; set; }
            public bool IsModified { get; set; }
            public string? Comment { get; set; }
            /// <summary>
            /// A value of -1 marks an item that has no position yet. Real positions start at 0.
            /// </summary>
            public int Index { get; set; } = -1;
            /// <summary>
            /// Links the item to an existing ordered product when an order is being edited.
            /// </summary>
            public int OrderedProductId { get; set; }

            public bool IsPartSelected { get; set; }
            public string Name { get; set; }
            public string CategoryName { get; set; }
            public string Properties { get; set; }
            public ObservableCollection<Fabric> Fabrics { get; set; }
            public int FabricCount { get; set; }
        }
        public class ViewModel : BaseViewModel
        {

            /// <summary>
            /// A plain field, so a change to it raises no notification and bindings cannot follow
            /// it.
            /// </summary>
            public int SelectedProduct;
            public ObservableCollection<Customer>? Customers { get; set; }
            public ObservableCollection<CustomerStore>? Stores { get; set; }
            public CustomerStore? SelectedStore { get; set; }
            public Customer? SelectedCustomer { get; set; }
            public List<ProductEx2>? Products { get; set; }
            public ObservableCollection<ProductItem> ProductList { get; set; }
            public string? BillingAddress { get; set; }
            public string? ShippingAddress { get; set; }
            public string? Comment { get; set; }
            public string? CustomerOrderNr { get; set; }
            /// <summary>
            /// IsCustomerSelected and IsEditableField are kept as separate flags from
            /// SelectedCustomer, and they must be updated along with it.
            /// </summary>
            public bool IsCustomerSelected { get; set; }
            public DateTime? OrderDate { get; set; }
            public bool IsEditableField { get; set; }

        }
    }
}
