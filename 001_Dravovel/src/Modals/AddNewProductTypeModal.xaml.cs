namespace Dravovel.Modals
{
    public partial class AddNewProductTypeModal
        : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/addnewproducttypemodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\AddNewProductTypeModal.xaml"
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
    }
}
