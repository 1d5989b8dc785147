using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Modules;
using Dravovel.Supplementary;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Expression = System.Linq.Expressions.Expression;
using System.Resources;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for NewProduct.xaml
    /// </summary>
    public partial class NewProduct : Window
    {
        public ViewModel Vm { get; set; }

        /// <summary>
        /// Index keeps an entry's position in its list, so Name can be shown while the position is
        /// used.
        /// </summary>
        public class PropEntry
        {
            public int Index { get; set; }
            public string Name { get; set; }
        }
        
        public class ClickCommand : ICommand
        {
            public NewProduct parentClass;
            public event EventHandler? CanExecuteChanged;

            public bool CanExecute(object? parameter)
            {
                return true;
            }

            public void Execute(object? parameter)
            {
                ViewModel vm = (ViewModel)parentClass.DataContext;
                MessageBox.Show((string)Dravovel.Langs.misc_val.Not_done);
                vm.PropsVisibility = !vm.PropsVisibility;

            }

        }

        public class GroupItem
        {
            public string? Label { get; set; }
            public object? Data { get; set; }
        }

        public class RowData
        {
            public ObservableCollection<Row> Data { get; set; }
        }
        /// <summary>
        /// Quantity is a plain auto property; OnPropertyChanged raises change events only when
        /// called.
        /// </summary>
        public class Row : INotifyPropertyChanged
        {
            public decimal Quantity { get; set; }
            public event PropertyChangedEventHandler? PropertyChanged;
            protected void OnPropertyChanged(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        /// <summary>
        /// Carries a part's material choice. UnitPrice is kept as text, and the quantities are kept
        /// per row.
        /// </summary>
        public class PartEntry:INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string field = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));

            }
            public string Name { get; set; }
            public string ShortName { get; set; }
            public Material? SelectedMaterial { get; set; }
            public string UnitPrice { get; set; }
            public ObservableCollection<Row>? Quantities { get; set; }
            public string? SelectedMaterialName { get; set; }
            public bool IsEnabled { get; set; }

        }
        public class ViewModel : BaseViewModel
        {
            public string? DefaultPrice { get; set; }
            public string Name { get; set; }
            public List<Product> ProductNames { get; set; }
            public ObservableCollection<ExtendedComboEntry> ProductTypes { get; set; }
            public ObservableCollection<CheckComboEntry> ProductSizes { get; set; }
            public ObservableCollection<PropEntry> Prop1Strings { get; set; }
            public ObservableCollection<PropEntry> Prop2Strings { get; set; }
            public ObservableCollection<Material> Materials { get; set; }
            public ObservableCollection<ProductPart> ProductParts { get; set; }
            public Product? SelectedToCopy { get; set; }
            public ObservableCollection<PartEntry> Parts { get; set; }
            public string PropLabel1 { get; set; }
            public string PropLabel2 { get; set; }
            public bool PropsVisibility { get; set; }
            public bool SizeVisibility { get; set; }
            public bool Prop2Visibility { get; set; }
            public ProductSize? SelectedProductSize { get; set; }
            public PropEntry SelectedProp1 { get; set; }
            public PropEntry SelectedProp2 { get; set; }
            public string TextWhenClosed { get; set; }
            public ClickCommand clickCommand { get; set; }
            public object? SelectedProductTypeEx { get; set; }
            public ObservableCollection<GroupItem> Groups { get; set; }
            public ObservableCollection<CheckComboEntry> SelectedProperties { get; set; }
            /// <summary>
            /// Maps keys to their option lists. The converter sorts by key before crossing them, so
            /// the key order sets the word order in group labels.
            /// </summary>
            public Dictionary<int,ObservableCollection<CheckComboEntry>> List { get; set; }
            public List<TreeItem> TreeItems { get; set; }
            public ViewModel() : base()
            {
            }

        }
    }
    public class TreeItem : ITreeItem
    {
        public ObservableCollection<ITreeItem> Items { get; set; }
        public MaterialCategory? Category { get; set; }
        public string Title { get; set; }
    }
    public static class Extensions
    {
        /// <summary>
        /// Returns default(T) when the string does not match a member name or number, so callers
        /// cannot tell a failed parse from the first (zero) member.
        /// </summary>
        public static T ToEnum<T>(this string data) where T : struct
        {
            return Enum.TryParse(data, out T result) ? result : default;
        }
        /// <summary>
        /// Parses the number through its string form. TryParse accepts any numeric string, so a
        /// value with no named member is returned as that raw number rather than default.
        /// </summary>
        public static T ToEnum<T>(this int data) where T : struct
        {
            return Enum.TryParse(data + "", out T result) ? result : default;
        }
        /// <summary>
        /// Builds every combination that takes one item from each inner sequence, in source order.
        /// For example, {A,B} and {1,2} give A1, A2, B1, B2. An empty outer source yields one empty
        /// combination, and any empty inner sequence yields no combinations at all.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CrossProduct<T>(this IEnumerable<IEnumerable<T>> source)
        {
            // The seed is a single empty combination, so the first sequence's items each start a
            // combination of length one.
            var seed = new T[] { }.AsEnumerable();
            return source.Aggregate(
              seed: new[] { seed }.AsEnumerable(),
              func: (accumulator, sequence) => from accseq in accumulator
                                               from item in sequence
                                               select accseq.Concat(new[] { item }));
        }

    }
    public class GroupSourceConverter2 : IValueConverter
    {
        
        /// <summary>
        /// These are static, so all converter instances share the last window passed to setParent.
        /// setParent must run before the first Convert, or vm is null.
        /// </summary>
        static NewProduct.ViewModel vm;
        static NewProduct parent;
        public static void setParent(NewProduct p)
        {
            parent = p;
            vm = (NewProduct.ViewModel)p.DataContext;
        }
        /// <summary>
        /// Produces one group per combination of the property lists, with the lists taken in
        /// ascending key order. The incoming value itself is not used to build the groups.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var des = (ObservableCollection<CheckComboEntry>)value;
            var props= (ObservableCollection<CheckComboEntry>)vm.SelectedProperties;
            IEnumerable<IEnumerable<CheckComboEntry>> right= vm.List.OrderBy(x => x.Key).Select(y => y.Value).CrossProduct();
            // When the selected properties do not match the combination length, each label is
            // built only from the combination's own entries.
            if (props==null || props.Count != right.First().Count())
            {
                // Reads Title by reflection from the window passed to setParent, only for the log
                // text.
                Log.Add(" value= array"+ parent.GetType().GetProperty("Title").GetValue(parent));
                var groups = right.Select(x => new NewProduct.GroupItem() { Label = String.Join(" ", x.ToList().ConvertAll(x => x.Label.Text.Trim())), Data = x.ToList() }).ToList();
                return groups;
            }
            else
            {
                Log.Add("value= cell of PROPERTY):  " + parent.GetType().GetProperty("Title").GetValue(parent));
                // Keeps every selected label except the last one and replaces that position with
                // the combination's last entry. For example, selected "Red Large" with combination
                // "Blue Small" gives the label "Red Small".
                var element = props.ToList().ConvertAll(x=>x.Label.Text.Trim());
                element.RemoveAt(element.Count - 1);
                var groups = right.Select(x => new NewProduct.GroupItem() { Label = String.Join(" ", element)+" "+x.Last().Label.Text.Trim(), Data = x.ToList() }).ToList();
                return groups;

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
                return null;
        }
    }
    public class GroupSourceConverterEx : IValueConverter
    {
        static Window vm;
        
        public static void setParent(Window p)
        {
            
            vm = p;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return null;
        }
    }
}
