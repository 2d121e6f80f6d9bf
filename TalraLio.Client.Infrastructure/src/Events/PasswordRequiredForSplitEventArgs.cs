/*
 * Payload for a password request: the task and a callback that checks each password the user
 * enters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class PasswordRequiredForSplitEventArgs
    {
        public ITaskViewModel Task { get; set; }
        public Func<string, bool> ValidationCallback { get; set; }
    }
}
