using System.Windows;

namespace Dravovel.Modals
{
    public partial class DbErrorModal
         : Window
            , System.Windows.Markup.IComponentConnector
    {
        public DbErrorModal()
        {
            InitializeComponent();
        }
        public void setTrace(string trace)
        {
            this.Trace.Text = trace;
            this.ButtonCopyTrace.Click += (sender, _) => Clipboard.SetText(trace);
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
            System.Uri resourceLocater = new System.Uri("/Dravovel;component/modals/dberrormodal.xaml", System.UriKind.Relative);

#line 1 "..\..\..\Modals\DbErrorModal.xaml"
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
