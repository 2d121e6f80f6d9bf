/*
 * Password dialog whose DataContext is an IPasswordInputNotification. Whenever the DataContext
 * changes, the notification's CloseCallback is pointed at this window's Close, so the model can
 * close the dialog.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  [ExcludeFromCodeCoverage]
  public partial class PasswordWindow : DXWindow
  {
    public PasswordWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns null when DataContext is of another type.
    /// </summary>
    private IPasswordInputNotification PasswordInput
    {
      get { return DataContext as IPasswordInputNotification; }
    }

    private void PasswordWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      PasswordInput.CloseCallback = Close;
    }
  }
}
