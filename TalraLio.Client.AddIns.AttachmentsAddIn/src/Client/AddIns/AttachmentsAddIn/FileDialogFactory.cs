/*
 * Supplies open-file dialogs that allow several files at once, ignoring any parameters passed in
 * and always building the base dialog with MultipleSelect set.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.AddIns.AttachmentsAddIn
{
	[ExcludeFromCodeCoverage]
    public class FileDialogFactory : FileDialogFactoryBase
    {
        public override IOpenFileDialog CreateDialog(IOpenFileDialogParameters parameters = null)
        {
        	return base.CreateDialog(new OpenFileDialogParameters{MultipleSelect = true});
        }
    }
}
