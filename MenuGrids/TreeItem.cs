/*
 * Tree node holding a title, an optional material category and an observable child list that
 * starts empty, so children can be added without a null check.
 */
using System.Collections.ObjectModel;
using Dravovel.Models;

namespace Dravovel.MenuGrids
{
    public class TreeItem : ITreeItem
    {
        public MaterialCategory Category {get; set;} = null;
        public string Title {get; set;} = null;
        public ObservableCollection<ITreeItem> Items {get; set;} = new ObservableCollection<ITreeItem>();

        public TreeItem(string title = null)
        {
            if (title != null)
            {
                this.Title = title;
            }
        }
    }
}
