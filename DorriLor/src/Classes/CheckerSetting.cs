using System;

namespace DorriLor.Classes
{
    /// <summary>
    /// チェッカー設定クラス
    /// </summary>
    class CheckerSetting
    {
        /// <summary>
        /// テストモードフラグ
        /// </summary>
        public static bool TEST_MODE { set; get; }

        /// <summary>
        /// 製品Kbn
        /// </summary>
        public static productKbn PrductKbn { set; get; }

        /// <summary>
        /// 製品コード
        /// </summary>
        public static String ProductCd { set; get; }

        /// <summary>
        /// 機能マップ
        /// </summary>
        public static uint FeatureMap { set; get; }

        /// <summary>
        /// チェック区分
        /// </summary>
        public static checkKbn chkKbn { set; get; }

        /// <summary>
        /// オフラインフラグ
        /// </summary>
        public static bool Offline { set; get; }

        /// <summary>
        /// チェック区分
        /// </summary>
        public enum checkKbn
        {
            /// <summary>
            /// These numbers can be given on the command line in place of the names, because
            /// Enum.Parse accepts both.
            /// </summary>
            CHECK_LICENSE = 1,
            CHECK_LICENSE_USE = 2,
            OPT_SUBSCRIPTION = 3
        }     

        /// <summary>
        /// ライセンス情報編集モード
        /// </summary>
        public enum modeKbn
        {
            /// <summary>
            /// The command line is compared only against the name SOGOTEST; DorriLor does not read
            /// the other members.
            /// </summary>
            SOGOTEST = 1,
            ML_NOT_TESTMODE = 2,
            ML_TESTMODE = 3
        }

        /// <summary>
        /// 製品区分
        /// </summary>
        public enum productKbn
        {
            /// <summary>
            /// Cast to int and sent to the server as the product kind in every request.
            /// </summary>
            EXCEED = 0,
            PRIME = 1
        }
    }
}
