/*
 * Loads every worksheet with its ordered products and their unit instances, derives a worksheet
 * status from the unit statuses, saves it back to the database and lists one row per worksheet.
 * The rows live in the view model's observable collection. The search box filters that
 * collection's default view, and the header checkbox sets the selection of the rows that pass the
 * filter. The three action buttons collect the worksheets of selected rows and pass them to
 * another screen through MainWindow.SetContent, and double-clicking a row opens that entry's
 * details the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Dravovel.Db;
using Dravovel.Models;
using Dravovel.Supplementary;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dravovel.MenuGrids;
using System.Windows.Media;
using System.Drawing;
using Microsoft.EntityFrameworkCore;

namespace Dravovel.MenuGrids
{
    public partial class ProductionList : Window
    {
        public ViewModel Vm { get; set; }

        public ProductionList()
        {
            InitializeComponent();
            Vm = new ViewModel();
            Helpers.DbAction(db =>
            {

                // Loads the products and their instances in the same query, so the status loop
                // reads them without further database calls.
                var wsItems = db.Worksheets.Include(i => i.OrderedProducts).ThenInclude(t=>t.ProductInstances).ToList();
                foreach (var item in wsItems)
                {
                    List<OrderedProductStatus> prodStatus = new List<OrderedProductStatus>();

                    // Stays Waiting when a worksheet has no ordered products, since the inner loop
                    // then never runs.
                    var workSheetStatus = WorksheetStatus.Waiting;
                    
                    foreach(var op in item?.OrderedProducts)
                    { 
                    // A product whose instance list is null or empty adds no statuses.
                    List<OrderedProductStatus> s = op.ProductInstances?.Select(s => s.Status).ToList(); 
                        if (s!= null && s.Count > 0)
                        {
                            prodStatus.AddRange(s);
                        }

                        // The status is re-derived after each product from all instance statuses
                        // gathered so far, so only the last pass counts. Examples: Waiting,
                        // Waiting gives Waiting; Waiting, Ready gives InProduction; Ready, Ready
                        // gives Ready; no units yet gives Waiting.
                        if (prodStatus.Count == 0 || prodStatus.Where(w => w != OrderedProductStatus.Ready).ToList().Count > 0)
                        {
                            // With no statuses collected, both counts are 0 and the worksheet
                            // counts as Waiting.
                            if (prodStatus.Where(w => w == OrderedProductStatus.Waiting).ToList().Count == prodStatus.Count)
                            {
                                workSheetStatus = WorksheetStatus.Waiting;
                            }
                            else
                                workSheetStatus = WorksheetStatus.InProduction;
                        }
                        else
                            workSheetStatus = WorksheetStatus.Ready;
                    }

                    
                    // Sets the status on the tracked entity, which is what lets the SaveChanges
                    // call below write it.
                    item.WorksheetStatus = workSheetStatus;

                    // Status holds the display label chosen from the derived status, and the
                    // search box matches against it. WorksheetNumber and Status are set only here,
                    // since they raise no change notifications.
                    var prod = new ProductionListEntry()
                    {
                        IsSelected = false,
                        Worksheet = item,
                        WorksheetNumber = item.WorkSheetNumber,
                        WorksheetStatus = item.WorksheetStatus,
                        Status = item.WorksheetStatus switch
                        {
                            WorksheetStatus.Waiting => "Várakozik",
                            WorksheetStatus.InProduction => "Gyártás alatt",
                            WorksheetStatus.Ready => "Kész",
                            _ => ""
                        }

                    };

                    Vm.ProductionListItems?.Add(prod);

                }
                // The derived statuses are stored, so the worksheet choice can leave out finished ones.
                db.SaveChanges();

            }, recursionBreak: false);

            
        }

        /// <summary>
        /// One grid row: the worksheet itself, copies of its number and derived status, and a
        /// selection flag that the action buttons read.
        /// </summary>
        public class ProductionListEntry: BaseViewModel
        {
            private bool? _IsSelected;
            public bool? IsSelected
            {
                get => _IsSelected;
                // Raises the change notification so the grid's checkbox follows changes made in
                // code, such as the header checkbox loop.
                set { _IsSelected = value; OnPropertyChanged("IsSelected"); }
            }
            public string WorksheetNumber { get; set; }
            
            public string Status { get; set; }
            public Worksheet Worksheet { get; set; }
            
            private WorksheetStatus _WorksheetStatus;
            public WorksheetStatus WorksheetStatus
            {
                get => _WorksheetStatus;
                set { _WorksheetStatus = value; OnPropertyChanged("WorksheetStatus"); }
            }
        }
        public class ViewModel : BaseViewModel
        {
            /// <summary>
            /// Created with the view model, so rows can be added in the constructor without a null
            /// check.
            /// </summary>
            public ObservableCollection<ProductionListEntry> ProductionListItems { get; set; } = new ObservableCollection<ProductionListEntry>();
            #region Logo properták
            ImageSource _Image;
            public ImageSource Image
            {
                get => _Image;
                set { _Image = value; OnPropertyChanged("Image"); }
            }

            #endregion
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both sides are lowercased, so "ab" matches "AB-12". An empty search matches every
            // row because Contains("") is true. Null fields are skipped by the ?. and == true
            // test.
            var search = ((TextBox)sender).Text.ToLower();
            // Each keystroke replaces the previous filter, so only the current text applies.
            System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.ProductionListItems).Filter = item => item is ProductionListEntry p
                && new[] { p.WorksheetNumber, p.Status }.Any(t => t?.ToLower().Contains(search) == true);
        }

        private void dgProducts_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only when a row is selected and that row is a ProductionListEntry.
            if (sender is DataGrid { SelectedItem: ProductionListEntry entry })
            {
                // The details view is built from the row entry and then shown in the main window's
                // content area.
                var details = new WorksheetDetails(entry);
                MainWindow.SetContent(details.Vm, details.WorksheetDetailsGrid);
            }
        }

        /// <summary>
        /// The header checkbox overwrites the selection of every row the search lists. Later
        /// single-row changes do not update the header.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (Vm.ProductionListItems == null)
                return;

            foreach (ProductionListEntry item in System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.ProductionListItems))
            {
                if (item == null)
                    continue;

                item.IsSelected = true; 
            }
        }

        /// <summary>
        /// Clears the selection of the rows the current filter shows and leaves hidden rows as they
        /// are.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Vm.ProductionListItems == null)
                return;

            foreach (ProductionListEntry item in System.Windows.Data.CollectionViewSource.GetDefaultView(Vm.ProductionListItems))
            {
                if (item == null)
                    continue;

                item.IsSelected = false;
            }
        }

        private void WorksheetListPrint_Click(object sender, RoutedEventArgs e)
        {
            if (Vm.ProductionListItems == null)
                return;

            // Reads the whole collection, not the filtered view, so selected rows that the search
            // hides are still printed.
            var ws = new List<Worksheet>();
            foreach (var item in Vm.ProductionListItems)
            {
                // Only an explicit false skips a row, so an entry whose selection is null is
                // included.
                if (item == null || item.Worksheet == null || item.IsSelected == false)
                    continue;

                ws.Add(item.Worksheet);
                
            }
            // The list is passed even when it is empty, for example when no row is selected.
            var wsPrint = new WorksheetPrint(ws);
            MainWindow.SetContent(wsPrint.Vm, wsPrint.WorksheetPrintGrid);
        }

        private void LabelListPrint_Click(object sender, RoutedEventArgs e)
        {
            if (Vm.ProductionListItems == null)
                return;

            // Collects the selected worksheets the same way as the worksheet print, here for label
            // printing.
            var ws = new List<Worksheet>();
            foreach (var item in Vm.ProductionListItems)
            {
                if (item == null || item.Worksheet == null || item.IsSelected == false)
                    continue;

                ws.Add(item.Worksheet);

            }
            var prlabels = new PrintLabels(ws);
            MainWindow.SetContent(prlabels.Vm, prlabels.PrintLabelsGrid);
        }

        private void MoveToReady_Click(object sender, RoutedEventArgs e)
        {
            // Collects the selected worksheets the same way as the print buttons, including rows
            // hidden by the search.
            var ws = new List<Worksheet>();
            foreach (var item in Vm.ProductionListItems)
            {
                if (item == null || item.Worksheet == null || item.IsSelected == false)
                    continue;

                ws.Add(item.Worksheet);

            }
            // The chosen worksheets go to the move-to-ready screen, which replaces this list in
            // the main window.
            var mvready = new MoveToReady(ws);
            MainWindow.SetContent(mvready.Vm, mvready.grMoveToReady);
        }
    }
}
