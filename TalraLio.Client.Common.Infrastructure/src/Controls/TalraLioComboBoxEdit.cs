using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    /// <summary>
    /// ComboBoxEdit that exposes preview key-downs as a KeyPressed event.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TalraLioComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Occurs when a key is pressed down.
        /// </summary>
        public event KeyEventHandler KeyPressed;

        /// <summary>
        /// Raises the <see cref="KeyPressed"/> event before the base PreviewKeyDown handling.
        /// </summary>
        /// <param name="e">Event data for the key event.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Subscribers run before the base handling, so they see every key, including ones the
            // editor would consume.
            this.OnKeyPressed(this, e);
            base.OnPreviewKeyDown(e);
        }

        protected void OnKeyPressed(object sender, KeyEventArgs e) {
            KeyPressed?.Invoke(sender, e);
        }
    }
}
