/*
 * Turns selected file ids into arrays of ImanageFileInfo; CreateNrlLinks is a separate variant of
 * CreateLinks.
 */
using System.Collections.Generic;
using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal interface IImanageLinkService
    {
        ImanageFileInfo[] CreateLinks(IEnumerable<string> selectedFileIds);

        ImanageFileInfo[] CreateNrlLinks(IEnumerable<string> selectedFileIds);

    }
}
