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
        /// Nothing in DorriLor reads or writes these properties.
        /// </summary>
        public String CheckMode { get; set; }
        public String Dongle { get; set; }

        #endregion
        // end of プロパティ
    }
}
