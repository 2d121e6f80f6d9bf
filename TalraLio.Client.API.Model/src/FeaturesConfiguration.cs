using TalraLio.Services.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Feature switches sent to the client. Every flag is a bool, so a flag missing from the
    /// payload deserializes as false and turns that feature off.
    /// </summary>
    public class FeaturesConfiguration
    {
        /// <summary>
        /// Used to enable and disable the Print option in file menu 
        /// </summary>
        public bool Print { get; set; }

        /// <summary>
        /// Used to enable and disable the Comments option in file menu and display of comments in status bar
        /// </summary>
        public bool Comments { get; set; }

        /// <summary>
        /// Used to enable and disable displaying command bar at the bottom
        /// </summary>
        public bool CommandBar { get; set; }

        /// <summary>
        /// Used to enable and disable the display of worktype button in Status Bar
        /// </summary>
        public bool WorkTypeHeader { get; set; }

        /// <summary>
        /// Used to enable and disable the display of Calendar drop down icon when editing dates in History, Preferences and columns which allow filtering by dates
        /// </summary>
        public bool CalendarDropdownIcon { get; set; }

        /// <summary>
        /// Used to enable and disable the worktype search
        /// </summary>
        public bool WorkTypeSearch { get; set; }

        /// <summary>
        /// Used to enable and disable the display of group tasks in outbox
        /// </summary>
        public bool EnableGroupTasks { get; set; }

        /// <summary>
        /// Used to enable and disable the Based on Priority options for Deadline Calculation Method in the Deadlines Configuration
        /// </summary>
        public bool DeadlineManagement { get; set; }

        /// <summary>
        /// Has no summary like its neighbours, but it follows the same rule: if not supplied, it is
        /// false.
        /// </summary>
        public bool EnableDevTools { get; set; }
    }
}
