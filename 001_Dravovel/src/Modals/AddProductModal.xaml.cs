using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Dravovel.Models;
using Dravovel.Supplementary;
using Dravovel.Db;

namespace Dravovel.Modals
{
    public partial class AddProductModal
            : System.Windows.Window
    {
    }
}
