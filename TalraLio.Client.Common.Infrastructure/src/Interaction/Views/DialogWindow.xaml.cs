/*
 * Code-behind that only loads the dialog window's components from its markup.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.Xpf.Core;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Views
{
  [ExcludeFromCodeCoverage]
  public partial class DialogWindow
  {
    public DialogWindow()
    {
      InitializeComponent();
    }
  }
}
