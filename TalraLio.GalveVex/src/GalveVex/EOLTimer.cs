/*
 * Decides whether an EOL press takes effect. A threshold of 0 means never and 1 means always.
 * Otherwise a press takes effect only when the last threshold presses fall within one second.
 * Press times persist between calls and are cleared after each success.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.GalveVex
{
    public class EOLTimer : IEOLTimer
    {
        public static readonly TimeSpan MaxInterval = TimeSpan.FromSeconds(1);

        private readonly Queue<DateTime> _recentClicks = new Queue<DateTime>();

        public bool ShouldEOLBeProcessed(int eolPressThreshold, DateTime now)
        {
            if (eolPressThreshold == 0) return false;
            if (eolPressThreshold == 1) return true;

            _recentClicks.Enqueue(now);
            while (_recentClicks.Count > eolPressThreshold)
            {
                _recentClicks.Dequeue();
            }

            if (_recentClicks.Count < eolPressThreshold) return false;

            // Example: with threshold 3 and presses at 0.0, 0.4 and 0.9 s, the interval is 0.9 s,
            // so the result is true.
            var interval = now - _recentClicks.Peek();

            if (interval <= MaxInterval)
            {
                _recentClicks.Clear();
                return true;
            }

            return false;
        }
    }
}
