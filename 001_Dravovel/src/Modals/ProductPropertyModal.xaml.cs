using System;
using System.Windows;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class ProductPropertyModal
            : System.Windows.Window
    {
    }
}
