/*
 * Code behind for the search results grid, handing the user's actions to the ISearchViewModel held
 * in DataContext. Scrolling to the bottom asks for the next page, and Return, Escape or a double
 * click close the search. Focusing the grid selects a row, and a reset of the items scrolls back
 * to the top.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;

namespace TalraLio.Client.Common.UI.UserSearch.View
{
	/// <summary>
	/// Interaction logic for UserSearchView.xaml
	/// </summary>
	public partial class UserSearchView : IUserSearchView
    {
        #region C'tor

		public UserSearchView()
        {
            // The grid exists only after InitializeComponent, so the CollectionChanged hook on its
            // default view must follow it.
            InitializeComponent();
            ((INotifyCollectionChanged)(CollectionView) CollectionViewSource.GetDefaultView(grid.Items)).CollectionChanged +=
                ItemsSourceChanged;
        }
        #endregion

        #region Code Behind

        private void ItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset comes with a clear or a whole new source; added pages raise Add and leave
            // the scroll position alone.
            if (e.Action.Equals(NotifyCollectionChangedAction.Reset))
            {
                var scrollViewer = GetVisualChild<ScrollViewer>(grid);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
        }

        public ISearchViewModel SearchViewModel
        {
            get { return (ISearchViewModel) DataContext; }
        }

        private void dtGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Pages only at the very bottom and never at offset 0. With extent 500 and viewport
            // 200, offset 300 sums to 500 and pages. A list that fits (offset 0, viewport 200,
            // extent 200) also matches the sum but is kept out.
            if (e.VerticalOffset != 0
                && (e.VerticalOffset + e.ViewportHeight == e.ExtentHeight))
                SearchViewModel.Page();
            e.Handled = true;
        }

        private void OnRowDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            SearchViewModel.Close();
        }

        private void Grid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(e.Key == Key.Return || e.Key == Key.Escape))
                return;
            // Marked handled so the grid does not also act on the key, such as Return moving to
            // the next row.
            e.Handled = true;
            SearchViewModel.Close();
        }

        private void Grid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            var primitive = e.OriginalSource as DataGridCell;
            DataGridRow row = null;
            if (primitive != null)
            {
                row = DataGridRow.GetRowContainingElement(primitive);
            }
            else
            {
                var source = e.OriginalSource as DataGrid;
                if (source != null)
                {
                    // When the grid itself takes focus, the first row is selected; if its
                    // container does not exist yet, row stays null.
                    row = source.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                }
            }

            if (row != null)
            {
                row.IsSelected = true;

				// Assigning the value to itself runs the setter, so SelectedCallBack receives the
				// current selection again.
				SearchViewModel.SelectedItem = SearchViewModel.SelectedItem;
            }
        }

        void Grid_OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            var i = e.Row.GetIndex();
            // Rows for ClientSearchFieldOption items carry the full name in Tag; other rows keep
            // their Tag.
            var target = (grid.Items[i]) as ClientSearchFieldOption;
            if (target != null)
            {
                e.Row.Tag = target.FullName;
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree, returning the first descendant of type T, or null
        /// if there is none.
        /// </summary>
        private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                var v = (Visual) VisualTreeHelper.GetChild(parent, i);
                var cast = v as T;
                if (cast == null)
                    cast = GetVisualChild<T>(v);
                child = cast;
                if (child != null)
                {
                    break;
                }
            }
            return child;
        } 
        #endregion

        private void HandleInputEvent(object sender, InputEventArgs e)
        {
            e.Handled = true;
        }
	}





	
}
