/*
 * Edits the material and material quantity of a product's parts. The constructor loads all
 * materials untracked, with their categories, and builds the view model with a title prefixed
 * "ANYAGNORMA - ". Each part's Material is then replaced by the matching instance from that list,
 * so it is the same object as an item in Materials. Closing writes the chosen material and
 * quantity back to each stored part.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Dravovel.Models;
using Dravovel.Db;

using Microsoft.EntityFrameworkCore;

namespace Dravovel.Modals
{
    /// <summary>
    /// Interaction logic for PartsModal.xaml
    /// </summary>
    public partial class PartsModal : Window
    {
        public ViewModel Vm { get; set; }

        public PartsModal(string title, List<ProductPart> parts)
        {
            InitializeComponent();

            Supplementary.Helpers.DbAction((DravovelDb db) =>
        {
            var vm = new ViewModel()
            {
                Title = $"ANYAGNORMA - {title}",
                ProductParts = new(parts),
                Materials = db.Materials.AsNoTracking().Include(i => i.MaterialCategory).ToList()
            };
            Vm = vm;
        }
            );
            DataContext = Vm;

            foreach (var part in parts)
            {
                // A part whose material is null, or whose Id is not in the list, ends up with a
                // null Material.
                part.Material = Vm.Materials.FirstOrDefault(x => x.Id == part?.Material?.Id);
            }
        }

        public class ViewModel : Supplementary.BaseViewModel
        {
            public ObservableCollection<ProductPart> ProductParts { get; set; }
            public List<Material> Materials { get; set; }
            public string Title { get; set; }
        }


        /// <summary>
        /// Closing saves each part's material and material quantity.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Supplementary.Helpers.DbAction(db =>
            {
                foreach (var part in Vm.ProductParts)
                {
                    // Parts with no stored row of that Id are skipped.
                    var stored = db.ProductParts.Include(i => i.Material).FirstOrDefault(x => x.Id == part.Id);
                    if (stored != null)
                    {
                        // The material is looked up again in this context so the stored part gets
                        // that context's entity instead of the untracked one; a null choice clears
                        // the material.
                        stored.Material = part.Material == null ? null : db.Materials.Find(part.Material.Id);
                        stored.MaterialQuantity = part.MaterialQuantity;
                    }
                }
                db.SaveChanges();
            });
            Close();
        }
    }
}
