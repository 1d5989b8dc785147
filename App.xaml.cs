/*
 * Prepares the database before any screen opens: it creates the schema when it is missing and, if
 * the DbInfos table is empty, stores one row with the schema version and the current time as the
 * last pricing run. It then shows the main window.
 */
using System;
using System.Linq;
using System.Windows;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel
{
    public partial class App : Application
    {
        /// <summary>
        /// The schema version this program writes into DbInfo.
        /// </summary>
        public const short Version = 1;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // With recursionBreak false, a database failure shows the error dialog and then this
            // setup runs once more.
            Helpers.DbAction(db =>
            {
                db.Database.EnsureCreated();
                if (!db.DbInfos.Any())
                {
                    db.DbInfos.Add(new DbInfo { Version = Version, LastPricingRun = DateTime.Now });
                    db.SaveChanges();
                }
            }, recursionBreak: false);
            MainWindow = new MainWindow();
            // Closing the main window ends the application, even if other windows are still open.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
