/*
 * Defines the request payloads for the license ticket support tool API, one nested class per call.
 * None of them stores a session or container itself. Their Session and ContainerInfo getters read
 * the BelratiaLoginSession and CmContainerInfo singletons on every access, so a payload reflects
 * the state at the moment it is read, not when it was built. Most Session getters choose between
 * BelratiaLoginSession.GetInstance and GetInstanceForESCON from a product kbn. That kbn is held
 * directly, or inside an OrderTicket or CollectInfo, and it must be set before Session is read.
 */
namespace License
{
    using System;
    using CmCast;
    using static License.TicketService;

    /// <summary>ライセンスチケットサポートツール API Request処理</summary>
    public class BelratiaApiRequest
    {
        /// <summary>ログインリクエスト</summary>
        public class dologinParam
        {
            /// <summary> LoginId Protperty </summary>
            public string LoginId { get; set; }

            /// <summary> Password Protperty </summary>
            public string Pwd { get; set; }

            /// <summary> LoginKbn Protperty </summary>
            public string LoginKbn { get; set; }

            /// <summary> ProductKbn Protperty </summary>
            public int ProductKbn { get; set; }

            /// <summary> UserMail Protperty </summary>
            public string UserMail { get; set; }

            /// <summary> CmContainerInfomation Protperty </summary>
            public CmContainerInfo ContainerInfo
            {
                // Read from the singleton on every access, never cached in the payload. It returns
                // null until CmContainerInfo.GenerateInstance or RefreshInstance has run, and null
                // again after CmContainerInfo.Close.
                get { return CmContainerInfo.GetInstance(); }
            }

            /// <summary>Constructor</summary>
            /// <param name="loginId">LoginId</param>
            /// <param name="pwd">Password</param>
            /// <param name="loginKbn">LoginKbn</param>
            /// <param name="productKbn">productKbn</param>
            /// <param name="userMail">userMail</param>
            public dologinParam(string loginId, string pwd, string loginKbn, int productKbn, string userMail = "")
            {
                // Values are stored unchecked, so null or empty arguments pass through to the
                // consumer unchanged. UserMail is empty unless the caller supplies one.
                this.LoginId = loginId;
                this.Pwd = pwd;
                this.LoginKbn = loginKbn;
                this.ProductKbn = productKbn;
                this.UserMail = userMail;
            }

            /// <summary>Constructor</summary>
            private dologinParam()
            {
            }
        }

