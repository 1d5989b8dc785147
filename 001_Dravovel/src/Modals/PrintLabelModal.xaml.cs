using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class PrintLabelModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public PrintLabelModal.ViewModel Vm { get; set; }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/printlabelmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\PrintLabelModal.xaml"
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

        public class PrintLabelEntry : BaseViewModel
        {
            public bool IsChecked { get; set; }
            public string Text { get; set; }
            public OrderedProduct OrderedProduct { get; set; }

            public PrintLabelEntry()
            {
            }
        }

        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<PrintLabelEntry> Items { get; set; }
            public ObservableCollection<System.Windows.Media.ImageSource> Images { get; set; }

            public ViewModel()
            {
            }
        }
    }
}
