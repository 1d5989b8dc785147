/*
 * A bindable row pairing a name and a product property group with a collection of labelled
 * properties. Name and PropertyGroup raise change notifications. Properties does not, so replacing
 * the collection is not reported to bindings.
 */
using System.Runtime.CompilerServices;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.MenuGrids
{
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
        /// Starts as null until a caller assigns a collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PropertyWithLabel> Properties { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When called without an argument, the caller's member name is filled in.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string field = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(field));
        }
        private string _Name;
        private ProductPropertyGroup _PropertyGroup;
    }
}
