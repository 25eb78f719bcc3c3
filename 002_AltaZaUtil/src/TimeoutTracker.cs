/*
 * Tracks how much of a millisecond budget remains and throws TimeoutException once it is used up.
 * A budget of -1 means no limit and uses one shared tracker that always reports -1. Any other
 * budget gets its own tracker, whose stopwatch starts at construction.
 */
using System;
using System.Diagnostics;

namespace AltaZa.Util
{
    public class TimeoutTracker
    {
        static TimeoutTracker()
        {
            Infinite = new NotTracked();
        }
        public TimeoutTracker(int timeLeftInMilliseconds)
        {
            // Only exactly -1 means infinite; any other negative budget is tracked and reports 0
            // at once, so the first check throws.
            if (timeLeftInMilliseconds == -1)
            {
                TimeTracker = Infinite;
                return;
            }
            TimeTracker = new Tracked(timeLeftInMilliseconds);
        }

        public void ThrowTimeoutExceptionIfTimeoutOccured()
        {
            TimeTracker.ThrowTimeoutExceptionIfTimeoutOccured();
        }

        public Int32 TimeLeftInMilliseconds
        {
            get { return TimeTracker.TimeLeftInMilliseconds; }
        }

        private ITimeoutTracker TimeTracker { get; set; }
        private static ITimeoutTracker Infinite { get; set; }

        interface ITimeoutTracker
        {
            Int32 TimeLeftInMilliseconds { get; }
            void ThrowTimeoutExceptionIfTimeoutOccured();
        }


        class NotTracked: ITimeoutTracker
        {
            #region ITimeoutTracker Members
            public Int32 TimeLeftInMilliseconds
            {
                get { return -1; }
            }

            public void ThrowTimeoutExceptionIfTimeoutOccured()
            {
            } 
            #endregion
        }

        class Tracked : ITimeoutTracker
        {
            public Tracked(Int32 timeLeftInMilliseconds)
            {
                TimeLeft = timeLeftInMilliseconds;
                Stopwatch = new Stopwatch();
                Stopwatch.Start();
            }
            int TimeLeft { get; set; }
            Stopwatch Stopwatch { get; set; }

            #region ITimeoutTracker Members
            public int TimeLeftInMilliseconds
            {
                get
                {
                    // With a budget of 500, 200 ms elapsed gives 300, while 700 ms elapsed gives
                    // Max(0, -200) = 0.
                    var timeLeft = (Int32)Math.Max(0, TimeLeft - Stopwatch.ElapsedMilliseconds);
                    if (0 == timeLeft)
                    {
                        // Stopping after expiry changes nothing visible, since the result stays
                        // clamped at 0.
                        Stopwatch.Stop();
                    }
                    return timeLeft;
                }
            }

            public void ThrowTimeoutExceptionIfTimeoutOccured()
            {
                // Reads the remaining time fresh from the stopwatch on each call.
                if (0 == TimeLeftInMilliseconds)
                {
                    throw new TimeoutException("Tracked time has expired");
                }
            } 
            #endregion
        }
    }
}
