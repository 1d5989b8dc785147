/*
 * Filters the dropdown on each key release by installing a predicate on the items' default view.
 * The predicate combines any filter already set there with a case-insensitive name match, so items
 * are hidden rather than removed.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dravovel.Supplementary
{
    /// <summary>
    /// An editable ComboBox that shows only the items whose name holds the typed text, within
    /// whatever filter its items already have.
    /// </summary>
    public class FilterComboBox : ComboBox
    {
        /// <summary>
        /// baseFilter keeps a filter installed by other code so it stays in force. textFilter is
        /// compared with view.Filter to tell this control's own predicate from a foreign one.
        /// </summary>
        private Predicate<object>? baseFilter;
        private Predicate<object>? textFilter;

        public FilterComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            StaysOpenOnEdit = true;
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);
            var view = CollectionViewSource.GetDefaultView(ItemsSource);
            var text = (Text ?? "").ToLower();
            // Filtering is skipped when the text equals the selected item's name, so choosing an
            // item does not narrow the list down to that item alone.
            if (view == null || (SelectedItem != null && GetName(SelectedItem)?.ToLower() == text))
                return;
            if (view.Filter != textFilter)
                baseFilter = view.Filter;
            textFilter = item => (baseFilter?.Invoke(item) ?? true) && GetName(item)?.ToLower().Contains(text) == true;
            view.Filter = textFilter;
            IsDropDownOpen = true;
        }

        private static string? GetName(object item) => item is IFilterable f ? f.Name : item?.ToString();
    }
}
