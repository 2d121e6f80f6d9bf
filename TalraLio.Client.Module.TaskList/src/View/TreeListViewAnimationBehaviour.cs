/*
 * A DevExpress TreeListView behaviour. When a node starts expanding, it sets an attached
 * IsExpanding flag on the row state of each child node, as walked by TreeListNodeIterator. After
 * the node has expanded, it clears the flag again. Styles can bind to the flag while an expansion
 * is in progress.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows;

namespace TalraLio.Client.Module.TaskList.View
{
    public class TreeListViewAnimationBehaviour : DevExpress.Mvvm.UI.Interactivity.Behavior<TreeListView>
    {
        /// <summary>
        /// Registered as attached so it can be stored on row state objects, which are not instances
        /// of this class.
        /// </summary>
        public static readonly DependencyProperty IsExpandingProperty =
        DependencyProperty.RegisterAttached("IsExpanding", typeof(bool), typeof(TreeListViewAnimationBehaviour), new PropertyMetadata(false));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.NodeExpanding += AssociatedObject_NodeExpanding;
            AssociatedObject.NodeExpanded += AssociatedObject_NodeExpanded;
        }

        /// <summary>
        /// The flag is cleared through Dispatcher.BeginInvoke, so the reset runs after the current
        /// expansion work and the flag stays true for that pass.
        /// </summary>
        private void AssociatedObject_NodeExpanded(object sender, TreeListNodeEventArgs e)
        {
            TreeListView treeListView = sender as TreeListView;
            //set expansion FALSE
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                using (TreeListNodeIterator iter = new TreeListNodeIterator(e.Node.Nodes))
                {
                    while (iter.MoveNext())
                    {
                        DependencyObject state = treeListView.DataControl.GetRowState(iter.Current.RowHandle, true);
                        SetIsExpanding(state, false);
                    }
                }
            }));
           
        }

        /// <summary>
        /// Runs before the node expands, so the child rows already carry the flag when the
        /// expansion proceeds.
        /// </summary>
        private void AssociatedObject_NodeExpanding(object sender, TreeListNodeAllowEventArgs e)
        {
            TreeListView treeListView = sender as TreeListView;

            using (TreeListNodeIterator iter = new TreeListNodeIterator(e.Node.Nodes))
            {
                while (iter.MoveNext())
                {
                    DependencyObject state = treeListView.DataControl.GetRowState(iter.Current.RowHandle, true);
                    SetIsExpanding(state, true);
                }
            }
        }

        public static bool GetIsExpanding(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsExpandingProperty);
        }

        public static void SetIsExpanding(DependencyObject obj, bool value)
        {
            obj.SetValue(IsExpandingProperty, value);
        }
    }
}
