/*
 * A user shell control that lets its view model close the window that hosts it. Once the control
 * is loaded, it finds its parent window. If the view model is ICloseable, its RequestClose event
 * is wired to Window.Close. When the window closes, both subscriptions are removed again. It also
 * exposes the FinishInteraction and Notification properties of Prism's IInteractionRequestAware
 * for a hosting interaction request.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.TaskList.ViewModel;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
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
	public partial class UserShell : UserControl, IUserShell, IInteractionRequestAware
	{
		public UserShell(IUserShellViewModel viewModel)
		{
			this.InitializeComponent();
			this.DataContext = viewModel;
			// The window can only be found after loading, once the control is in the visual tree;
			// in the constructor, GetWindow would have no parent to find.
			base.Loaded += this.OnShellLoaded;
		}

		private void OnShellLoaded(object sender, RoutedEventArgs e)
		{
			Window window = Window.GetWindow(this);
			// If the control is not hosted in a window, nothing is wired and RequestClose is not
			// connected.
			if (this.DataContext is ICloseable && window != null)
			{
				(this.DataContext as ICloseable).RequestClose += window.Close;
				window.Closed += this.WindowClosing;
			}
		}

		private void WindowClosing(object sender, EventArgs e)
		{
			// Unhooking both handlers stops the view model from keeping a reference to the closed
			// window.
			Window window = (Window)sender;
			if (this.DataContext is ICloseable && window != null)
			{
				(this.DataContext as ICloseable).RequestClose -= window.Close;
				window.Closed -= this.WindowClosing;
			}
		}

		public Action FinishInteraction { get; set; }

		public INotification Notification { get; set; }
	}
}
