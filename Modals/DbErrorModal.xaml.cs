/*
 * Shows a database-error window that, when built with checkdb true, polls the database every three
 * seconds on a background task. It closes itself as soon as the DbInfos set returns any row. A
 * failed or empty check starts the timer again, so polling goes on until the window closes. The
 * buttons end the process or copy the trace field to the clipboard.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Dravovel.Db;
using Dravovel.Models;

namespace Dravovel.Modals
{
    public partial class DbErrorModal : Window
    {
        DispatcherTimer chkTimer;
        string trace;

        public DbErrorModal(bool checkdb = true)
        {
            InitializeComponent();
            if (checkdb)
            {
                // The timer is only created when checkdb is true, so CheckDbStatus is only ever
                // hooked up in that case.
                chkTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 3) };
                chkTimer.IsEnabled = true;
                chkTimer.Tick += CheckDbStatus;
                chkTimer.Start();
            }
        }

        void CheckDbStatus(object sender, EventArgs e)
        {
            // Stopping the timer here keeps further ticks from starting overlapping checks while
            // the query runs.
            chkTimer.Stop();
            Task.Run(() =>
            {
                try
                {
                    // A fresh context is created for each check and disposed when the lambda ends.
                    using var db = new DravovelDb();
                    var appVersion = db.DbInfos;
                    // Any row in DbInfos counts as the database being reachable. An exception,
                    // such as a connection failure, falls into the empty catch and restarts the
                    // poll.
                    if (appVersion != null
                        && appVersion.Count() > 0)
                    {
                        // Close has to run on the UI thread, so the background task marshals it
                        // through the dispatcher.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                chkTimer.Stop();
                                Close();
                            })
                        );
                        // The window closes, so the poll is not started again.
                        return;
                    }
                }
                catch (Exception)
                {
                }
                chkTimer.Start();
            });
        }

        private void DbErrorAppExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process with exit code 1, not just this window.
            Environment.Exit(1);
        }

        private void CopyTrace_Click(object sender, RoutedEventArgs e) => Clipboard.SetDataObject(trace);
    }
}
