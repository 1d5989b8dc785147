using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class PrintLabelModal
            : System.Windows.Window
    {
    }
}
