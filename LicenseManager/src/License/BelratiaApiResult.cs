/*
 * Defines the reply shapes of the same API, one nested class per call, each with a status code and
 * message; most also carry a token. Classes marked DataContract are serialized only through their
 * DataMember fields, under the names given in the attributes. Those names are case-sensitive, and
 * some start with a capital, such as "LicenseTicketId", "EccubeId", "License" and "NotUse". The
 * outer class has no state and serves only as a container for the nested types.
 */
namespace License
{
    using System.Runtime.Serialization;

    /// <summary> ライセンスチケットサポートツール APIResult処理 </summary>
    public class BelratiaApiResult
    {
        /// <summary>Constructor</summary>
        public BelratiaApiResult()
        {
        }

        /// <summary>ログイン結果</summary>
        public class loginResult
        {
            /// <summary>ステータス　</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;

            /// <summary>会社名</summary>
            public string CompanyNm;

            /// <summary>ログイン氏名</summary>
            public string loginNm;

            /// <summary>トークン</summary>
            public string token;

            /// <summary>新しいユーザーＩＤ</summary>
            public string newloginId;
        }

        /// <summary>ログアウト結果</summary>
        public class logoutResult
        {
            /// <summary>ステータス　</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;
        }

        /// <summary>取得結果</summary>
        [DataContract]
        public class ticketIdResult
        {
            /// <summary>ステータス</summary>
            [DataMember(Name = "status")]
            public int status;

            /// <summary>メッセージ</summary>
            [DataMember(Name = "message")]
            public string message;

            /// <summary>チケット</summary>
            [DataMember(Name = "ticketId")]
            public string[] ticketId;

            /// <summary>品目識別</summary>
            [DataMember(Name = "itemIdentification")]
            public string[] itemIdentification;

            /// <summary>ライセンスチケットＩＤ</summary>
            [DataMember(Name = "LicenseTicketId")]
            public string LicenseTicketId;

            /// <summary>ECCube_ID</summary>
            [DataMember(Name = "EccubeId")]
            public string[] EccubeId;

            /// <summary>トークン</summary>
            [DataMember(Name = "token")]
            public string token;

            /// <summary>constructor</summary>
            public ticketIdResult(string ticketid, string itemId, string eccubeId)
            {
                // Builds a one-ticket result in code. Status is 0 and the message is empty. Each
                // array gets exactly one element, so index 0 of ticketId, itemIdentification and
                // EccubeId describes the same ticket. Token is left null.
                this.status = 0;
                this.message = string.Empty;
                // Wrapping each argument in its own one-element array keeps the three arrays
                // parallel. Code that reads position i of one array can read position i of the
                // others, here only i = 0.
                this.ticketId = new string[] { ticketid };
                this.itemIdentification = new string[] { itemId };
                // Fixed to the string "0" regardless of the arguments; no constructor parameter
                // feeds it.
                this.LicenseTicketId = "0";
                this.EccubeId = new string[] { eccubeId };
            }

            /// <summary>constructor</summary>
            public ticketIdResult()
            {
            }
        }

        /// <summary>試用ライセンス取得結果</summary>
        public class RentalTicketResult
        {
            /// <summary>ステータス</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;

            /// <summary>チケット</summary>
            public string[] ticketId;

            /// <summary>品目識別</summary>
            public string[] itemIdentification;

            /// <summary>試用期限</summary>
            public string[] ExpiredDate;

            /// <summary>試用区分</summary>
            public string[] RentalKbn;

            /// <summary>ECCube_ID</summary>
            public string[] EccubeId;

            /// <summary>トークン</summary>
            public string token;
        }

        /// <summary>トークンチェック結果</summary>
        public class checkTokenResult
        {
            /// <summary>ステータス</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;

            /// <summary>トークン</summary>
            public string token;
        }

        /// <summary>アクティベート情報送信結果</summary>
        public class sendActivateInfo
        {
            /// <summary>ステータス</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;

            /// <summary>トークン</summary>
            public string token;
        }

        /// <summary>TicketIDＩＤ</summary>
        public class ticketId
        {
            /// <summary>identifire</summary>
            public string id;
        }

        /// <summary>ECCube_ID</summary>
        public class EccubeId
        {
            /// <summary>identifire</summary>
            public string id;
        }

        /// <summary>機能チェック結果</summary>
        [DataContract]
        public class checkLicenseResult
        {
            /// <summary>ステータス</summary>
            [DataMember(Name = "status")]
            public int status;

            /// <summary>トークン</summary>
            [DataMember(Name = "token")]
            public string token;

            /// <summary>ライセンス数</summary>
            [DataMember(Name = "License")]
            public int License;

            /// <summary>未使用数</summary>
            [DataMember(Name = "NotUse")]
            public int NotUse;

            /// <summary>メッセージ</summary>
            [DataMember(Name = "message")]
            public string message;
        }

        /// <summary>契約有無チェック結果</summary>
        public class checkSubScriptionResult
        {
            /// <summary>ステータス</summary>
            public int status;

            /// <summary>メッセージ</summary>
            public string message;

            /// <summary>トークン</summary>
            public string token;
        }

        /// <summary>オプション契約状態確認結果</summary>
        [DataContract]
        public class checkOptSubscriptionResult
        {
            /// <summary>ステータス</summary>
            [DataMember(Name = "status")]
            public int status;

            /// <summary>トークン</summary>
            [DataMember(Name = "token")]
            public string token;

            /// <summary>メッセージ</summary>
            [DataMember(Name = "message")]
            public string message;
        }
    }
}
