/*
 * Mouse-down and selection-button commands, plus a single-instance flag, that a field exposes on
 * the form designer surface.
 */
using System.Windows.Input;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormFieldDesigner
    {
        System.Windows.Input.ICommand MouseDownCommand { get; }
        ICommand SelectionBtnEnableCommand { get; }
        ICommand SelectionBtnDisableCommand { get; }
        bool AllowSingleInstanceOnly { get; set; }
    }
}
