using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.MenuGrids;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class EditProductModal
            : System.Windows.Window
    {
    }
}
