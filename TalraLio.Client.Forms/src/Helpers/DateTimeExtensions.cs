/*
 * Drops seconds and smaller parts, keeping minute precision; the result's Kind is Unspecified.
 */
using System;

namespace TalraLio.Client.Forms.Helpers
{
  public static class DateTimeExtensions
  {
    public static DateTime TrimSeconds(this DateTime dateTime)
    {
      return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
    }
  }
}
