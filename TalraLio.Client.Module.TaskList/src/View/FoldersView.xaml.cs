/*
 * Shows the folder tree inside a DevExpress NavBar group and keeps it in step with its view model.
 * The view model raises begin and end events around changes to the tree data. The view runs each
 * one on the tree list's dispatcher, so the control batches the changes between them. A custom
 * node filter lets each folder view model's Visible flag override the visibility the grid worked
 * out itself.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.NavBar;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace TalraLio.Client.Module.TaskList.View
{
	public partial class FoldersView : NavBarGroup, IFoldersView
	{
		public FoldersView(IFoldersViewModel viewModel)
		{
			TreeListDataController.DisableThreadingProblemsDetection = true;
			base.DataContext = viewModel;
			this.InitializeComponent();
			// These handlers stay attached for the life of the view, so the view model keeps a
			// reference to it.
			viewModel.TreeDataBeginUpdate += this.BeginDataUpdate;
			viewModel.TreeDataEndUpdate += this.EndDataUpdate;
		}

		private void BeginDataUpdate(object sender, EventArgs e)
		{
			this.FoldersTreeList.Dispatcher.Invoke(new Action(delegate()
			{
				this.FoldersTreeList.BeginDataUpdate();
			}));
		}

		private void EndDataUpdate(object sender, EventArgs e)
		{
			this.FoldersTreeList.Dispatcher.Invoke(new Action(delegate()
			{
				this.FoldersTreeList.EndDataUpdate();
			}));
		}

		private void TreeListView_OnCustomNodeFilter(object sender, TreeListNodeFilterEventArgs e)
		{
			if (e.Node.Content != null)
			{
				IFolderViewModel folderViewModel = e.Node.Content as IFolderViewModel;
				bool visible = e.Visible;
				// If the grid's result already matches the folder's flag, the default stands;
				// otherwise the flag wins and Handled makes the grid use the value set here.
				if (visible != folderViewModel.Visible)
				{
					if (folderViewModel.Visible)
					{
						e.Node.IsExpanded = folderViewModel.IsExpanded;
						e.Visible = true;
					}
					else
					{
						e.Node.IsExpanded = true;
						e.Visible = false;
					}
					e.Handled = true;
				}
			}
		}
	}
}
