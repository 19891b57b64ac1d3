/*
 * Maps the subscription XML. Subscription holds one SubscriptionInfo per ProductKbn, which carries
 * the cart URLs for selected and for all items. Each SubscriptionInfo lists SubscriptionItem
 * entries with the contract flags and dates. Lookups find the category by ProductKbn and then the
 * item by exact ProductId.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BridaNo.XmlClasses
{
    //**************************************************** 
    //*** アカウント登録済、サブスク契約期限情報
    //*** xml : 02_subscription.xml
    //****************************************************

    public class Subscription
    {
        /// <summary>
        /// Categories in document order. Lookups return the first matching entry.
        /// </summary>
        [XmlElement("SubscriptionInfo")]
        public List<SubscriptionInfo> subsk_Info
        {
            get;
            set;
        }
        /// <summary>
        /// Searches the category, then the item. The category must exist, because the result of
        /// GetSubskInfo is used without a null check and a missing ProductKbn raises
        /// NullReferenceException.
        /// </summary>
        public SubscriptionItem GetSubskItem(int produckKbn, string ProductId)
        {
            SubscriptionInfo sInfo = GetSubskInfo(produckKbn);
            // Returns null when the category exists but has no item with this ProductId.
            return sInfo.subsk_detail.Find(obj => obj.ProductId == ProductId);
        }

        public SubscriptionInfo GetSubskInfo(int productKbn)
        {
            // Returns the first category whose ProductKbn matches, or null when none does.
            return subsk_Info.Find(obj => obj.ProductKbn == productKbn);
        }


    }

    /// <summary>
    /// One category. ProductKbn and both cart URLs are read from attributes, and the items from
    /// repeated SubscriptionList elements.
    /// </summary>
    public class SubscriptionInfo
    {
        //製品区分
        [XmlAttribute("ProductKbn")]
        public int ProductKbn
        {
            get;set;
        }

        //商品選択カートURL
        [XmlAttribute("SelectCartUrl")]
        public string SelectCartUrl { get; set; }

        //商品全選択カートURL
        [XmlAttribute("AllCartUrl")]
        public string AllCartUrl { get; set; }

        [XmlElement("SubscriptionList")]
        public List<SubscriptionItem> subsk_detail
        {
            get;
            set;
        }

        public SubscriptionItem GetSubskItem(string productId)
        {
            // Exact string match on ProductId, returning the first hit or null.
            return subsk_detail.Find(obj => obj.ProductId == productId);
        }
    }

    /// <summary>
    /// One subscription entry. The contract fields hold meaningful values only when ContractFlg
    /// marks a contract, as the comments below it note. The flags stay ints and the expiry stays an
    /// unparsed string.
    /// </summary>
    public class SubscriptionItem
    {
        //サムネイルURL
        [XmlElement("ThumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        //商品名
        [XmlElement("ProductName")]
        public string ProductName { get; set; }

        //商品識別Id
        [XmlElement("ProductId")]
        public string ProductId { get; set; }

        //契約商品処理URL
        [XmlElement("CartUrl")]
        public string CartUrl{ get; set; }


        /// 以下、契約時
        //契約済みフラグ
        [XmlElement("ContractFlg")]
        public int ContractFlg { get; set; }

        //契約識別番号
        [XmlElement("IdentificationNo")]
        public string IdentificationNo { get; set; }

        //契約期限
        [XmlElement("SubscriptionExpiredDate")]
        public string SubscriptionExpiredDate { get; set; }

        //契約解約不可フラグ
        [XmlElement("NotCancelFlg")]
        public int NotCancelFlg { get; set; }

        //更新不可フラグ
        [XmlElement("NotUpdateFlg")]
        public int NotUpdateFlg { get; set; }

        //契約ライセンスＩＤ
        [XmlElement("LicenseId")]
        public string LicenseId { get; set; }
    }
}
