/*
 * Orders nullable dates with nulls first, then by calendar date, then by whole minutes of the time
 * of day, so 10:15:59 and 10:15:01 on the same day compare equal.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.Helpers
{
  public class NullableDateComparer : IComparer<DateTime?>
  {
    public int Compare(DateTime? x, DateTime? y)
    {
      if (!x.HasValue && !y.HasValue)
      {
        return 0;
      }

      if (y.HasValue && !x.HasValue)
      {
        return -1;
      }

      if (!y.HasValue)
      {
        return 1;
      }

      int ret = x.Value.Date.CompareTo(y.Value.Date);

      if (ret != 0)
        return x.Value.Date.CompareTo(y.Value.Date);

      ret = ((int)x.Value.TimeOfDay.TotalMinutes).CompareTo((int)y.Value.TimeOfDay.TotalMinutes);

      if (ret != 0)
        return ret;

      return 0;
    }
  }
}
