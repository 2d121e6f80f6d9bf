/*
 * Extends Prism's Confirmation with dialog options whose defaults are set here: not always on top,
 * not discarded, a dialog width of 305 and the Ok confirmation type, all settable afterwards.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.NotificationTypes
{
    public class AlwaysOnTopConfirmation : Confirmation
    {
        public AlwaysOnTopConfirmation()
        {
            AlwaysOnTop = false;
            DialogWidth = 305;
            Discard = false;
            ConfirmationType = ConfirmationTypeEnum.Ok;
        }

        public bool AlwaysOnTop { get; set; }

        public bool Discard { get; set; }

        public int DialogWidth { get; set; }

        public ConfirmationTypeEnum ConfirmationType { get; set; }
    }
}
