using System;

namespace DorriLor.Classes
{
    /// <summary>
    /// チェックモード
    /// </summary>
    [Serializable]
    class CheckLicenseMode
    {
        #region プロパティ

        /// <summary>
        /// The shown code never reads or writes these properties.
        /// </summary>
        public String CheckMode { get; set; }
        public String Dongle { get; set; }

        #endregion
        // end of プロパティ
    }
}
