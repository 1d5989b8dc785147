/*
 * A dialog that yields a worksheet number, which the caller reads from GetWsnNumber after a true
 * DialogResult. The constructor loads every worksheet whose status is not Ready into the bound
 * list. Picking one closes the dialog with that worksheet's number. Creating a new one takes the
 * next number from a per-month counter row and saves only that counter, not a Worksheet.
 * Cancelling leaves the number as an empty string.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dravovel.Supplementary;

namespace Dravovel.Models
{
    public partial class SelectWorksheetModal : Window
    {
        public ViewModel Vm { get; set; }
        /// <summary>
        /// Empty until a worksheet is picked or created; GetWsnNumber returns it unchanged after a
        /// cancel.
        /// </summary>
        private string WorksheetNumber { get; set; } = "";
        public SelectWorksheetModal()
        {
            InitializeComponent();
            Vm = new ViewModel();
            DataContext = Vm;

            Helpers.DbAction(db =>
            {
                
                var wsns = db.Worksheets.Where(w => w.WorksheetStatus != WorksheetStatus.Ready).ToList();
                if(wsns.Count > 0)
                {
                    foreach (var wsn in wsns)
                    {
                        // Worksheets is initialised in ViewModel, so items are appended to the
                        // collection the ComboBox is already bound to.
                        Vm.Worksheets?.Add(wsn);
                    }
                    Vm.hasWorksheets = true;
                }
                else
                {
                    Vm.hasWorksheets = false;
                }
                
            });


        }

        public string GetWsnNumber()
        {
            return WorksheetNumber;
        }

        private void CreateNewWorksheet_Click(object sender, RoutedEventArgs e)
        {
            Helpers.DbAction(db =>
            {
                //Wsn Numbers
                var time = DateTime.Now;

                // One counter row is kept for each calendar year and month, so numbering restarts
                // at 1 each month.
                var wsnDb = db.WorksheetNumbers.FirstOrDefault(x => x.Year == time.Year && x.Month == time.Month);
                if (wsnDb != null)
                {
                    //exists, just need to increment
                    var next = wsnDb.Number;
                    next++;

                    // For a stored Number of 7 this gives 8, written as WM-, then six
                    // year-and-month digits, then 0008: 13 characters, within the 16 allowed for
                    // WorkSheetNumber.
                    WorksheetNumber = $"WM-{time:yyyyMM}{next:0000}";
                    wsnDb.Number = next;
                    db.SaveChanges();
                }
                else
                {
                    //needs to create new in database
                    var next = 1;
                    WorksheetNumber = $"WM-{time:yyyyMM}{next:0000}";

                    var addNew = new WorksheetNumber()
                    {
                        Year = time.Year,
                        Month = time.Month,
                        Number = next
                    };
                    db.WorksheetNumbers.Add(addNew);
                    db.SaveChanges();
                }
            });

            
            // This runs after the database work returns, on either branch.
            DialogResult = true;

            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = Vm.SelectedWorksheet;

            if (selected is not null)
            {
                // A selection with a null or empty number is ignored, so the dialog stays open.
                if (selected.WorkSheetNumber != null && selected.WorkSheetNumber.Length > 0)
                {
                    WorksheetNumber = selected.WorkSheetNumber;
                    DialogResult = true;
                    Close();
                }
            }
        }

        public class ViewModel : BaseViewModel
        {
            public bool hasWorksheets { get; set; }

            private Worksheet _SelectedWorksheet;

            public Worksheet SelectedWorksheet
            {
                get { return _SelectedWorksheet; }
                set { _SelectedWorksheet = value; OnPropertyChanged("SelectedWorksheet"); }
            }
            public ObservableCollection<Worksheet> Worksheets { get; set; } = new ObservableCollection<Worksheet>();
        }
    }
}
