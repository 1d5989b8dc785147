using System.ComponentModel;

namespace Dravovel.Db
{
    /// <summary>
    /// Common base of every stored model: the key and change notification for bound screens.
    /// </summary>
    public class BaseEntity : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
