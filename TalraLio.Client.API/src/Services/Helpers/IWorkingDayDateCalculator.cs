/*
 * Turns a retention span into a retention expiration DateTime.
 */
using System;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using DataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IWorkingDayDateCalculator
    {
        DateTime GetRetentionExpirationDate(TimeSpan retentionSpan);
    }
}
