using System;

namespace AltaZa.Util
{
    /// <summary>
    /// Timestamp whose timeAvailable property indicates if time portion is available or not;
    /// The timestamps where the time component isn’t available at all are usually for events 
    /// like the day of someone’s birthday (Oct 1) who refuses to say how old they actually are.
    /// </summary>
    public class TimeAvailabilityIndicationDateTime
    {
        /// <summary>
        /// TimeAvailable tells consumers whether the time part of DateTime means anything. When it
        /// is false, only the date should be read.
        /// </summary>
        public TimeAvailabilityIndicationDateTime(DateTime dateTime, bool timeAvailable)
        {
            DateTime = dateTime;
            TimeAvailable = timeAvailable;
        }
        public DateTime DateTime { get; private set; }
        public bool TimeAvailable { get; private set; }
    }
}
