using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dravovel.MenuGrids;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    public partial class EditProductModal
            : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public EditProductModal.ViewModel Vm;

        public (int, ObservableCollection<NewProductEx.ViewModel.FabricCategoryEntry>) GetResult() => (Vm.FabricCount, Vm.FabricCategoryItems);

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/editproductmodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\EditProductModal.xaml"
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
            public ObservableCollection<int> FabricNumbers { get; set; } = new ObservableCollection<int>() { 0, 1, 2, 3 };
            public ObservableCollection<NewProductEx.ViewModel.FabricCategoryEntry> FabricCategoryItems { get; set; }
            public int FabricCount { get; set; } = 0;

            public ViewModel()
            {
            }
        }
    }
}
