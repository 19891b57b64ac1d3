/*
 * Maps the basic account XML to plain properties: the my-page, store and advertising URLs and a
 * nested expiry date. The date is reached through BasicInfo.ExpirationInfo, then
 * SubscriptionExpire, then the ExpiredDate attribute, and it stays an unparsed string.
 */
using System.Xml.Serialization;

namespace BridaNo.XmlClasses
{
    //**************************************************** 
    //*** アカウント登録済オンラインストア取得情報
    //*** xml : 04_basic.xml
    //****************************************************
    public class BasicInfo
    {
        [XmlElement("MyPageUrl")]
        public string MyPageUrl { get; set; }

        [XmlElement("SubscriptionBasicInfo")]
        public SubscriptionBasicInfo ExpirationInfo { get; set; }


        [XmlElement("OnLineStoreUrl")]
        public string OnLineStoreUrl { get; set; }


        [XmlElement("AdvartiseUrl")]
        public string adUrl { get; set; }

    }

    /// <summary>
    /// Wrapper matching the SubscriptionBasicInfo element. Its only content is the SubscriptionDate
    /// child.
    /// </summary>
    public class SubscriptionBasicInfo
    {
        [XmlElement("SubscriptionDate")]
        public SubscriptionDate SubscriptionExpire { get; set; }

    }

    /// <summary>
    /// Holds the expiry as an attribute string. Any date parsing is left to the caller.
    /// </summary>
    public class SubscriptionDate
    {
        //期限付きライセンス
        [XmlAttribute("ExpiredDate")]
        public string ExpiredDate { get; set; }
    }
}
