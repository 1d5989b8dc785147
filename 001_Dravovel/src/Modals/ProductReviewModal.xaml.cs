using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class ProductReviewModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public ProductReviewModal.ViewModel Vm { get; set; }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/productreviewmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\ProductReviewModal.xaml"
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
            public string Yes { get; set; }
            public ObservableCollection<string> ProductList { get; set; }
            public string Text { get; set; }

            public ViewModel()
            {
            }
        }
    }
}
