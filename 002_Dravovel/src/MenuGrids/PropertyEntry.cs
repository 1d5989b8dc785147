using System.Runtime.CompilerServices;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// This is a plain holder with no change notification. Edits made after binding do not reach
    /// the UI.
    /// </summary>
    public class PropertyWithLabel
    {
        public ProductProperty Property { get; set; }
        public ProductCategory Category { get; set; }

        public string Label1 { get; set; }
        public string Label2 { get; set; }
        public string Label3 { get; set; }


    }
    public class PropertyEntry : System.ComponentModel.INotifyPropertyChanged
    {
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public ProductPropertyGroup PropertyGroup
        {
            get => _PropertyGroup;
            set
            {
                _PropertyGroup = value;
                OnPropertyChanged(nameof(PropertyGroup));
            }
        }

        /// <summary>
        /// Replacing this collection raises no notification. Adding or removing items does, through
        /// ObservableCollection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PropertyWithLabel> Properties { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the property name when the argument is omitted.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string field = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(field));
        }
        private string _Name;
        private ProductPropertyGroup _PropertyGroup;
    }
}
