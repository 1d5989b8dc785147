/*
 * Supplies the dialog's entered text, giving an empty string instead of null when the view model
 * holds none.
 */
using System;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class AddItemModal
            : System.Windows.Window
    {
        public string GetResult() => Vm.Text ?? "";
    }
}
