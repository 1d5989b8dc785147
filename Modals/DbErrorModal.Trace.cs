/*
 * Keeps the error trace in a field and also shows it in the Trace control's text.
 */
using System.Windows;

namespace Dravovel.Modals
{
    public partial class DbErrorModal
         : Window
    {
        public void setTrace(string trace)
        {
            this.trace = trace;
            this.Trace.Text = trace;
        }
    }
}
