/*
 * Holds three license values: a kind number, an update time and an open flag. Each constructor
 * sets only its own arguments, so the others keep their defaults: 0, DateTime.MinValue and false.
 */
using System;

namespace BridaNo.Classes
{
    [Serializable]
    public class LicenseSetting
    {
        public int LicenseKbn { get; set; }

        public DateTime AdUpdateDT { get; set; }

        public bool AdOpenStatus { get; set; }

        public LicenseSetting(int kbn)
        {
            LicenseKbn = kbn;
        }

        public LicenseSetting(DateTime UpdateDT)
        {
            AdUpdateDT = UpdateDT;
        }

        public LicenseSetting(bool OpenStatus)
        {
            AdOpenStatus = OpenStatus;
        }
        public LicenseSetting(DateTime UpdateDT, bool OpenStatus)
        {
            AdUpdateDT = UpdateDT;
            AdOpenStatus = OpenStatus;
        }

    }
}
