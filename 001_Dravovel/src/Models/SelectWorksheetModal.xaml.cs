using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Windows.Threading;
using System.Diagnostics;

namespace Dravovel.Models
{
    public partial class SelectWorksheetModal
     : System.Windows.Window
        , System.Windows.Markup.IComponentConnector
    {
        public SelectWorksheetModal.ViewModel Vm { get; set; }
        public string GetWsnNumber()
        {
            if (Vm.SelectedWorksheet == null)
            {
                return null;
            }
            return Vm.SelectedWorksheet.WorkSheetNumber;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/selectworksheetmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\SelectWorksheetModal.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                default:
                    this._contentLoaded = true;
                    break;
            }
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<Worksheet> Worksheets { get; set; }
            public bool hasWorksheets { get; set; }
            public Worksheet SelectedWorksheet { get; set; }

            public ViewModel()
            {
                this.Worksheets = new ObservableCollection<Worksheet>();
            }
        }
    }

    public class ProductSize : Dravovel.Db.BaseEntity
    {
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(32)]
        public string Size { get; set; }
        public string FullSize { get; set; }
        public virtual System.Collections.Generic.ICollection<Dravovel.Models.Product> Products { get; set; }
        public virtual System.Collections.Generic.ICollection<Dravovel.Models.ProductPartSize> ProductPartSizes { get; set; }
        public ProductSize() { }
    }
    public class Worksheet : Dravovel.Db.BaseEntity
    {
        [System.ComponentModel.DataAnnotations.StringLength(16)]
        public string WorkSheetNumber { get; set; }
        public System.Collections.Generic.ICollection<OrderedProduct> OrderedProducts { get; set; }
        public Dravovel.Models.WorksheetStatus WorksheetStatus { get; set; }
        public System.Collections.Generic.ICollection<Dravovel.Models.WorksheetProductEntry> WorksheetProducts { get; set; }
        public Worksheet() { }
    }
    public class WorksheetNumber : Dravovel.Db.BaseEntity
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Number { get; set; }
        public WorksheetNumber() { }
    }

    public class WorksheetProductEntry : Dravovel.Db.BaseEntity
    {
        public Dravovel.Models.Worksheet Worksheet { get; set; }
        public Dravovel.Models.OrderedProduct Product { get; set; }
        public int Quantity { get; set; }
        public int QuantityInProduction { get; set; }
        public int? QuantityReady{ get; set; }
        public WorksheetProductEntry() { }
    }
}
