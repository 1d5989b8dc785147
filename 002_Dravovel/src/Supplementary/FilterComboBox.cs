using System.Windows.Controls;
using System.Windows.Data;

namespace Dravovel.Supplementary
{
    /// <summary>
    /// An editable ComboBox that shows only the items whose name holds the typed text.
    /// </summary>
    public class FilterComboBox : ComboBox
    {
        public FilterComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            StaysOpenOnEdit = true;
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);
            var text = Text ?? "";
            if (SelectedItem != null && GetName(SelectedItem) == text)
                return;
            CollectionViewSource.GetDefaultView(ItemsSource).Filter = item =>
                GetName(item)?.ToLower().Contains(text.ToLower()) == true;
            IsDropDownOpen = true;
        }

        private static string? GetName(object item) => item is IFilterable f ? f.Name : item?.ToString();
    }
}
