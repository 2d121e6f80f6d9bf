/*
 * Display settings that DialogService.ShowResponseDialog reads to build its dialog window, plus
 * the name of the region that dialog content is navigated into. The constructor sets a default for
 * every setting except Owner.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    public class DialogServiceProperties
    {
        public DialogServiceProperties()
        {
            // Title must stay non-null because ShowResponseDialog lowercases it for the automation
            // id. An empty title falls back to the ApplicationName resource.
            Title = string.Empty;
            Position = DialogServicePositioning.Default;
            AllowResize = true;
            TopMost = false;
            ShowInTaskbar = true;
            Style = WindowStyle.SingleBorderWindow;
            IsModal = false;
            // An empty Icon makes the dialog use the ApplicationIcon resource.
            Icon = "";
            ActivateOwner = false;
        }

        public string Title { get; set; }
        public DialogServicePositioning Position { get; set; }
        public bool AllowResize { get; set; }
        public bool TopMost { get; set; }
        public bool ShowInTaskbar { get; set; }
        public WindowStyle Style { get; set; }
        public bool IsModal { get; set; }
        public string Icon { get; set; }
        public bool ActivateOwner { get; set; }
        /// <summary>
        /// Owner is only read when IsModal is true. If it is null, the main window is used.
        /// </summary>
        public IWindowWrapper Owner { get; set; }
    }

    [ExcludeFromCodeCoverage]
    static public class DialogServiceRegionName
    {
        public static string ContentRegion = "DialogContentRegion";
    }
}
