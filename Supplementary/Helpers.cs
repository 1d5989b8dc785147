using System;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.Db;
using Dravovel.Modals;
using Microsoft.EntityFrameworkCore;

namespace Dravovel.Supplementary
{
    public static class Helpers
    {
        /// <summary>
        /// Runs action on a new DravovelDb, synchronously; the action saves for itself. On a database
        /// failure DbErrorModal shows the trace and waits until the database answers again; with
        /// recursionBreak false the action is then run once more.
        /// </summary>
        public static void DbAction(Action<DravovelDb> action, string? description = null, bool NoLogging = true, bool recursionBreak = true)
        {
            try
            {
                using var db = new DravovelDb();
                action(db);
            }
            catch (Exception ex) when (ex is DbException || ex is DbUpdateException || ex.InnerException is DbException)
            {
                var trace = (description == null ? "" : description + Environment.NewLine) + ex;
                if (!NoLogging)
                    Debug.WriteLine(trace);
                ShowDbError(trace);
                if (!recursionBreak)
                    DbAction(action, description, NoLogging, true);
            }
        }

        private static void ShowDbError(string trace)
        {
            var modal = new DbErrorModal();
            modal.setTrace(trace);
            modal.ShowDialog();
        }

        /// <summary>
        /// True rejects the keystroke: anything but digits, or a digit past maxLength characters.
        /// </summary>
        public static bool Numonly_Textbox(object sender, TextCompositionEventArgs e, int maxLength = int.MaxValue)
        {
            // Typed text replaces the selection, so the selected characters do not count.
            var length = sender is TextBox box ? box.Text.Length - box.SelectionLength : 0;
            foreach (var c in e.Text)
                if (!char.IsDigit(c))
                    return true;
            return length + e.Text.Length > maxLength;
        }
    }
}
