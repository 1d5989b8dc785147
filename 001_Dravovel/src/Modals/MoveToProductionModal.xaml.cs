using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using static Dravovel.MenuGrids.OpenOrders;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class MoveToProductionModal
            : System.Windows.Window
    {
    }
}
