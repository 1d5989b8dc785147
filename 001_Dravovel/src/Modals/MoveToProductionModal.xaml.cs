using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.MenuGrids.OpenOrders;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class MoveToProductionModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector,
            System.Windows.Markup.IStyleConnector
    {
        public MoveToProductionModal.ViewModel Vm { get; set; }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/movetoproductionmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\MoveToProductionModal.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
                this._contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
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
            public ObservableCollection<OpenOrderEntry> OpenEntries { get; set; }
            public string ProductionNumber { get; set; }
            public int MaxProductionNumber { get; set; } = -1;
            public string ProductionDate { get; set; }
            public bool HasTooMuch { get; set; }

            public ViewModel()
            {
            }
        }
    }
}
