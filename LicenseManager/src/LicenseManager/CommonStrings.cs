/*
 * Display strings shared by the licence manager screens, plus the units a lending period is
 * counted in.
 */
namespace LicenseManager
{
    /// <summary>ライセンスマネージャの画面で使う共通の文字列</summary>
    public static class CommonStrings
    {
        public const string doesNotExpire = "無期限";
        public const string isExpired = "期限切れ";
        public const string localhost = "ローカルホスト";
        public const string waitingForServerName = "サーバー名を取得中...";
        /// <summary>
        /// This is a composite format string; its {0} slot must be filled through string.Format
        /// before it is shown.
        /// </summary>
        public const string createNewCmContainer = "新しいコンテナを作成 ({0})";
    }

    /// <summary>貸出期間の単位</summary>
    public enum TimeUnit
    {
        Day,
        Hour,
        Minute,
        Second
    }
}
