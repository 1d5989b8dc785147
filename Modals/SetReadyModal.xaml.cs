/*
 * Runs a WPF dialog where the user reports how many units of each selected worksheet line are
 * finished. The constructor loads the worksheet and its products through Helpers.DbAction. It then
 * builds one SetReadyEntry per selected WorksheetDetailEntry, proposing everything still in
 * production as the amount to set ready. TextBox_LostFocus recomputes an entry's status and
 * validity as the user edits it, and keeps ViewModel.AllValid in step across all entries. The
 * caller reads the edited entries through GetResult once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using Dravovel.Db;
using static Dravovel.MenuGrids.WorksheetDetails;
using Dravovel.Models;
using Dravovel.Supplementary;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for SetReadyModal.xaml
    /// </summary>
    
    public partial class SetReadyModal : Window
    {
        public ViewModel Vm { get; set; }
        Worksheet Worksheet { get; set; }
        public SetReadyModal(List<WorksheetDetailEntry> entries, Worksheet worksheet)
        {
            if (worksheet == null)
                return;

            Worksheet = worksheet;

            Helpers.DbAction((DravovelDb db) => {
               var w = db.Worksheets
                    .Include(i=>i.WorksheetProducts)
                    .Where(x=>x.Id==worksheet.Id)
                    .Include(i=>i.WorksheetProducts)
                        .ThenInclude(i=>i.Product)
                        .ThenInclude(t=>t.Order)
                        .ThenInclude(t=>t.Customer)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.ProductCategory)
                    .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.ProductProperties)
                        .ThenInclude(t => t.Group)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.Product)
                        .ThenInclude(t => t.BaseProduct)
                        .ThenInclude(t => t.FabricCategoryItems)
                        .Include(i => i.WorksheetProducts)
                        .ThenInclude(i => i.Product)
                        .ThenInclude(t => t.OrderedFabrics)
                        .ThenInclude(t => t.Fabric)
                    .FirstOrDefault();


                // AllValid starts true to match the entries built below, since each one starts
                // valid with ToSetReady equal to MaxToReady.
                Vm = new()
                {
                    SetReadyEntries = new ObservableCollection<SetReadyEntry>(),
                    AllValid = true
                };
                // Unselected rows get no entry, so the dialog and GetResult cover only the
                // selected rows.
                foreach (var e in entries.Where((w) => w.IsSelected).ToList())
                {


                    // A missing WorksheetProductEntry gives an ordered quantity of 0 rather than
                    // an exception.
                    var toProduce = e.WorksheetProductEntry?.Quantity ?? 0;
                    // The amount still in production is the amount in production minus the amount
                    // already ready, with null counted as 0. For example, 10 in production with 4
                    // ready gives 6.
                    var inProduction = (e.WorksheetProductEntry?.QuantityInProduction ?? 0) - (e.WorksheetProductEntry?.QuantityReady ?? 0);

                    var def = new SetReadyEntry() { Detail = e, Ordered = toProduce, InProduction = inProduction, Status = WorksheetEntryStatus.Ready, IsValid = true };
                    def.MaxToReady = inProduction;
                    def.ToSetReady = inProduction;
                    Vm.SetReadyEntries.Add(def);
                }

            });


            // Vm is assigned before InitializeComponent, so the XAML bindings find the view model
            // when they are created.
            DataContext = Vm;
            InitializeComponent();
        }

        
       
       
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Only Status and IsValid raise change notifications, so only they refresh the view when
        /// code changes them after binding.
        /// </summary>
        public class SetReadyEntry : BaseViewModel
        {
            public WorksheetDetailEntry Detail { get; set; }
            public int MaxToReady { get; set; }
            public int ToSetReady { get; set; }
            public int Ordered { get; set; }
            public int InProduction { get; set; }
            WorksheetEntryStatus? _Status = null;
            public WorksheetEntryStatus? Status { get => _Status; set { _Status = value; OnPropertyChanged("Status"); } }
            bool _IsValid = false;
            public bool IsValid { get => _IsValid; set { _IsValid = value; OnPropertyChanged("IsValid"); } }
        }
        public class ViewModel : BaseViewModel
        {
            public ObservableCollection<SetReadyEntry> SetReadyEntries { get; set; }
            bool _AllValid;
            public bool AllValid { get => _AllValid; set { _AllValid = value; OnPropertyChanged("AllValid"); } }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Each TextBox carries its SetReadyEntry in Tag, which is how an edit is tied back to
            // its row.
            if (sender is TextBox tb && tb.Tag is SetReadyEntry sr)
            {
                var det = sr?.Detail?.WorksheetProductEntry;
                if (det != null)
                {
                    // Ready when the entered amount is all that is still in production, which is
                    // the amount proposed on open.
                    if (det.QuantityInProduction - (det.QuantityReady ?? 0) - sr.ToSetReady == 0)
                    {
                        sr.Status = WorksheetEntryStatus.Ready;
                    }
                    else
                    {
                        // A null QuantityReady counts as none ready yet.
                        int? fromReady = ((det.QuantityReady ?? 0) + sr.ToSetReady);
                        if (fromReady == 0)
                        {
                            sr.Status = WorksheetEntryStatus.NotStarted;
                        }
                        else
                        {
                            sr.Status = WorksheetEntryStatus.InProgress;
                        }
                    }
                    // No more can be reported ready than is still in production.
                    sr.IsValid = sr.ToSetReady <= sr.MaxToReady;
                }
            }
            // Validity is recounted over every entry, so OK-state reflects all rows and not just
            // the one just edited.
            Vm.AllValid = Vm.SetReadyEntries.Count(w => !w.IsValid) == 0;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Keystrokes that Helpers.Numonly_Textbox rejects are marked handled and never reach
            // the TextBox.
            e.Handled = Helpers.Numonly_Textbox(sender, e, 2);

        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {

            // The true DialogResult tells the caller to read GetResult. Cancel sets false instead.
            DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Returns the same collection the dialog edited, so it holds the user's final amounts and
        /// statuses.
        /// </summary>
        public ObservableCollection<SetReadyEntry> GetResult()
        {
            return Vm.SetReadyEntries;
        }

    }
}
