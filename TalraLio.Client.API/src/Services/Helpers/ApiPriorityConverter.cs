/*
 * Maps a REST priority onto the API Priority model. Name becomes DisplayName, and the text colour
 * is packed into one integer in Windows RGB order.
 */
using System.Linq;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    public class ApiPriorityConverter : IApiPriorityConverter
    {
        public Priority ToApiModel(Rest.Client.Tasks.Models.Priority.Priority priority)
        {
            var apiPriority = new Priority()
            {
                Id = priority.Id,
                Description = priority.Description,
                DisplayName = priority.Name,
                EscalateType = (int)priority.EscalateType,
                IsDefault = priority.IsDefault,
                Colour = ConvertColourToWindowsRGB(priority.TextColour),
                Order = priority.Order,
            };

            return apiPriority;
        }

        private int ConvertColourToWindowsRGB(Rest.Client.Tasks.Models.Priority.TextColour colour)
        {
            // Red goes in the low byte and blue in the high byte, so Red 255 gives 255 and Blue
            // 255 gives 16711680. A component above 255 would spill into the next byte.
            return (colour.Blue << 16) | (colour.Green << 8) | (colour.Red);
        }
    }
    
}
