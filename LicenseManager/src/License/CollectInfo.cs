namespace License
{
    using System;

    /// <summary> 情報収集送信情報 </summary>
    [Serializable]
    public class CollectInfo
    {
        /// <summary>
        /// Set from the constructor argument, separately from EccubeID, which this class never
        /// sets.
        /// </summary>
        public string pEccubeId { get; set; }

        /// <summary> InstallKbn Protperty </summary>
        public int InstallKbn { get; set; }

        /// <summary> HostName Protperty </summary>
        public string HostName
        {
            // Computed on every read, so it always reports the machine that is running, never a
            // stored value, and it has no setter for a deserializer to fill.
            get
            {
                return System.Environment.MachineName;
            }
        }

        /// <summary> ProductCd Protperty </summary>
        public string ProductCd { get; set; }

        /// <summary> FeatureMap Protperty </summary>
        public uint FeatureMap { get; set; }

        /// <summary> TicketID Protperty </summary>
        public string ticketId { get; set; }

        public string EccubeID { get; set; }

        /// <summary> ItemIdentifiation Protperty </summary>
        public string ItemIdentifiation { get; set; }

        /// <summary> LicenseTicketId Protperty </summary>
        public string LicenseTicketId { get; set; }

        /// <summary> CmBoxSerial Protperty </summary>
        public string CmBoxSerial { get; set; }

        /// <summary> CmActID Protperty </summary>
        public string CmActId { get; set; }

        /// <summary> DongleFlg Protperty </summary>
        /// <value>
        /// ドングルは1、ライセンスは0
        /// </value>
        public int DongleFlg { get; set; }

        /// <summary> ActivateDataTime Protperty </summary>
        public string ActivateDateTime { get; set; }

        /// <summary> ActivateTool Protperty </summary>
        /// <value>
        /// アクティベートツールの情報(バージョン) 例：アクティベーションツール v.○.○
        /// </value>
        public string activateTool { get; set; }

        /// <summary> ActivationKbn Protperty </summary>
        public int activationKbn { get; set; }

        /// <summary> 請求先プロダクト区分 </summary>
        public int ProductKbn { get; set; }

        /// <summary>Constructor</summary>
        public CollectInfo(string eccubeId, string productCd, uint featureMap, int installKbn, int productKbn)
        {
            this.pEccubeId = eccubeId;
            this.ProductCd = productCd;
            this.FeatureMap = featureMap;
            this.InstallKbn = installKbn;
            this.ProductKbn = productKbn;
        }

        /// <summary>Constructor</summary>
        public CollectInfo()
        {
        }
    }
}