        /// <summary>ログアウトリクエスト</summary>
        public class doLogoutParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                // Logout carries no product kbn, so it always uses the GetInstance session and
                // never the GetInstanceForESCON one, whatever session the login used.
                get { return BelratiaLoginSession.GetInstance(); }
            }
        }

        /// <summary>トークン確認リクエスト</summary>
        public class checkTokenParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // The choice is made on each read. PRODUCT_KBN_LS_INT and PRODUCT_KBN_LS
                    // select the GetInstance session, and any other value selects
                    // GetInstanceForESCON. Changing ProductKbn after construction changes which
                    // session a later read returns.
                    if (this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> LoginKbn Protperty </summary>
            public string LoginKbn { get; set; }
            /// <summary> productKbn Protperty </summary>
            public int ProductKbn { get; set; }

            /// <summary> CmContainerInfomation Protperty </summary>
            public CmContainerInfo ContainerInfo
            {
                // Same live singleton read as in dologinParam, so the container seen by a token
                // check is whatever CmContainerInfo holds when this getter runs.
                get { return CmContainerInfo.GetInstance(); }
            }

            /// <summary>Constructor</summary>
            /// <param name="loginKbn">LoginKbn</param>
            /// <param name="productKbn">productKbn</param>
            public checkTokenParam(string loginKbn, int productKbn)
            {
                // ProductKbn must be correct before Session is read, because it alone decides
                // which of the two session instances the token check uses.
                this.LoginKbn = loginKbn;
                this.ProductKbn = productKbn;
            }
        }

        /// <summary>発行リクエスト</summary>
        public class getTicketIdParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // The product kbn comes from OrderTicket.ProductKbn. With the parameterless
                    // constructor OrderTicket is null, and reading Session then throws
                    // NullReferenceException, so assign OrderTicket first.
                    if (this.OrderTicket.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.OrderTicket.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> OrderTicket Protperty </summary>
            public OrderTicket OrderTicket { get; set; }

            /// <summary>Constructor</summary>
            /// <param name="OrderTicket">OrderTicket</param>
            public getTicketIdParam(OrderTicket OrderTicket)
            {
                // Session reads OrderTicket.ProductKbn on every access rather than deciding once
                // here, so the ticket's product kbn at read time chooses the session.
                this.OrderTicket = OrderTicket;
            }

            /// <summary>Constructor</summary>
            public getTicketIdParam()
            {
            }
        }

        /// <summary>発行リクエスト(試用)</summary>
        public class getRentalTicketParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // Same selection rule as the issue request. OrderTicket must be non-null
                    // before Session is read, which the parameterless constructor does not ensure.
                    if (this.OrderTicket.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.OrderTicket.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> OrderTicket Protperty </summary>
            public OrderTicket OrderTicket { get; set; }

            /// <summary>Constructor</summary>
            /// <param name="OrderTicket">OrderTicket</param>
            public getRentalTicketParam(OrderTicket OrderTicket)
            {
                // Only the ticket is stored; the trial request's session is derived from its
                // ProductKbn when Session is read.
                this.OrderTicket = OrderTicket;
            }

            /// <summary>Constructor</summary>
            public getRentalTicketParam()
            {
            }
        }

        /// <summary>発行アクティベート情報送信リクエスト</summary>
        public class sendActivateInfoParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // Here the kbn is this payload's own ProductKbn, taken from the constructor
                    // argument, not from TicketInfo or Container.
                    if (this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> 通信を行うためのコンテナ情報 </summary>
            public CmContainerInfo Container { get; set; }

            /// <summary> TicketInfomation </summary>
            public TicketInfomation TicketInfo { get; set; }

            /// <summary> ActivateDateTime </summary>
            public string ActivateDateTime { get; set; }

            /// <summary> ActivationKbn </summary>
            public string ActivationKbn { get; set; }

            /// <summary> CodeMeterErrInfo </summary>
            public ActivateErrException CodeMeterErrInfo { get; set; }

            /// <summary> ProductKbn </summary>
            public int ProductKbn { get; set; }

            /// <summary>Constructor</summary>
            public sendActivateInfoParam(CmContainerInfo cmContainerInfo, TicketInfomation ticketInfomation, string activationKbn, ActivateErrException codeMeterErrInfo, int productKbn)
            {
                // Stamped once when the payload is built, using local time as twelve digits:
                // four-digit year, month, day, 24-hour hour and minute, with no seconds. A payload
                // sent later still reports its construction time.
                this.ActivateDateTime = System.DateTime.Now.ToString("yyyyMMddHHmm");
                this.Container = cmContainerInfo;
                this.TicketInfo = ticketInfomation;
                this.ActivationKbn = activationKbn;
                // Only this overload records error information; the overload below leaves
                // CodeMeterErrInfo null.
                this.CodeMeterErrInfo = codeMeterErrInfo;
                this.ProductKbn = productKbn;
            }

            /// <summary>Constructor</summary>
            public sendActivateInfoParam(CmContainerInfo cmContainerInfo, TicketInfomation ticketInfomation, string activationKbn, int productKbn)
            {
                // Same as the overload above without the error argument. CodeMeterErrInfo stays
                // null unless assigned through its setter afterwards.
                this.ActivateDateTime = System.DateTime.Now.ToString("yyyyMMddHHmm");
                this.Container = cmContainerInfo;
                this.TicketInfo = ticketInfomation;
                this.ActivationKbn = activationKbn;
                this.ProductKbn = productKbn;
            }
        }

        /// <summary>発行リクエスト</summary>
        public class getTicketIdParamForCollect
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // The kbn comes from CollectInfo.ProductKbn. After the parameterless
                    // constructor CollectInfo is null, and reading Session throws until it is
                    // assigned.
                    if (this.CollectInfo.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.CollectInfo.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> TicketInfomation </summary>
            public CollectInfo CollectInfo { get; set; }

            /// <summary>Constructor</summary>
            /// <param name="CollectInfo">CollectInfo</param>
            public getTicketIdParamForCollect(CollectInfo CollectInfo)
            {
                // Session is derived from this CollectInfo's ProductKbn at read time, not at
                // construction.
                this.CollectInfo = CollectInfo;
            }

            /// <summary>Constructor</summary>
            public getTicketIdParamForCollect()
            {
            }
        }

        /// <summary>発行アクティベート情報送信リクエスト</summary>
        public class sendActivateInfoParamForCollect
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // Reads Collect.ProductKbn on each access, so Collect must be set first. The
                    // parameterless constructor leaves it null.
                    if (this.Collect.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.Collect.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> TicketInfomation </summary>
            public CollectInfo Collect { get; set; }

            /// <summary> CodeMeterErrInfo </summary>
            public ActivateErrException CodeMeterErrInfo { get; set; }

            /// <summary>Constructor</summary>
            public sendActivateInfoParamForCollect(CollectInfo collect)
            {
                // Neither constructor sets CodeMeterErrInfo; it stays null unless assigned through
                // its setter.
                this.Collect = collect;
            }

            /// <summary>Constructor</summary>
            public sendActivateInfoParamForCollect()
            {
            }
        }

        /// <summary>機能チェックリクエスト</summary>
        public class checkLicenseParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // Same two-way choice on ProductKbn as the other payloads. ProductCd and
                    // FeatureMap play no part in picking the session.
                    if (this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> ProductCd Protperty </summary>
            public string ProductCd { get; set; }

            /// <summary> FeatureMap Protperty </summary>
            public uint FeatureMap { get; set; }

            /// <summary> ProductKbn Protperty </summary>
            public int ProductKbn { get; set; }

            /// <summary>Constructor</summary>
            /// <param name="productCd">productcd</param>
            /// <param name="featureMap">featuremap</param>
            /// <param name="produckKbn">productKbn</param>
            public checkLicenseParam(string productCd, uint featureMap, int produckKbn)
            {
                // ProductCd and FeatureMap are stored as given for the feature check. Only
                // ProductKbn affects which session accompanies the request.
                this.ProductCd = productCd;
                this.FeatureMap = featureMap;
                this.ProductKbn = produckKbn;
            }
        }

        /// <summary>オプション契約状態確認リクエスト</summary>
        public class checkOptSubscriptionParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // The product kbn is the only data this payload holds, and it is used only to
                    // choose the session instance.
                    if (this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS_INT || this.ProductKbn == (int)PRODUCT_KBN.PRODUCT_KBN_LS)
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> ProductKbn Protperty </summary>
            public int ProductKbn { get; set; }

            /// <summary>Constructor</summary>
            /// <param name="productKbn">productKbn</param>
            public checkOptSubscriptionParam(int productKbn)
            {
                this.ProductKbn = productKbn;
            }
        }

        /// <summary>契約有無チェックリクエスト</summary>
        public class checkSubScriptionParam
        {
            /// <summary> LogInSession Protperty </summary>
            public BelratiaLoginSession Session
            {
                get
                {
                    // ProductKbn is a string here and is compared with the literals "0" and "1"
                    // instead of PRODUCT_KBN values. Null, empty or any other text selects
                    // GetInstanceForESCON. There is no constructor, so both properties start null;
                    // set ProductKbn before reading Session.
                    if (this.ProductKbn == "0" || this.ProductKbn == "1")
                    {
                        return BelratiaLoginSession.GetInstance();
                    }
                    else
                    {
                        return BelratiaLoginSession.GetInstanceForESCON();
                    }
                }
            }

            /// <summary> ProductCd Protperty </summary>
            public string ProductCd { get; set; }

            /// <summary> ProductKbn Protperty </summary>
            public string ProductKbn { get; set; }
        }
    }
}
