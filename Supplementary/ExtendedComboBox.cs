using System;
using System.Windows.Controls;

namespace Dravovel.Supplementary
{
    /// <summary>
    /// A ComboBox whose entry with no Data (the "add new ..." entry; among sizes, the one with no
    /// SizeId either) raises ExtraItemSelected instead of staying selected. Tag carries the
    /// caller's key, such as a group id.
    /// </summary>
    public class ExtendedComboBox : ComboBox
    {
        public event EventHandler? ExtraItemSelected;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (SelectedItem is ExtendedComboEntry { Data: null } or CheckComboEntry { Data: null, SizeId: 0 })
            {
                SelectedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                ExtraItemSelected?.Invoke(this, EventArgs.Empty);
                return;
            }
            base.OnSelectionChanged(e);
        }
    }
}
