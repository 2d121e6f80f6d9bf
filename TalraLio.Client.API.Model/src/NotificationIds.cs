/*
 * Holds a fixed notification Guid, parsed once when the class initialises.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class NotificationIds
    {
        public static readonly Guid TrainProfile = Guid.Parse("{42EBF5EB-21B7-4A7F-B291-3FBE02639E1C}");
    }
}
