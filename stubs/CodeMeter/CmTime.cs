// Stand-in for the CodeMeter runtime API: CmTime, a UTC time held as calendar fields and
// convertible to and from seconds since 2000-01-01 00:00:00.
using System;

namespace CodeMeter
{
    public class CmTime
    {
        private static readonly DateTime Start = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public ushort Year { get; set; }
        public ushort Month { get; set; }
        public ushort Day { get; set; }
        public ushort Hours { get; set; }
        public ushort Minutes { get; set; }
        public ushort Seconds { get; set; }

        /// <summary>
        /// Reads and writes the calendar fields above; 0 is 2000-01-01 00:00:00.
        /// </summary>
        public uint SecondsSince01_01_2000
        {
            get { return GetTime(); }
            set { SetTime(value); }
        }

        public CmTime()
        {
            SetTime(0);
        }

        public CmTime(uint seconds)
        {
            SetTime(seconds);
        }

        public CmTime(CmTime cmTime)
        {
            SetTime(cmTime.GetTime());
        }

        public uint GetTime()
        {
            return (uint)(GetDateTime() - Start).TotalSeconds;
        }

        public void SetTime(uint seconds)
        {
            DateTime time = Start.AddSeconds(seconds);
            Year = (ushort)time.Year;
            Month = (ushort)time.Month;
            Day = (ushort)time.Day;
            Hours = (ushort)time.Hour;
            Minutes = (ushort)time.Minute;
            Seconds = (ushort)time.Second;
        }

        /// <summary>
        /// The calendar fields as a UTC DateTime.
        /// </summary>
        public DateTime GetDateTime()
        {
            return new DateTime(Year, Month, Day, Hours, Minutes, Seconds, DateTimeKind.Utc);
        }
    }
}
