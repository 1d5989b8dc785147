/*
 * Runs the WPF window where product types, their property groups, the groups' values and per-type
 * value labels are created, linked, renamed, reordered and deleted, with each change written to
 * the database through Helpers.DbAction. On construction it fills the view model with the visible
 * types, the group order list and a check list of all groups. Editing a type loads its groups into
 * AddedProps and every other group into AvailableProps. Moving entries between those two lists
 * stays in memory until ProductCategoryGroupSave_Click writes the links, while new values, groups,
 * labels and deletions are saved at once. The field actualCategoryId carries the edited type
 * between handlers: loadCategoryProperties sets it, saving and cancelling clear it, and renaming a
 * type or adding a group need it.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Dravovel.Models;
using Dravovel.Modals;
using Dravovel.Db;
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using Dravovel.Supplementary;
using System.Text.RegularExpressions;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Interaction logic for ProductTypeWindow.xaml
    /// </summary>
    public partial class ProductTypeWindow : Window
    {
        /// <summary>
        /// Created inside the constructor's database action and used by every handler as the single
        /// holder of on-screen state.
        /// </summary>
        public ProductTypeWindow.ViewModel Vm { get; set; }
        /// <summary>
        /// Holds the open type dialog, which adding a type and renaming a type share; while it is
        /// set, both handlers return at once, and each sets it back to null after the dialog
        /// closes.
        /// </summary>
        AddItemModal addRenameProductTypeModal;
        /// <summary>
        /// Holds the open group dialog, which adding and renaming a group share; while it is set, a
        /// second click in either handler returns without opening another dialog.
        /// </summary>
        PropertyGroupModal propertyGroupModal;
        /// <summary>
        /// Holds the open value dialog, which ExtendedComboBox_ExtraItemSelected and
        /// AddNewProperty_Click share as a guard against a second dialog.
        /// </summary>
        AddItemModal propertyModal;
        /// <summary>
        /// Id of the type chosen in the combo box, or -1 when none is chosen;
        /// SaveSelectedPropertyGroups and LoadPropertyGroups return at once on -1.
        /// </summary>
        private int SelectedCategoryId;
        /// <summary>
        /// Id of the type open in the editing panel, or null while the category list shows.
        /// </summary>
        private int? actualCategoryId = null;
        public ProductTypeWindow()
        {
            InitializeComponent();

            // The collections are created before they are filled, because loadGroupOrder and
            // LoadProperties clear and add into Vm.PropertyGroups and Vm.SelectedProperties, which
            // must already exist.
            Helpers.DbAction((db) =>
            {
                // The window opens on the category list, with the editing panel hidden.
                Vm = new ProductTypeWindow.ViewModel() { CatVisibility = true, PropVisibility = false, AvailableProps = new ObservableCollection<PropertyEntry>(), AddedProps = new ObservableCollection<PropertyEntry>() };

                Vm.ProductCategories = new ObservableCollection<ProductTypeWindow.CategoryEntry>();
                foreach (ProductCategory c in db.ProductCategories.OrderBy(o => o.Name))
                {
                    // Skips types removed by CategoryDelete_Click, which renames them to their
                    // name, an underscore and eight date digits. For example, "Asztal" becomes
                    // "Asztal_" plus eight digits and then matches. Any type whose name ends that
                    // way is hidden in the same way.
                    if (Regex.Matches(c?.Name, @"^.*_\d{8}$").Count > 0) continue;
                    Vm.ProductCategories.Add(new ProductTypeWindow.CategoryEntry() { Name = c.Name, Category = c });
                }

                Vm.PropertyGroups = new ObservableCollection<ProductPropertyGroup>();
                loadGroupOrder(db);

                Vm.Groups = new ObservableCollection<ProductTypeWindow.GroupItem>();
                Vm.SelectedProperties = new ObservableCollection<CheckComboEntry>();
                LoadProperties(db, Vm.SelectedProperties);

                // Without this parent link, ClickCommand.Execute returns at once;
                // GroupSourceConverter is handed the window in the same step.
                Vm.ClickCommand.parentClass = this;
                GroupSourceConverter.setParent(this);
            });

            // -1 marks that no type has been chosen yet, so the save step in the combo handler
            // does nothing on the first selection.
            this.SelectedCategoryId = -1;
        }

        /// <summary>
        /// This writes the check states as the group links of SelectedCategoryId.
        /// </summary>
        private void SaveSelectedPropertyGroups()
        {
            if (Vm == null || Vm.SelectedProperties == null || this.SelectedCategoryId == -1)
            {
                return;
            }

            Helpers.DbAction((db) =>
            {
                // The type is loaded with its group links so that Add and Remove below change its
                // link set; if the type is not found, the null-conditional calls change nothing
                // and SaveChanges has nothing to write.
                ProductCategory? newType = db.ProductCategories.Include(i => i.Properties).FirstOrDefault(x => x.Id == this.SelectedCategoryId);
                foreach (CheckComboEntry entry in Vm.SelectedProperties)
                {
                    int entryId;
                    // Only entries that carry a group id count; the text-only first entry from
                    // LoadProperties has no Data and is skipped.
                    if (entry.Data is int)
                    {
                        entryId = (int)entry.Data;
                    }
                    else
                    {
                        continue;
                    }

                    ProductPropertyGroup? ppg = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == entryId);
                    if (ppg == null)
                    {
                        continue;
                    }

                    if (entry.IsChecked)
                    {
                        // A checked group is linked only once: when a link with the same id exists
                        // it is left alone, so repeated saves add no duplicate link.
                        var pgf = newType?.Properties?.FirstOrDefault(x => x.Id == entryId);
                        if (pgf == null)
                        {
                            newType?.Properties?.Add(ppg);
                        }
                    }
                    else
                    {
                        // An unchecked group is unlinked; removing a group that was never linked
                        // changes nothing.
                        newType?.Properties?.Remove(ppg);
                    }
                }

                db.SaveChanges();
            });
        }

        /// <summary>
        /// This rebuilds Groups, Vm.List and the check states for SelectedCategoryId.
        /// </summary>
        private void LoadPropertyGroups()
        {
            if (Vm == null || Vm.SelectedProperties == null || this.SelectedCategoryId == -1)
            {
                return;
            }

            // Everything is reset first, so a group unlinked since the last load leaves no row, no
            // value list and no check mark behind.
            Vm.Groups.Clear();
            Vm.List?.Clear();
            foreach (CheckComboEntry entry in Vm.SelectedProperties)
            {
                entry.IsChecked = false;
            }

            Helpers.DbAction((db) =>
            {
                // All values are read into memory once and are split per group in the loop below,
                // so there is not one query per group.
                List<ProductProperty> selected = db.ProductProperties.ToList();
                ProductCategory? newType = db.ProductCategories.Include(i => i.Properties).FirstOrDefault(x => x.Id == this.SelectedCategoryId);
                if (newType != null)
                {
                    // Only groups linked to the type are visited; each one yields a GroupItem, a
                    // check mark and a value list stored under its id.
                    foreach (ProductPropertyGroup g in db.ProductPropertyGroups.Include(i => i.Types).Where(x => newType.Properties != null && newType.Properties.Contains(x)))
                    {
                        Vm.Groups?.Add(new ProductTypeWindow.GroupItem() { Label = g.Name, Data = g.Id });

                        ObservableCollection<ExtendedComboEntry> temp = new ObservableCollection<ExtendedComboEntry>();
                        // The list begins with a text-only entry that has no Data, followed by the
                        // group's values, each carrying its ProductProperty as Data.
                        temp.Add(new ExtendedComboEntry() { Text = "Új lehetőség hozzáadása" });
                        int groupId = g.Id;

                        CheckComboEntry? entry = Vm.SelectedProperties.FirstOrDefault(x => x.Data is int e && e == groupId);
                        if (entry != null)
                        {
                            entry.IsChecked = true;
                        }

                        foreach (ProductProperty pl in selected.Where(x => x.Group != null && x.Group.Id == groupId))
                        {
                            temp.Add(new ExtendedComboEntry() { Text = pl.Name, Data = pl });
                        }

                        // Assigning through the indexer replaces any list already stored under
                        // this id, where Add would throw on a duplicate key.
                        Vm.List[groupId] = temp;
                    }
                }
            });
        }

        /// <summary>
        /// This refills the group order list from the database, after every change to the groups,
        /// so Fel/Le write back current rows only.
        /// </summary>
        private void loadGroupOrder(DravovelDb db)
        {
            // The entities come from the passed context; GroupUp_Click and GroupDown_Click later
            // hand these same objects to Update.
            Vm.PropertyGroups.Clear();
            foreach (ProductPropertyGroup g in db.ProductPropertyGroups.OrderBy(o => o.Priority))
            {
                Vm.PropertyGroups.Add(g);
            }
        }

        private void LoadProperties(DravovelDb db, ObservableCollection<CheckComboEntry> coll)
        {
            // The first entry is text only, with no Data; each group follows in name order with
            // its id as Data, which SaveSelectedPropertyGroups and LoadPropertyGroups match on.
            coll?.Clear();

            coll?.Add(new CheckComboEntry() { Text = "Új tulajdonság hozzáadása" });

            foreach (ProductPropertyGroup c in db.ProductPropertyGroups.OrderBy(o => o.Name))
            {
                coll?.Add(new CheckComboEntry() { Text = c.Name, Data = c.Id });
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only when the selection is an ExtendedComboEntry that carries a
            // ProductCategory; any other selection leaves the saved links and the loaded groups
            // untouched.
            if (this.Vm?.SelectedProductType is ExtendedComboEntry entry &&
                entry.Data is ProductCategory selectedCategory)
            {
                // Order matters here. The check states still describe the previous type, so they
                // are saved under the old SelectedCategoryId first. Only then is the id
                // replaced and the new type's groups loaded over them.
                this.SaveSelectedPropertyGroups();
                this.SelectedCategoryId = selectedCategory.Id;
                this.LoadPropertyGroups();
            }
        }

        private void AddGroupItem_Click(object sender, RoutedEventArgs e)
        {
            if (Vm == null || Vm.Groups == null)
            {
                return;
            }

            // The new row exists only on screen: nothing is written to the database and its Data
            // stays null, so it has no value list in Vm.List.
            AddItemModal modal = new AddItemModal("Adja meg a tulajdonság nevét", null, null);
            bool? b = modal.ShowDialog();
            if (b == true)
            {
                Vm.Groups.Add(new ProductTypeWindow.GroupItem() { Label = modal.GetResult() });
            }
        }

        private void CheckComboBox_ExtraItemSelected(object sender, EventArgs e)
        {
            AddItemModal modal = new AddItemModal("Adja meg a tulajdonságot", null, null);
            bool? b = modal.ShowDialog();
            // Only an explicit false cancels; any other dialog result goes on to read the text.
            if (b == false)
            {
                return;
            }

            string add = modal.GetResult();
            // A group is created only when no entry has exactly this text; the comparison is
            // case-sensitive, so "Color" and "color" both pass.
            if (Vm?.SelectedProperties?.Count(c => add.Equals(c.Text)) == 0)
            {
                ProductPropertyGroup group = new ProductPropertyGroup() { Name = add };
                Helpers.DbAction((db) =>
                {
                    db.ProductPropertyGroups.Add(group);
                    db.SaveChanges();
                });
                // The id is read after SaveChanges, so a key assigned on saving is carried into
                // the new entry, which then matches by id like the entries from LoadProperties.
                CheckComboEntry entry = new CheckComboEntry() { Text = add, Data = group.Id };
                Vm.SelectedProperties.Add(entry);
            }

        }

        private void ExtendedComboBox_ExtraItemSelected(object sender, EventArgs e)
        {
            // A dialog already open from this handler or from AddNewProperty_Click blocks a second
            // one.
            if (this.propertyModal != null)
            {
                return;
            }

            if (sender is ExtendedComboBox ecb)
            {
                this.propertyModal = new AddItemModal("Adja meg a tulajdonságot", null, null);
                bool? b = propertyModal.ShowDialog();
                if (b == true)
                {
                    string add = propertyModal.GetResult();
                    // The combo box's Tag holds the group id; without an int Tag the typed text is
                    // dropped.
                    if (ecb.Tag is int index)
                    {
                        Helpers.DbAction((db) =>
                        {
                            ProductProperty prodProp = new ProductProperty();
                            prodProp.Name = add;
                            prodProp.Group = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == index);
                            db.ProductProperties.Add(prodProp);
                            db.SaveChanges();
                            // The new entry's Data is the new value's id, and the entry is
                            // appended to the list stored under the group id in Vm.List.
                            ExtendedComboEntry temp = new ExtendedComboEntry() { Text = add, Data = prodProp.Id };
                            this.Vm.List[index].Add(temp);
                        });
                    }
                }
            }

            // Cleared on every path past the guard, so the next click can open a dialog again.
            this.propertyModal = null;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void AddProductCategory_Click(object sender, RoutedEventArgs e)
        {
            if (this.addRenameProductTypeModal != null)
            {
                return;
            }

            this.addRenameProductTypeModal = new AddItemModal("Adja meg a terméktípust", null, null);
            bool? b = this.addRenameProductTypeModal.ShowDialog();
            if (b == true)
            {
                string add = this.addRenameProductTypeModal.GetResult();
                if (add != null)
                {
                    // The name must not equal any type in the list, compared case-sensitively;
                    // deleted types are no longer in the list, so a name freed by deletion can be
                    // used again.
                    if (this.Vm?.ProductCategories?.Count(c => add.Equals(c.Name)) == 0)
                    {
                        ProductCategory prodCategory = new ProductCategory() { Name = add };

                        Helpers.DbAction((db) =>
                        {
                            db.ProductCategories.Add(prodCategory);
                            db.SaveChanges();
                        });

                        this.Vm.ProductCategories.Add(new CategoryEntry() { Name = prodCategory.Name, Category = prodCategory });
                        // As in Edit, the new type is the edited one before loading, so its values'
                        // rows and labels belong to it.
                        this.Vm.EditedCategory = prodCategory;
                        loadCategoryProperties(prodCategory);
                        this.Vm.AddedPropsLabel = "A most hozzáadott " + prodCategory.Name + " típus tulajdonságai";
                        this.Vm.EditCategoryText = prodCategory.Name;
                    }
                }

                this.Vm.CatVisibility = false;
                // NewCategoryHelpVisibility is set to true only on this path; saving and
                // cancelling both set it back to false.
                this.Vm.NewCategoryHelpVisibility = true;
                this.Vm.PropVisibility = true;
            }

            this.addRenameProductTypeModal = null;
        }

        private void CategoryDelete_Click(object sender, RoutedEventArgs e)
        {
            // The button's parent StackPanel carries the row as its Tag; any other sender does
            // nothing.
            if (sender is Button btnSender &&
                btnSender.Parent is StackPanel spSender &&
                spSender.Tag is CategoryEntry row)
            {
                // The row leaves the list before the database change, so it disappears even when
                // no stored type is found.
                this.Vm?.ProductCategories?.Remove(row);

                Helpers.DbAction((db) =>
                {
                    var category = db.ProductCategories
                        .Include(i => i.Properties)
                        .Include(i => i.Labels)
                        .FirstOrDefault(x => row.Category != null && x.Id == row.Category.Id);
                    if (category != null)
                    {
                        // Deletion is a rename, not a removal: the name gets an underscore and the
                        // local date as yyyyMMdd, which is eight digits and which the
                        // constructor's pattern filters out on the next load. The type's links and
                        // labels stay in the database.
                        string name = $"{category.Name}_{DateTime.Now.ToString("yyyyMMdd")}";
                        category.Name = name;
                        db.SaveChanges();
                    }
                });
            }

        }

        private void CategoryEdit_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btnSender &&
                btnSender.Parent is StackPanel spSender &&
                spSender.Tag is CategoryEntry row)
            {
                // EditedCategory is set before loading because loadCategoryProperties copies it
                // into every value row, and TextBox_LostFocus saves labels under its id.
                this.Vm.EditedCategory = row.Category;
                loadCategoryProperties(row.Category);

                this.Vm.EditCategoryText = row.Category.Name;
                this.Vm.AddedPropsLabel = "A " + row.Category.Name + " típus tulajdonságai";

                // Switches from the category list to the editing panel.
                this.Vm.CatVisibility = false;
                this.Vm.PropVisibility = true;
            }
        }



        private void loadCategoryProperties(ProductCategory category)
        {
            // Both lists are cleared first so that entries of a type edited earlier do not remain.
            this.Vm.AvailableProps?.Clear();
            this.Vm.AddedProps?.Clear();

            Helpers.DbAction((db) =>
            {
                // The type comes with its group links and with each label's value. The per-value
                // query below loads each label's Category, which the filter by type needs.
                var editedCategory = db.ProductCategories.Include(i => i.Properties).Include(i => i.Labels).ThenInclude(t => t.Property).FirstOrDefault(x => x.Id == category.Id);
                if (editedCategory != null)
                {
                    List<ProductPropertyGroup> groups = db.ProductPropertyGroups.Include(i => i.Types).ToList();
                    foreach (ProductPropertyGroup prop in groups)
                    {
                        // A group linked to the type goes to AddedProps with its values' labels
                        // for this type; any other group goes to AvailableProps with empty labels.
                        if (editedCategory.Properties != null && editedCategory.Properties.Contains(prop))
                        {
                            ObservableCollection<PropertyWithLabel> props = new ObservableCollection<PropertyWithLabel>();
                            foreach (ProductProperty p in db.ProductProperties.Include(i => i.Labels).ThenInclude(t => t.Category).Where(x => x.Group != null && x.Group.Id == prop.Id).ToList())
                            {
                                // Labels are filtered to this type and read by Index 0, 1 and 2
                                // into Label1, Label2 and Label3, with an empty string when a
                                // label is missing. For example, labels "piros" at Index 0 and
                                // "nagy" at Index 2 give Label1 "piros", Label2 "" and Label3
                                // "nagy".
                                var labels = p.Labels != null ? p.Labels.Where(w => w.Category.Id == category.Id).ToList() : new List<ProductLabel>();
                                var label0 = labels.FirstOrDefault(f => f.Index == 0) != null ? labels.FirstOrDefault(f => f.Index == 0)?.Name : "";
                                var label1 = labels.FirstOrDefault(f => f.Index == 1) != null ? labels.FirstOrDefault(f => f.Index == 1)?.Name : "";
                                var label2 = labels.FirstOrDefault(f => f.Index == 2) != null ? labels.FirstOrDefault(f => f.Index == 2)?.Name : "";
                                props.Add(new PropertyWithLabel() { Property = p, Category = this.Vm.EditedCategory, Label1 = label0, Label2 = label1, Label3 = label2 });
                            }

                            this.Vm.AddedProps.Add(new PropertyEntry() { Name = prop.Name, PropertyGroup = prop, Properties = props });
                        }
                        else
                        {
                            ObservableCollection<PropertyWithLabel> props = new ObservableCollection<PropertyWithLabel>();
                            foreach (ProductProperty p in db.ProductProperties.Include(i => i.Labels).Where(x => x.Group != null && x.Group.Id == prop.Id).ToList())
                            {
                                // Rows of unlinked groups carry null labels; TextBox_LostFocus
                                // treats null as empty and removes stored labels in those slots.
                                props.Add(new PropertyWithLabel() { Property = p, Category = this.Vm.EditedCategory, Label1 = null, Label2 = null, Label3 = null });
                            }
                            this.Vm.AvailableProps.Add(new PropertyEntry() { Name = prop.Name, PropertyGroup = prop, Properties = props });
                        }
                    }
                }
            });

            // Set even when the type was not found in the database, so later handlers look up this
            // id and find nothing.
            this.actualCategoryId = category.Id;
        }

        private void AddProductCategoryGroup_Click(object sender, RoutedEventArgs e)
        {
            // Moves the selected group entry, with its value rows, from AvailableProps to
            // AddedProps on screen only; ProductCategoryGroupSave_Click writes the link.
            PropertyEntry? selected = this.Vm?.SelectedAvailableProp;
            if (selected != null)
            {
                this.Vm.AvailableProps?.Remove(selected);
                this.Vm.AddedProps?.Add(selected);
            }
        }

        private void RemoveProductCategoryGroup_Click(object sender, RoutedEventArgs e)
        {
            {
                // Moves the selected entry back to AvailableProps on screen only; the link is
                // removed when the panel is saved.
                PropertyEntry? selected = this.Vm?.SelectedAddedProp;
                if (selected != null)
                {
                    this.Vm.AddedProps?.Remove(selected);
                    this.Vm.AvailableProps?.Add(selected);
                }
            }
        }

        private void ProductCategoryGroupSave_Click(object sender, RoutedEventArgs e)
        {
            Helpers.DbAction((db) =>
            {
                // When actualCategoryId is null no type matches, nothing is changed, and the panel
                // still closes below.
                var editedCategory = db.ProductCategories.Include(i => i.Properties).FirstOrDefault(x => this.actualCategoryId != null && x.Id == this.actualCategoryId);
                if (editedCategory != null)
                {
                    // Groups are loaded through this context, so Contains and Remove compare the
                    // same tracked objects that make up the type's Properties.
                    foreach (PropertyEntry available in this.Vm.AvailableProps)
                    {
                        ProductPropertyGroup? prev = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == available.PropertyGroup.Id);
                        if (prev != null && editedCategory.Properties.Contains(prev))
                        {
                            editedCategory.Properties?.Remove(prev);
                        }
                    }

                    // Groups already linked are skipped, so saving twice adds no duplicate links.
                    foreach (PropertyEntry added in this.Vm.AddedProps)
                    {
                        ProductPropertyGroup? prev = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == added.PropertyGroup.Id);
                        if (added.PropertyGroup != null && !editedCategory.Properties.Contains(prev))
                        {
                            editedCategory.Properties.Add(prev);
                        }
                    }
                }

                db.SaveChanges();
            });

            // Clearing the id and switching back to the category list ends the edit; labels,
            // values and groups were already saved by their own handlers.
            this.actualCategoryId = null;
            this.Vm.PropVisibility = false;
            this.Vm.NewCategoryHelpVisibility = false;
            this.Vm.CatVisibility = true;
        }

        private void ProductCategoryGroupCancel_Click(object sender, RoutedEventArgs e)
        {
            // Discards only the unsaved moves between the two lists; values, groups and labels
            // written in the meantime remain in the database.
            this.actualCategoryId = null;
            this.Vm.PropVisibility = false;
            this.Vm.NewCategoryHelpVisibility = false;
            this.Vm.CatVisibility = true;
        }

        private void AddNewProperty_Click(object sender, RoutedEventArgs e)
        {
            // The button's parent Viewbox carries the group entry as its Tag.
            if (sender is Button btnSender &&
                btnSender.Parent is Viewbox temp &&
                temp.Tag is PropertyEntry property)
            {
                if (this.propertyModal != null)
                {
                    return;
                }

                this.propertyModal = new AddItemModal("Adja meg a(z) " + property?.PropertyGroup?.Name + " terméktulajdonság lehetséges értékét!", null, null);
                bool? b = this.propertyModal.ShowDialog();
                if (b == true)
                {
                    string add = this.propertyModal.GetResult();
                    Helpers.DbAction((db) =>
                    {
                        // The value belongs to the group, not to the type, so it shows for every
                        // type that uses this group; the group is looked up in this context before
                        // the value is attached to it.
                        ProductProperty prodProp = new ProductProperty { Name = add, Group = db.ProductPropertyGroups.FirstOrDefault(x => property.PropertyGroup != null && x.Id == property.PropertyGroup.Id), Labels = new List<ProductLabel>() };
                        db.ProductProperties.Add(prodProp);
                        db.SaveChanges();

                        if (property.Properties == null)
                        {
                            property.Properties = new ObservableCollection<PropertyWithLabel>();
                        }

                        // The new row starts with empty labels; none is stored until
                        // TextBox_LostFocus finds text in a slot.
                        property.Properties.Add(new PropertyWithLabel() { Property = prodProp, Category = this.Vm.EditedCategory, Label1 = "", Label2 = "", Label3 = "" });
                    });
                }

                this.propertyModal = null;
            }
        }

        private void DeleteProperty_Click(object sender, RoutedEventArgs e)
        {
            // The Viewbox Tag holds the value row, and the DockPanel above it holds the group
            // entry whose list loses the row.
            if (sender is Button btnSender &&
                btnSender.Parent is Viewbox tempParent &&
                tempParent.Tag is PropertyWithLabel productProperty &&
                tempParent.Parent is DockPanel tempParent2 &&
                tempParent2.Tag is PropertyEntry propentry)
            {
                Helpers.DbAction((db) =>
                {
                    // Labels are deleted before the value so that no label is left pointing at it.
                    // The value is read again with all its labels, including those typed since
                    // the panel was loaded, not filtered by type. The value itself disappears
                    // from every type. ToList takes a copy before the loop deletes.
                    var stored = db.ProductProperties.Include(i => i.Labels).FirstOrDefault(x => x.Id == productProperty.Property.Id);
                    var temp = stored?.Labels?.ToList() ?? new List<ProductLabel>();
                    foreach (var v in temp)
                    {
                        db.Remove(v);
                    }
                    if (stored != null)
                    {
                        db.ProductProperties.Remove(stored);
                    }
                    db.SaveChanges();
                    // The row leaves the screen after the database change, inside the same action.
                    propentry.Properties.Remove(productProperty);
                });
            }

        }

        private void AddNewPropertyGroup_Click(object sender, RoutedEventArgs e)
        {
            if (this.propertyGroupModal != null)
            {
                return;
            }

            // The prompt needs the edited type's name, so when no stored type matches
            // actualCategoryId the handler returns before any dialog opens.
            string? currentName = null;
            Helpers.DbAction((db) =>
            {
                ProductCategory? prodCat = db.ProductCategories.FirstOrDefault(x => x.Id == this.actualCategoryId);
                if (prodCat != null)
                {
                    currentName = prodCat.Name;
                }
            });
            if (currentName == null) return;

            this.propertyGroupModal = new PropertyGroupModal("Adja meg a(z) " + currentName.ToLower() + " terméktípus új tulajdonságát!", null, false, null, null);
            bool? b = this.propertyGroupModal.ShowDialog();
            if (b == true)
            {
                PropertyGroupModalResult? result = this.propertyGroupModal.GetResult();
                string? add = result?.Text;
                bool? affectsPrice = result?.AffectsPrice;
                Helpers.DbAction((db) =>
                {
                    // AffectsPrice falls back to false when the dialog returns no result.
                    ProductPropertyGroup temp = new ProductPropertyGroup() { Name = add, AffectsPrice = affectsPrice ?? false };
                    db.ProductPropertyGroups.Add(temp);
                    db.SaveChanges();
                    // The order list is reloaded from this context after the insert, so
                    // GroupUp_Click and GroupDown_Click work on current rows.
                    loadGroupOrder(db);

                    // The new entry goes into the collection held by the button's Viewbox Tag; it
                    // is linked to the type only if it sits in AddedProps when
                    // ProductCategoryGroupSave_Click runs.
                    if (sender is Button btnSender &&
                        btnSender.Parent is Viewbox tempParent &&
                        tempParent.Tag is ObservableCollection<PropertyEntry> groups)
                    {
                        groups.Add(new PropertyEntry() { Name = temp.Name, PropertyGroup = temp, Properties = new ObservableCollection<PropertyWithLabel>() });
                    }
                });
            }

            this.propertyGroupModal = null;
        }

        private void DeletePropertyGroup_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btnSender &&
                btnSender.Parent is DockPanel tempParent &&
                tempParent.Tag is PropertyEntry property)
            {
                Helpers.DbAction((db) =>
                {
                    // Nothing is removed, either on screen or in the database, when the entry's
                    // Properties is null.
                    if (property.Properties != null)
                    {
                        if (Vm?.AvailableProps != null)
                        {
                            // The entry is looked up by group id in both lists, since it sits in
                            // one of them depending on whether the type uses the group.
                            PropertyEntry? item = Vm.AvailableProps
                                .FirstOrDefault(w => w?.PropertyGroup?.Id == property?.PropertyGroup?.Id);
                            if (item != null)
                            {
                                this.Vm.AvailableProps.Remove(item);
                            }
                        }

                        if (Vm?.AddedProps != null)
                        {
                            PropertyEntry? item = Vm.AddedProps
                                .FirstOrDefault(w => w?.PropertyGroup?.Id == property?.PropertyGroup?.Id);
                            if (item != null)
                            {
                                this.Vm.AddedProps.Remove(item);
                            }
                        }

                        if (property.PropertyGroup != null)
                        {
                            // The group's values and their labels go first, as the database
                            // keeps no value without its group. The group is the one this
                            // context loads, so no object of an earlier context is attached.
                            foreach (ProductProperty value in db.ProductProperties.Include(i => i.Labels).Where(w => w.Group.Id == property.PropertyGroup.Id).ToList())
                            {
                                db.ProductLabels.RemoveRange(value.Labels);
                                db.ProductProperties.Remove(value);
                            }
                            ProductPropertyGroup? stored = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == property.PropertyGroup.Id);
                            if (stored != null)
                            {
                                // Deleting the group affects every type that uses it, not only the
                                // one being edited.
                                db.ProductPropertyGroups.Remove(stored);
                            }
                            db.SaveChanges();
                            loadGroupOrder(db);
                        }
                    }
                });
            }

        }

        private void PropertyGroupRename_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btnSender &&
                btnSender.Parent is DockPanel tempParent &&
                tempParent.Tag is PropertyEntry propertyEntry)
            {
                if (propertyGroupModal != null)
                {
                    return;
                }

                // The dialog opens filled in with the group's current name and price flag.
                this.propertyGroupModal = new PropertyGroupModal("Terméktulajdonság szerkesztése", propertyEntry.Name, propertyEntry.PropertyGroup.AffectsPrice, "Mentés", "Átnevezés:");
                bool? b = this.propertyGroupModal.ShowDialog();
                if (b == true)
                {
                    PropertyGroupModalResult? result = this.propertyGroupModal.GetResult();
                    string? rename = result?.Text;
                    bool? affectsPrice = result?.AffectsPrice;
                    // The on-screen name changes before the database write.
                    propertyEntry.Name = rename;
                    Helpers.DbAction((db) =>
                    {
                        if (propertyEntry.PropertyGroup != null)
                        {
                            ProductPropertyGroup? group = db.ProductPropertyGroups.FirstOrDefault(x => x.Id == propertyEntry.PropertyGroup.Id);
                            if (group != null)
                            {
                                group.Name = rename;
                                // AffectsPrice falls back to false when the dialog gives no value.
                                group.AffectsPrice = affectsPrice ?? false;
                                db.SaveChanges();
                                loadGroupOrder(db);
                            }

                            // The matching entries in both lists are pointed at the group object
                            // just saved, so their PropertyGroup carries the new name and flag.
                            PropertyEntry? availableProperties = Vm.AvailableProps.FirstOrDefault(x => x.PropertyGroup.Id == group.Id);
                            if (availableProperties != null)
                            {
                                availableProperties.PropertyGroup = group;
                            }

                            PropertyEntry? addedProperties = Vm.AddedProps.FirstOrDefault(x => x.PropertyGroup.Id == group.Id);
                            if (addedProperties != null)
                            {
                                addedProperties.PropertyGroup = group;
                            }
                        }
                    });
                }

                this.propertyGroupModal = null;
            }
        }

        private void CategoryRename_Click(object sender, RoutedEventArgs e)
        {
            // Works only while a type is open in the editing panel and no type dialog is open.
            if (this.actualCategoryId == null ||
                this.addRenameProductTypeModal != null)
            {
                return;
            }

            string? currentName = null;
            // The current name is read from the database, not from the list, to fill in the
            // dialog.
            Helpers.DbAction((db) =>
            {
                ProductCategory? prodCat = db.ProductCategories.FirstOrDefault(x => x.Id == this.actualCategoryId);
                if (prodCat != null)
                {
                    currentName = prodCat?.Name;
                }
            });

            if (currentName == null)
            {
                return;
            }

            this.addRenameProductTypeModal = new AddItemModal("Típus átnevezése", currentName, "Átnevezés");
            bool? b = this.addRenameProductTypeModal.ShowDialog();
            if (b == true)
            {
                string? newName = this.addRenameProductTypeModal.GetResult();
                Helpers.DbAction((db) =>
                {
                    ProductCategory? prodCat = db.ProductCategories.FirstOrDefault(x => x.Id == this.actualCategoryId);
                    if (prodCat != null)
                    {
                        prodCat.Name = newName;
                        // The panel header and the list row are updated in place;
                        // CategoryEntry.Name raises PropertyChanged, so the list redraws.
                        this.Vm.EditCategoryText = newName;
                        db.SaveChanges();
                    }

                    CategoryEntry? categoryEntry = this.Vm.ProductCategories.FirstOrDefault(x => x.Category.Id == this.actualCategoryId);
                    if (categoryEntry != null && categoryEntry.Category != null)
                    {
                        categoryEntry.Category.Name = newName;
                        categoryEntry.Name = newName;
                    }
                });

            }

            this.addRenameProductTypeModal = null;
        }

        private void NewCategoryCreatedHelp_Click(object sender, RoutedEventArgs e)
        {
            // Shows fixed help text in a scrollable YesModal dialog; nothing is read or written.
            TextBlock tb = new TextBlock();
            tb.Text = "Az újonnan létrehozott terméktípus véglegesitéséhez meg kell adni a termék jellemzőit. Ehhez hozhat létre újakat vagy a bal oldalról a régebben létrehozott termékjellemzők közül is választhat.\r\n" +
                "A meglévő tulajdonságokon kivül a tulajdonságok értékeit is bővitheti - csak kattintson az  + új érték gombra!\r\n" +
                "Új termékjellemző létrehozása után se felejtse el megadni a termékjellemző jövőbeli lehetséges értékeit!\r\n" +
                "\r\n" +
                "TIPP: Ha egy meglévő termékjellemzőnek van olyan értéke, ami ennél a terméktípusnál nem használt, azzal most nem kell foglalkoznia!\r\n" +
                "Az a fontos, hogy itt minden olyan érték szerepeljen, ami a későbbiekben jellemezheti ezt a terméktípust - tehát ha több van nem baj, ha hiányzik valami, azt adja hozzá!";
            tb.FontSize = 14;
            tb.TextWrapping = TextWrapping.WrapWithOverflow;
            var sc = new ScrollViewer();
            sc.Content = tb;
            var modal = new YesModal(sc, "Rendben");
            modal.ShowDialog();
        }

        private void initGroupPriorities()
        {
            // Runs only when some group still has Priority 0. It then renumbers every group 1, 2,
            // 3 and so on in the list's current order, which loadGroupOrder sorted by Priority.
            // For example, priorities 0, 0, 5 become 1, 2, 3. The change stays in memory until the
            // caller saves it.
            if (this.Vm != null && this.Vm.PropertyGroups != null &&
                this.Vm.PropertyGroups.Count(x => x.Priority == 0) > 0)
            {
                int sorrend = 1;
                foreach (ProductPropertyGroup group in this.Vm.PropertyGroups)
                {
                    group.Priority = sorrend++;
                }
            }
        }

        private void GroupUp_Click(object sender, RoutedEventArgs e)
        {
            this.initGroupPriorities();
            if (this.lvgroups.SelectedItem is ProductPropertyGroup selected)
            {
                // Swaps with the group one step earlier: a selected group at 3 and the group at 2
                // become 2 and 3. When no group sits at Priority minus one, as for the first group
                // at 1, nothing moves.
                ProductPropertyGroup? prev = this.Vm.PropertyGroups.FirstOrDefault(x => x.Priority == selected.Priority - 1);
                if (prev != null)
                {
                    prev.Priority++;
                    selected.Priority--;
                }
            }

            // Every group in the list is written back, not only the two swapped ones, so a
            // renumbering by initGroupPriorities is saved as well.
            Helpers.DbAction((db) =>
            {
                foreach (ProductPropertyGroup group in this.Vm.PropertyGroups)
                {
                    db.ProductPropertyGroups.Update(group);
                }
                db.SaveChanges();
            });

            // Sorting the default view by Priority makes the list show the new order without a
            // reload.
            var view = CollectionViewSource.GetDefaultView(this.lvgroups.ItemsSource);
            view.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
        }

        private void GroupDown_Click(object sender, RoutedEventArgs e)
        {
            this.initGroupPriorities();
            if (this.lvgroups.SelectedItem is ProductPropertyGroup selected)
            {
                // The group one step later, here named prev, takes the selected group's place: a
                // selected group at 3 and the group at 4 become 4 and 3. The last group has no
                // successor and stays where it is.
                ProductPropertyGroup? prev = this.Vm.PropertyGroups.FirstOrDefault(x => x.Priority == selected.Priority + 1);
                if (prev != null)
                {
                    prev.Priority--;
                    selected.Priority++;
                }
            }

            // As in GroupUp_Click, all groups are written so that renumbered priorities are kept.
            Helpers.DbAction((db) =>
            {
                foreach (ProductPropertyGroup group in this.Vm.PropertyGroups)
                {
                    db.ProductPropertyGroups.Update(group);
                }
                db.SaveChanges();
            });

            var view = CollectionViewSource.GetDefaultView(this.lvgroups.ItemsSource);
            view.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The TextBox Tag holds the value row; all three label slots of that row are saved on
            // each loss of focus, whichever box was edited.
            if (sender is TextBox textBox &&
                textBox.Tag is PropertyWithLabel pwl)
            {
                Helpers.DbAction((db) =>
                {
                    // Labels are stored per type; a label is identified by its Index, its value
                    // and the id of EditedCategory.
                    var category = db.ProductCategories.FirstOrDefault(f => f.Id == this.Vm.EditedCategory.Id);
                    for (int i = 0; i < 3; i++)
                    {
                        // Slot i maps to Label1, Label2 or Label3 in turn, and null counts as
                        // empty. For example, Label1 "piros", Label2 "" and Label3 null write the
                        // label at Index 0 and remove any labels at Index 1 and 2.
                        string? label = i switch { 0 => pwl.Label1 ?? "", 1 => pwl.Label2 ?? "", 2 => pwl.Label3 ?? "", _ => "" };
                        if (label != null && label.Length > 0)
                        {
                            // An existing label in this slot is renamed rather than a second one
                            // added, so there is at most one label per Index, value and type.
                            var lab = db.ProductLabels.FirstOrDefault(w => w.Index == i && w.Property.Id == pwl.Property.Id && w.Category.Id == category.Id);
                            if (lab != null)
                            {
                                lab.Name = label;
                            }
                            else
                            {
                                ProductLabel pl = new()
                                {
                                    Name = label,
                                    Property = db.ProductProperties.FirstOrDefault(w => w.Id == pwl.Property.Id),
                                    Category = category,
                                    Index = i
                                };
                                db.ProductLabels.Add(pl);
                            }
                        }
                        else
                        {
                            var lab = db.ProductLabels.FirstOrDefault(w => w.Index == i && w.Property.Id == pwl.Property.Id && w.Category.Id == category.Id);
                            if (lab != null)
                            {
                                // An emptied box deletes the stored label for that slot.
                                db.ProductLabels.Remove(lab);
                            }
                        }
                    }

                    db.SaveChanges();
                });
            }
        }

        /// <summary>
        /// Row of the Groups list: Label is shown, and Data holds the group id when the row is
        /// built from the database or from check states, or null when it is added by
        /// AddGroupItem_Click.
        /// </summary>
        public class GroupItem
        {
            public string? Label { get; set; }
            public Object? Data { get; set; }
        }

        /// <summary>
        /// Row of the type list; only Name raises change notifications, so a rename updates the
        /// list, while Category is used as stored.
        /// </summary>
        public class CategoryEntry : INotifyPropertyChanged
        {
            string? _Name;
            public string? Name
            {
                get
                {
                    return _Name;
                }
                set
                {
                    this._Name = value;
                    this.OnPropertyChanged();
                }
            }

            public ProductCategory? Category { get; set; }

            public event PropertyChangedEventHandler? PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string? field = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(field));
            }
        }

        /// <summary>
        /// Rebuilds Groups and Vm.List from the groups currently checked, without reading or
        /// changing the type's stored links. CanExecute is always true, and Execute needs
        /// parentClass, which the window's constructor sets.
        /// </summary>
        public class ClickCommand : System.Windows.Input.ICommand
        {
            public ProductTypeWindow? parentClass;
            public event EventHandler CanExecuteChanged;
            public bool CanExecute(object parameter)
            {
                return true;
            }
            public void Execute(object parameter)
            {
                if (this.parentClass == null || this.parentClass.Vm == null || parentClass?.Vm?.SelectedProperties == null)
                {
                    return;
                }

                this.parentClass.Vm.Groups?.Clear();
                this.parentClass.Vm.List?.Clear();
                foreach (CheckComboEntry entry in this.parentClass.Vm.SelectedProperties)
                {
                    if (entry.IsChecked)
                    {
                        // One database action runs per checked entry; an entry without an int Data
                        // gets a Groups row but no value list.
                        Helpers.DbAction((db) =>
                        {
                            this.parentClass.Vm.Groups?.Add(new ProductTypeWindow.GroupItem() { Label = entry.Text, Data = entry.Data });

                            ObservableCollection<ExtendedComboEntry> temp = new ObservableCollection<ExtendedComboEntry>();
                            temp.Add(new ExtendedComboEntry() { Text = "Új lehetőség hozzáadása" });
                            if (entry.Data is int ppg)
                            {
                                foreach (ProductProperty pl in db.ProductProperties.Where(
                                            (x) => x.Group != null && x.Group.Id == ppg))
                                {
                                    temp.Add(new ExtendedComboEntry() { Text = pl.Name, Data = pl });
                                }

                                // Stored under the group id as in LoadPropertyGroups, with the
                                // same text-only entry first.
                                this.parentClass.Vm.List[ppg] = temp;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// State bound by the window's XAML; each setter of the properties below calls
        /// OnPropertyChanged so that bindings follow the change.
        /// </summary>
        public class ViewModel : BaseViewModel
        {
            #region Properties
            public ObservableCollection<ExtendedComboEntry>? ProductTypes { get; set; }
            public ObservableCollection<CategoryEntry>? ProductCategories { get; set; }
            public ObservableCollection<ProductPropertyGroup>? PropertyGroups { get; set; }
            public ObservableCollection<GroupItem> Groups { get; set; }

            /// <summary>
            /// Value options per group id; each list begins with a text-only entry followed by the
            /// group's values.
            /// </summary>
            public Dictionary<int, ObservableCollection<ExtendedComboEntry>> List { get; set; } =
                new Dictionary<int, ObservableCollection<ExtendedComboEntry>>();
            /// <summary>
            /// One command instance per view model; the window sets its parentClass.
            /// </summary>
            public ClickCommand ClickCommand { get; set; } = new ClickCommand();


            public ObservableCollection<CheckComboEntry> SelectedProperties { get; set; }
            public ObservableCollection<PropertyEntry> AvailableProps { get; set; }
            public ObservableCollection<PropertyEntry> AddedProps { get; set; }


            private object? _SelectedProductType;
            public object? SelectedProductType
            {
                get
                {
                    return _SelectedProductType;
                }
                set
                {
                    // Any new selection calls ClearErrors and shows the properties area only for
                    // an ExtendedComboEntry; null or any other type hides it.
                    this._SelectedProductType = value;
                    this.ClearErrors();
                    if (value == null || value is not ExtendedComboEntry)
                    {
                        this.PropertiesVisibility = false;
                    }
                    else
                    {
                        this.PropertiesVisibility = true;
                    }

                    this.OnPropertyChanged();
                }
            }

            private bool _PropertiesVisibility;
            public bool PropertiesVisibility
            {
                get
                {
                    return _PropertiesVisibility;
                }
                set
                {
                    this._PropertiesVisibility = value;
                    this.OnPropertyChanged();
                }
            }

            private bool _CatVisibility;
            /// <summary>
            /// The handlers switch CatVisibility and PropVisibility together, so the category list
            /// and the editing panel show one at a time.
            /// </summary>
            public bool CatVisibility
            {
                get
                {
                    return _CatVisibility;
                }
                set
                {
                    this._CatVisibility = value;
                    this.OnPropertyChanged();
                }
            }

            private bool _PropVisibility;
            public bool PropVisibility
            {
                get
                {
                    return _PropVisibility;
                }
                set
                {
                    this._PropVisibility = value;
                    this.OnPropertyChanged();
                }
            }

            private bool _NewCategoryHelpVisibility;
            public bool NewCategoryHelpVisibility
            {
                get
                {
                    return _NewCategoryHelpVisibility;
                }
                set
                {
                    this._NewCategoryHelpVisibility = value;
                    this.OnPropertyChanged();
                }
            }

            private PropertyEntry? _SelectedAvailableProp;
            public PropertyEntry? SelectedAvailableProp
            {
                get
                {
                    return _SelectedAvailableProp;
                }
                set
                {
                    this._SelectedAvailableProp = value;
                    this.OnPropertyChanged();
                }
            }

            private PropertyEntry? _SelectedAddedProp;
            public PropertyEntry? SelectedAddedProp
            {
                get
                {
                    return _SelectedAddedProp;
                }
                set
                {
                    this._SelectedAddedProp = value;
                    this.OnPropertyChanged();
                }
            }

            private string? _AddedPropsLabel;
            public string? AddedPropsLabel
            {
                get
                {
                    return _AddedPropsLabel;
                }
                set
                {
                    this._AddedPropsLabel = value;
                    this.OnPropertyChanged();
                }
            }

            private string? _EditCategoryText;
            public string? EditCategoryText
            {
                get
                {
                    return _EditCategoryText;
                }
                set
                {
                    this._EditCategoryText = value;
                    this.OnPropertyChanged();
                }
            }

            #endregion

            /// <summary>
            /// Type whose values and labels are being edited; CategoryEdit_Click and
            /// AddProductCategory_Click set it, and loadCategoryProperties and TextBox_LostFocus
            /// read it.
            /// </summary>
            public ProductCategory? EditedCategory { get; internal set; }
        }
    }
}
