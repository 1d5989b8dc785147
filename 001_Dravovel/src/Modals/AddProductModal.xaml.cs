using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Dravovel.Models;
using Dravovel.Supplementary;
using Dravovel.Db;

namespace Dravovel.Modals
{
    public partial class AddProductModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public AddProductModal.ViewModel Vm { get; set; }

        public List<VariantEntry> SelectionResult { get; set; }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/addproductmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\AddProductModal.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
        public class ProductEntry
        {
            public ProductCategory Category { get; set; }
            public string Name { get; set; }
            public ObservableCollection<VariantEntry> Variants { get; set; }
            public List<ProductProperty> ProductProperties { get; set; }
        }
        public class VariantEntry
        {
            public string Name { get; set; }
            public List<ProductProperty> ProductProperties { get; set; }
            public ProductEx2 Product { get; set; }
            public bool IsSelected { get; set; }
        }
        public class PropItem
        {
            public ProductProperty ProductProperty { get; set; }
            public bool IsChecked { get; set; }
        }
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<ProductCategory> ProductTypes { get; set; }
            public ObservableCollection<ProductEntry> Products { get; set; }
            public ObservableCollection<VariantEntry> ProductVariants { get; set; }
            public ObservableCollection<GroupItem> Groups { get; set; }
            public Dictionary<int, ObservableCollection<CheckComboEntry>> List { get; set; }
            public ClickCommand clickCommand { get; set; }
            public string Search { get; set; }
            public ProductCategory SelectedProductType { get; set; }
            public ProductEntry SelectedProduct { get; set; }
            public HashSet<ProductProperty> ProductProps { get; set; }

            public class GroupItem
            {
                public string Label { get; set; }
                public List<PropItem> Data { get; set; }

            }
            public ViewModel()
            {
            }
        }
        public class ClickCommand : System.Windows.Input.ICommand
        {
            public AddProductModal parentClass;
            public event EventHandler CanExecuteChanged;
            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
                if (parameter == null)
                {
                    return;
                }
                var variant = (VariantEntry)parameter;
                if (variant != null)
                {
                    this.parentClass.SelectionResult = parentClass.Vm.ProductVariants
                     .Where(r => r.ProductProperties.Intersect(variant.ProductProperties).Count() == variant.ProductProperties.Count()
                         && r.ProductProperties.Except(variant.ProductProperties).Count() == 0).ToList();
                    parentClass.DialogResult = true;
                    parentClass.Close();
                }
            }
        }
    }
}
