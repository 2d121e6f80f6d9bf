/*
 * Input dialog whose DataContext is an IUserInputNotification. Each DataContext change points the
 * model's CloseCallback at this window's Close. When the text box loads and the model asks for
 * focus, the box is focused with its text selected, so typing replaces the preset value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  [ExcludeFromCodeCoverage]
  public partial class UserInputWindow : DXWindow
  {
    public UserInputWindow()
    {
      InitializeComponent();
    }

    private IUserInputNotification UserInput
    {
      get { return DataContext as IUserInputNotification; }
    }

    private void UserInputWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      UserInput.CloseCallback = Close;
    }

    private void TxtUserInput_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Without IsInputFocused the text box is left as it is, with no focus or selection.
      if (UserInput.IsInputFocused)
      {
        txtUserInput.Focus();
        txtUserInput.SelectAll();
      }
    }
  }
}
