/*
 * Extends CodeMeter's CmTime with constructors from raw seconds, another CmTime and a local
 * DateTime. It adds a three-way comparison and a minimum that treats zero seconds as unset, which
 * CmLicense relies on to mean no limit.
 */
using System;
using CodeMeter;

namespace License.WibuLicenseManager
{
    public class CmTimeExtended : CmTime
    {
        public CmTimeExtended()
        {
            this.SetTime(0);
        }

        public CmTimeExtended(uint time) : base(time)
        {
            this.SetTime(time);
        }

        public CmTimeExtended(CmTime cmTime)
            : base(cmTime)
        {
            this.SetTime(cmTime.GetTime());
        }

        public CmTimeExtended(DateTime dateTime)
        {
            // Converted to UTC before the date fields are filled, so a local time yields the
            // matching UTC fields.
            dateTime = dateTime.ToUniversalTime();

            Year = (ushort)dateTime.Year;
            Month = (ushort)dateTime.Month;
            Day = (ushort)dateTime.Day;
            Hours = (ushort)dateTime.Hour;
            Minutes = (ushort)dateTime.Minute;
            Seconds = (ushort)dateTime.Second;

            SecondsSince01_01_2000 = this.GetTime();
        }

        public DateTime ToDateTime()
        {
            return this.GetDateTime();
        }

        public CmTimeExtended GetMinTime(CmTimeExtended secondTime)
        {
            // A zero operand is skipped; if both are zero, this zero value comes back.
            if (secondTime.SecondsSince01_01_2000 == 0) { return this; }
            if (SecondsSince01_01_2000 == 0) { return secondTime; }

            // On a tie secondTime is returned, which holds the same value.
            if (CompareTo(secondTime) == -1) { return this; }

            return secondTime;
        }

        public int CompareTo(CmTimeExtended compareTime)
        {
            if (this.GetTime() == compareTime.GetTime()) { return 0; }

            if (this.GetTime() < compareTime.GetTime()) { return -1; }

            return 1;
        }
    }
}
