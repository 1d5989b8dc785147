namespace Dravovel.Supplementary
{
    /// <summary>
    /// One tickable entry of a check list: shown Text, the Data it stands for, and for product
    /// sizes the size's id.
    /// </summary>
    public class CheckComboEntry : BaseViewModel
    {
        public string? Text { get; set; }
        public object? Data { get; set; }
        public int SizeId { get; set; }

        private bool _IsChecked;
        public bool IsChecked
        {
            get => _IsChecked;
            set { _IsChecked = value; OnPropertyChanged(); }
        }
    }
}
