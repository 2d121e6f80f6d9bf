/*
 * Models one node of a bindable tree. Selection and expansion live in an ITreeViewItemState object
 * supplied by the caller, while name, order, visibility and parent are held locally. The parent
 * link and the parent's children collection are kept in step. Assigning a parent adds the node to
 * its children, and SetParent also detaches the node from its old parent first. Selecting or
 * expanding a node expands its ancestors, and visibility changes raise Visible notifications up
 * the parent chain.
 */
using System.Linq;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class TreeViewItemViewModel : BindableBase, ITreeViewItemViewModel
    {
        private readonly TreeViewChildrenCollection<ITreeViewItemViewModel> _children;

        private ITreeViewItemViewModel _parent;

        /// <summary>
        /// Protected so subclasses can read or change selection and expansion without going through
        /// the notifying setters.
        /// </summary>
        protected ITreeViewItemState _state;
        private int _order;
        private bool _visible;
        private string _name;

        public TreeViewItemViewModel(ITreeViewItemState state)
        {
            _state = state;
            _children = new TreeViewChildrenCollection<ITreeViewItemViewModel>();
        }

        public TreeViewChildrenCollection<ITreeViewItemViewModel> Children
        {
            get
            {
                return _children;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _state.IsSelected;
            }

            set
            {
                if (_state.IsSelected != value)
                {
                    _state.IsSelected = value;
                    OnPropertyChanged(() => IsSelected);

                    if (value && Parent != null)
                    {
                        // Only expand the parent if none of its children are hidden
                        if (Parent.Children.All(x => x.Visible))
                        {
                            // Setting the parent's IsExpanded runs its setter, which in turn
                            // expands that node's parent up to the root.
                            Parent.IsExpanded = true;
                        }
                    }
                }
            }
        }

        public bool StateChanged
        {
            get { return _state.StateChanged; }
        }

        public virtual bool IsExpanded
        {
            get
            {
                return _state.IsExpanded;
            }

            set
            {
                if (_state.IsExpanded != value)
                {
                    _state.IsExpanded = value;
                    OnPropertyChanged(() => IsExpanded);

                    // Expansion cascades upward recursively, while collapsing a node leaves its
                    // ancestors unchanged.
                    if (value && Parent != null)
                    {
                        Parent.IsExpanded = true;
                    }
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    VisibilityModified();
                }

                // Reset state if used to filter tree 
                if (!_visible)
                {
                    // Written straight to the state even when visibility did not change, so no
                    // IsExpanded notification fires and no ancestor is expanded.
                    _state.IsExpanded = true;
                }
            }
        }

        public int Order
        {
            get { return _order; }
            set
            {
                if (_order != value)
                {
                    _order = value;
                    OnPropertyChanged(() => Order);
                }
            }
        }

        public ITreeViewItemViewModel Parent
        {
            get { return _parent; }
            protected set
            {
                if (_parent != value)
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        // The Contains check prevents the node from appearing twice when SetParent
                        // has already added it.
                        if (!_parent.Children.Contains(this))
                        {
                            _parent.Children.AddItem(this);
                        }
                    }

                    OnPropertyChanged(() => Parent);
                    // A re-parented node raises Visible on itself and, through VisibilityModified,
                    // on every new ancestor.
                    VisibilityModified();
                }
            }
        }

        public void VisibilityModified()
        {
            OnPropertyChanged(() => Visible);
            // Recurses up the parent chain and stops at the root, whose Parent is null.
            Parent?.VisibilityModified();
        }

        public void SetParent(ITreeViewItemViewModel parent)
        {
            // The Parent setter never removes a node from its old parent, so SetParent detaches it
            // here first.
            if (Parent != null && Parent.Children.Contains(this))
            {
                Parent.Children.Remove(this);
            }

            if (parent != null && !parent.Children.Contains(this))
            {
                parent.Children.AddItem(this);
            }

            // The node is already in the new parent's children, so the setter's Contains check
            // skips adding it again.
            Parent = parent;
        }
    }
}
