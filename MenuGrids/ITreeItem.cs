/*
 * Describes a tree node with a title and an observable collection of child nodes.
 */
using System;
using System.Collections.ObjectModel;

namespace Dravovel.MenuGrids
{
    public interface ITreeItem
    {
        public ObservableCollection<ITreeItem> Items { get; set; }
        public String Title { get; set; }
    }
}
