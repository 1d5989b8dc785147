using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for ProdType.xaml
    /// </summary>
    public partial class ProductTypeWindow : Window
    {
        public ViewModel Vm { get; set; } = new();

        /// <summary>
        /// A display name paired with the category it stands for.
        /// </summary>
        public class CategoryEntry : INotifyPropertyChanged
        {

            public string Name { get; set; }
            public ProductCategory Category { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string field = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
            }
        }

        /// <summary>
        /// Data holds either a ProdType value or a nested collection of GroupItem, as the
        /// constructor builds them.
        /// </summary>
        public class GroupItem
        {
            public string Label { get; set; }
            public object Data { get; set; }
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<ExtendedComboEntry> ProductTypes { get; set; } = new();
            public ObservableCollection<CategoryEntry> ProductCategories { get; set; } = new();
            public ObservableCollection<ProductPropertyGroup> PropertyGroups { get; set; } = new();
            public ObservableCollection<GroupItem> Groups { get; set; }
            public ObservableCollection<CheckComboEntry> SelectedProperties { get; set; } = new();
            public ObservableCollection<PropertyEntry> AvailableProps { get; set; } = new();
            public ObservableCollection<PropertyEntry> AddedProps { get; set; } = new();
            /// <summary>
            /// Keyed by the int value of a ProdType. GroupSourceConverter fills and overwrites the
            /// entries.
            /// </summary>
            public Dictionary<int, ObservableCollection<ExtendedComboEntry>> List { get; set; } = new();
            public ClickCommand ClickCommand { get; set; } = new();
            public object SelectedProductType { get; set; }
            public bool PropertiesVisibility { get; set; } = false;
            public bool CatVisibility { get; set; } = false;
            public bool PropVisibility { get; set; } = true;
            public bool NewCategoryHelpVisibility { get; set; } = false;

            public PropertyEntry SelectedAvailableProp { get; set; }
            public PropertyEntry SelectedAddedProp { get; set; }
            public string AddedPropsLabel { get; set; } = "Már hozzáadott kategóriák";
            public string EditCategoryText { get; set; } = "Kategória létrehozása";
            public ProductCategory EditedCategory { get; }
        }

        /// <summary>
        /// parentClass must be set before Execute runs, or every branch throws. CanExecute is
        /// always true and CanExecuteChanged is never raised, so the command stays enabled.
        /// </summary>
        public class ClickCommand : ICommand
        {
            public ProductTypeWindow parentClass;
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;

            }

            public void Execute(object parameter)
            {
                // A parameter that is not a string throws InvalidCastException. A null one matches
                // no branch, so nothing happens. No branch writes to the database; every change
                // stays in memory.
                if ((string)parameter == "save")
                {
                    // The name is the entry count before the add. With 3 entries the new category
                    // is named "3".
                    var newCat = new ProductCategory() { Name = parentClass.Vm.AvailableProps.Count.ToString() };
                    // Only the first property of each added entry is taken. An entry with an empty
                    // Properties list makes First() throw.
                    foreach (var v in parentClass.Vm.AddedProps)
                        newCat.Properties.Add(v.Properties.First().Property);
                    // Property is null here because the entry stands for the whole new category.
                    parentClass.Vm.AvailableProps.Add(new PropertyEntry() { Name = newCat.Name, Properties = new ObservableCollection<PropertyWithLabel> { new PropertyWithLabel { Property = null, Category = newCat } } });
                    Debug.WriteLine(parentClass.Vm.AddedProps.Count);
                    // Cleared only after the properties are copied. The category keeps its own
                    // references, so clearing does not empty it.
                    parentClass.Vm.AddedProps.Clear();
                    Debug.WriteLine(parentClass.Vm.AddedProps.Count);
                    MessageBox.Show("Kategória sikeresen létrehozva.");
                    // Only "save" switches the help text off and shows the properties panel.
                    parentClass.Vm.NewCategoryHelpVisibility = false;
                    parentClass.Vm.PropertiesVisibility = true;
                } else if ((string)parameter == "new")
                {
                    // Same steps as "save", but the visibility flags are left unchanged.
                    var newCat = new ProductCategory() { Name = parentClass.Vm.AvailableProps.Count.ToString() };
                    foreach (var v in parentClass.Vm.AddedProps)
                        newCat.Properties.Add(v.Properties.First().Property);
                    parentClass.Vm.AvailableProps.Add(new PropertyEntry() { Name = newCat.Name, Properties = new ObservableCollection<PropertyWithLabel> { new PropertyWithLabel { Property = null, Category = newCat } } });
                    Debug.WriteLine(parentClass.Vm.AddedProps.Count);
                    parentClass.Vm.AddedProps.Clear();
                    Debug.WriteLine(parentClass.Vm.AddedProps.Count);
                    MessageBox.Show("Kategória sikeresen létrehozva.");
                }
                else if ((string)parameter == "edit")
                {
                    // Appends to the existing category without checking for properties it already
                    // has, so one can end up listed twice.
                    var newCat = parentClass.Vm.EditedCategory;
                    foreach (var v in parentClass.Vm.AddedProps)
                        newCat.Properties.Add(v.Properties.First().Property);
                    parentClass.Vm.AddedProps.Clear();
                    MessageBox.Show("Kategória szerkesztése sikeresen megtörtént.");
                }
            }
        }

        public ProductTypeWindow()
        {
            InitializeComponent();
            // Every ProdType value is listed, including Unknown and Sarok.
            foreach (var pt in Enum.GetValues(typeof(ProdType)))
            {
                Vm.ProductTypes.Add(new ExtendedComboEntry { Name = EnumHelper.GetEnumDescription((ProdType)pt), Value = (ProdType)pt });
            }
            using (var db = new AppDbContext())
            {
                // Categories whose ProductProperty has Id 2 are left out. ToList runs the query
                // before the context is disposed.
                Vm.ProductCategories = new ObservableCollection<CategoryEntry>(db.ProductCategories.Where(x => x.ProductProperty.Id != 2).Select(x => new CategoryEntry { Category = x, Name = x.Name }).ToList());
                // The collection copies the rows while the context is still open.
                Vm.PropertyGroups = new ObservableCollection<ProductPropertyGroup>(db.ProductPropertyGroups.AsEnumerable());
            }
            var pg = new ObservableCollection<GroupItem>();
            var list = new ObservableCollection<GroupItem>();
            foreach (var prod in Vm.ProductTypes)
            {
                // Unknown and Sarok are kept out of the grouping list.
                if ((ProdType)prod.Value != ProdType.Unknown && (ProdType)prod.Value != ProdType.Sarok)
                    list.Add(new GroupItem() { Label = prod.Name, Data = prod.Value });
            }
            Debug.WriteLine(list.Count);
            // There is a single top-level group, and every product type sits under it.
            pg.Add(new GroupItem() { Label = "Termékcsalád szerint", Data = list });
            Vm.Groups = pg;
            // The collections are replaced before DataContext is set, so the first binding pass
            // already sees the loaded data.
            DataContext = Vm;
            // Set last. The command must not run before the constructor finishes.
            Vm.ClickCommand.parentClass = this;
        }
    }
}
