/*
 * A tree item with a children collection, a parent that is read-only but set through SetParent,
 * visibility with a modified hook, an order and a name, and selected, expanded and changed flags.
 */
using TalraLio.Client.Module.TaskList.Presentation.Tree;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITreeViewItemViewModel
    {
        TreeViewChildrenCollection<ITreeViewItemViewModel> Children { get; }
        bool Visible { get; set; }
        int Order { get; }
        string Name { get; }

        bool StateChanged { get; }
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }

        void VisibilityModified();

        ITreeViewItemViewModel Parent { get; }
        void SetParent(ITreeViewItemViewModel parent);
    }
}
