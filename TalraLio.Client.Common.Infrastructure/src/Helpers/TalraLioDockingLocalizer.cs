/*
 * Docking localizer that swaps the close-tab text for the application's own Close resource and
 * leaves every other string to the base localizer.
 */
using DevExpress.Xpf.Docking.Base;

using TalraLio.Client.Common.Infrastructure.Properties;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class TalraLioDockingLocalizer : DockingLocalizer
    {
        public override string GetLocalizedString(DockingStringId id)
        {
            if (id == DockingStringId.CloseTab)
            {
                return Resources.Close;
            }

            return base.GetLocalizedString(id);
        }
    }
}
