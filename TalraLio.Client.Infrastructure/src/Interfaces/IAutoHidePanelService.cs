/*
 * Controls auto-hide panels: pins or unpins by id or all at once, hides or shows panels on chosen
 * sides, and pins a side's first panel.
 */
namespace TalraLio.Client.Infrastructure.Interfaces
{
    using System.Windows.Controls;

    using TalraLio.Client.Common.Infrastructure.Events;

    public interface IAutoHidePanelService
    {
        void PinPanel(string panelId);

        void UnpinPanel(string panelId);

        void UnpinAllPanels();

        void HideAllPanels(PanelSidesFlags panelSides);

        void ShowAllPanels(PanelSidesFlags panelSides);

        void PinFirstPanel(Dock side);
    }
}
