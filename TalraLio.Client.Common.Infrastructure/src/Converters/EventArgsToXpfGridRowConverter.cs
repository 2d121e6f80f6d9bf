/*
 * Turns a grid row double-click into the row object under the cursor. It returns null for any
 * button other than the left one, for a source that has no TableView ancestor, and for three
 * excluded hit-test values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    [ExcludeFromCodeCoverage]
    public class EventArgsToXpfGridRowConverter : EventArgsConverterBase<RoutedEventArgs>
    {
        protected override object Convert(object sender, RoutedEventArgs args)
        {
            // The direct cast assumes the event is a RowDoubleClickEventArgs. Any other
            // RoutedEventArgs raises InvalidCastException.
            RowDoubleClickEventArgs mouseEventArgs = (RowDoubleClickEventArgs)args;
            if (mouseEventArgs.ChangedButton == MouseButton.Left)
            {
                var dependencyObj = mouseEventArgs.OriginalSource as DependencyObject;
                TableView view = LayoutHelper.FindParentObject<TableView>(dependencyObj);
                if (view != null)
                {
                    // HitInfo is expected to be a TableViewHitInfo, because the result of the
                    // as-cast is read without a null check.
                    TableViewHitInfo hitInfo = mouseEventArgs.HitInfo as TableViewHitInfo;
                    if (hitInfo.HitTest != (TableViewHitTest)26 && hitInfo.HitTest != (TableViewHitTest)4 && hitInfo.HitTest != (TableViewHitTest)3)
                    {
                        return view.Grid.GetRow(mouseEventArgs.HitInfo.RowHandle);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }
    }
}
