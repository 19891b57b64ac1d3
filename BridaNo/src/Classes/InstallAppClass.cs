using System;
using Microsoft.Win32;

namespace BridaNo.Classes
{
    // アプリ１つについての情報をもったクラス
    public class InstallAppClass
    {

        /// <summary>
        /// ProductCd
        /// </summary>
        public string ProductCd { get; set; }

        /// <summary>
        /// FeatutureMap
        /// </summary>
        public string FeatureMap { get; set; }

        /// <summary>
        /// アプリプロダクト名保
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// アプリの保存場所
        /// </summary>
        public string AppPath { get; set; }
        /// <summary>
        /// EXE名
        /// </summary>
        public string ExeName { get; set; }
        /// <summary>
        /// アプリID
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// プロダクト区分
        /// </summary>
        public Int32 ProductKbn { get; set; }

        /// <summary>
        /// SLOT番号
        /// </summary>
        public Int32 exe_no { get; set; }

        /// <summary>
        /// 念のためIsEmpty
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // True only when all four strings are exactly "". A null field makes that comparison
            // false.
            return (this.ProductName == "" && this.AppPath == "" && this.AppId == "" && this.ExeName == "");
        }
    }
}
