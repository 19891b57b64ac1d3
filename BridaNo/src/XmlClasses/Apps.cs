/*
 * Maps the apps XML into a three-level tree: Apps holds one AppsInfo per product category
 * (ProductKbn), and each category holds its AppsItem entries. Lookups first find the category by
 * ProductKbn, then find the item whose ProductCd and FeatureMap both match. Each lookup returns
 * the first match or null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BridaNo.XmlClasses
{
    //****************************************************
    //*** １．８－３ＵＳＥＲ情報取得
    //*** xml : 03_apps.xml
    //****************************************************
    public class Apps
    {
        /// <summary>
        /// Each AppsInfo element becomes one list entry in document order, and lookups depend on
        /// that order when categories repeat.
        /// </summary>
        [XmlElement("AppsInfo")]
        public List<AppsInfo> Apps_Info
        {
            get;
            set;
        }

        /// <summary>
        /// Runs a two-step search: the category by produckKbn, then the item within it by product
        /// code and feature map.
        /// </summary>
        public AppsItem GetAppsItem(int produckKbn, string productCd,string featureMap)
        {
            AppsInfo aInfo = GetAppInfo(produckKbn);
            // A missing category yields null instead of an exception, so callers only need one
            // null check.
            if (aInfo == null) return null;
            // Both keys are compared as exact strings, so a FeatureMap of "01" does not match "1".
            // When several items share both keys, List.Find returns the first.
            return aInfo.apps_detail.Find(obj => (obj.ProductCd == productCd) && (obj.FeatureMap == featureMap));
        }

        /// <summary>
        /// Returns the first category with this ProductKbn, or null when none matches. Later
        /// duplicates are never reached.
        /// </summary>
        public AppsInfo GetAppInfo(int productKbn)
        {
            return Apps_Info.Find(obj => obj.ProductKbn == productKbn);
        }
    }

    /// <summary>
    /// One product category. Its ProductKbn comes from an XML attribute, and its items come from
    /// repeated AppsDetail elements.
    /// </summary>
    public class AppsInfo
    {
        //製品区分
        [XmlAttribute("ProductKbn")]
        public int ProductKbn
        {
            get;set;
        }

        /// <summary>
        /// Holds the repeated AppsDetail child elements in document order.
        /// </summary>
        [XmlElement("AppsDetail")]
        public List<AppsItem> apps_detail
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same matching rule as Apps.GetAppsItem, but within this one category.
        /// </summary>
        public AppsItem GetAppsItem(string productCd, string featureMap)
        {
            // Returns null when no item matches both keys.
            return apps_detail.Find(obj => (obj.ProductCd == productCd) && (obj.FeatureMap == featureMap));
        }
    }

    /// <summary>
    /// A flat record for one app entry. The flag-like fields are plain ints, whose meanings are
    /// given by the comments on each property, and the URLs are kept as unparsed strings.
    /// </summary>
    public class AppsItem
    {
        //サムネイルURL
        [XmlElement("ThumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        //商品名
        [XmlElement("ProductName")]
        public string ProductName { get; set; }



        //アイテム識別番号
        [XmlElement("ItemIdentification")]
        public string ItemIdentification { get; set; }
        //通常商品のProductId
        [XmlElement("ProductCd")]
        public string ProductCd { get; set; }

        //フラグ
        [XmlElement("FeatureMap")]
        public string FeatureMap { get; set; }


        //オプション商品識別商品：FeatureMapに対応
        [XmlElement("OptionalProduct")]
        public string OptionalProduct { get; set; }


        //アクティベーション種別
        [XmlElement("ActivateKbn")]
        public int ActivateKbn { get; set; }

        //インストーラ実行ファイル名
        [XmlElement("IntallerExeName")]
        public string IntallerExeName { get; set; }

        //ランチャから起動可の場合、１を設定する
        [XmlElement("ActivateEnable")]
        public int ActivateEnable { get; set; }


        //アクティベーションフラグ ０：未アクティベーション １：アクティベーション済み
        [XmlElement("ActivateFlg")]
        public int ActivateFlg { get; set; }

        //更新可フラグ ０：契約と非契約の混在する商品状態では、更新処理不可
        //１：アップデート可能
        [XmlElement("UpdatableFlg")]
        public int UpdatableFlg { get; set; }

        //新規インストール用URL
        [XmlElement("NewInstallerUrl")]
        public string NewInstallerUrl { get; set; }

        //アップデート用ダウンロードURL
        [XmlElement("UpdatePurchaseUrl")]
        public string UpdatePurchaseUrl { get; set; }

        //サブスク期限切れフラグ
        [XmlElement("SubscriptionExpiredFlg")]
        public int SubscriptionExpiredFlg { get; set; }

        //サブスク期限日を超えた場合、購入日表示
        [XmlElement("SubscriptionExpiredDate")]
        public string SubscriptionExpiredDate { get; set; }

        //オンラインストア製品区分
        [XmlElement("ProductKbn2")]
        public int ProductKbn2 { get; set; }

        //機能アップURL
        [XmlElement("FunctionUp")]
        public string FunupURL { get; set; }

        //修正履歴URL
        [XmlElement("SyuseiRireki")]
        public string HenkoURL { get; set; }

        //FAQ URL
        [XmlElement("FAQ")]
        public string FaqURL { get; set; }

        //マニュアルURL
        [XmlElement("Manual")]
        public string ManualURL { get; set; }
    }
}
