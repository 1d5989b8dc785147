using System;
using System.Windows;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class ProductPropertyModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public ProductPropertyModal.ViewModel Vm { get; set; }

        public (bool?, string) GetResult() => (Vm.AffectsNorm, Vm.Text);

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/productpropertymodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\ProductPropertyModal.xaml"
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
            public string Text { get; set; }
            public bool AffectsNorm { get; set; }
            public ViewModel()
            {
            }
        }
    }
}
