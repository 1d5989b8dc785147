using System.Collections.ObjectModel;

namespace Dravovel.MenuGrids
{
    /// <summary>
    /// Items holds child nodes of the same interface, so trees can nest to any depth.
    /// </summary>
    public interface ITreeItem
    {
        ObservableCollection<ITreeItem> Items { get; set; }
        string Title { get; set; }
    }
}
