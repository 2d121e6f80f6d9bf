/*
 * Lets a DevExpress TextEdit take multi-line input. Shift+Enter inserts a newline at the caret,
 * and Ctrl+V and paste commands insert clipboard text. All of these go through
 * InsertIntoTextEditString, which rebuilds EditValue around the current selection. The key handler
 * runs on PreviewKeyDown and marks those keys handled, so the editor does not process them itself.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using DevExpress.Xpf.Editors;

    [ExcludeFromCodeCoverage]
    public class MultilineTextEditBehavior : Behavior<TextEdit>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
            DataObject.AddPastingHandler(AssociatedObject, OnPastingFromClipboard);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, OnPastingFromClipboard);
        }

        private void OnPastingFromClipboard(object sender, DataObjectPastingEventArgs args)
        {
            // The default paste is cancelled and replaced by the same splice the key handler uses.
            args.CancelCommand();
            InsertIntoTextEditString(Clipboard.GetText());
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key state is read from Keyboard rather than e.Key, so Return with either Shift key
            // matches. For paste, Modifiers must equal Control exactly, so Ctrl+Shift+V is left to
            // the editor.
            if ((Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.Return)) ||
                (Keyboard.IsKeyDown(Key.RightShift) && Keyboard.IsKeyDown(Key.Return)))
            {
                e.Handled = true;
                InsertIntoTextEditString(Environment.NewLine);
            }
            else if (Keyboard.IsKeyDown(Key.V) && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
                InsertIntoTextEditString(Clipboard.GetText());
            }
        }

        private void InsertIntoTextEditString(string value)
        {
            // The selection is replaced. EditValue "abcdef" with SelectionStart 2 and
            // SelectionLength 2 gives "ab" + value + "ef". A null EditValue yields just value.
            var start = string.Empty;
            var end = string.Empty;
            if (AssociatedObject.EditValue != null)
            {
                start = AssociatedObject.EditValue.ToString().Substring(0, AssociatedObject.SelectionStart);
                end = AssociatedObject.EditValue.ToString().Substring(AssociatedObject.SelectionStart + AssociatedObject.SelectionLength);
            }

            AssociatedObject.EditValue = start + value + end;
        }
    }
}
