using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class ProductReviewModal
            : System.Windows.Window
    {
    }
}
