using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Dravovel.Models;

namespace Dravovel.MenuGrids
{
    public class PropertyEntry : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public ProductPropertyGroup PropertyGroup { get; set; }
        /// <summary>
        /// ClickCommand reads First() of this list, so an entry it uses must hold at least one
        /// item.
        /// </summary>
        public ObservableCollection<PropertyWithLabel> Properties { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name, so a setter can call this with no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string field = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
        }
    }
}
