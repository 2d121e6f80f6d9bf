/*
 * Event data carrying the encounter that SendAppointmentInfo deserializes from the script's JSON
 * string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Models.InitialObject;

namespace Talralio.Client.Module.Healthcare
{
    [ExcludeFromCodeCoverage]
    public class SendAppointmentEventArgs: EventArgs
    { 
        public FhirEncounter Encounter { get; set; }
    }
}
