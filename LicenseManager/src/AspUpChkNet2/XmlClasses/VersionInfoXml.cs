/*
 * Maps the version XML, whose root element is software, into a list of VersionInfo entries keyed
 * by the code attribute. Each entry has major entries that hold product, version, setup and
 * message data as strings. Callers can find an entry by its numeric app code or by any product
 * code among its majors, and both lookups return the first match in document order or null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Internet;

namespace AspUpChkNet2.XmlClasses
{
    //****************************************************
    //*** ソフトウェアバージョン情報xmlクラス
    //*** xml : version.xml
    //****************************************************

    // Used by the library (AspUpChkNet2) and by BridaNo; InternetXmlDoc gives it generateClass<T>(path, name, im).
    [XmlRoot("software")]
    public class VersionInfoXml : InternetXmlDoc
    {
        /// <summary>
        /// Each appcode element becomes one VersionInfo, in document order.
        /// </summary>
        [XmlElement("appcode")]
        public List<VersionInfo> Versions { get; set; }

        /// <summary>
        /// productKbn is compared with the string "0" to choose a branch, and the search that
        /// follows is the same numeric comparison in both branches.
        /// </summary>
        public VersionInfo selectItemByAppCd(string appcode,string productKbn)
        {
            if(productKbn == "0")
            { //デスクトップ製品
                // Both codes are parsed as integers, so "007" matches "7". A non-numeric code on
                // either side makes int.Parse throw FormatException.
                return Versions.Find(obj => int.Parse(obj.Appcode) == int.Parse(appcode));
            }else
            { //サーバレス製品
                return Versions.Find(obj => int.Parse(obj.Appcode) == int.Parse(appcode));
            }            
        }

        /// <summary>
        /// Walks the entries in order and returns the first whose major list holds this product
        /// code, or null when no entry does.
        /// </summary>
        public VersionInfo selectItemByProductCd(string productCd)
        {
            VersionInfo vInfo = null;
            foreach(VersionInfo info in Versions)
            {
                // Entries with no major elements are skipped.
                if(info.magor_item.Count > 0 )
                {
                    // The product code is compared as an exact, case-sensitive string.
                    if(info.magor_item.Exists(item=>item.productcd == productCd))
                    {
                        vInfo = info;
                        // The loop stops at the first hit, so later entries that share the product
                        // code are never returned.
                        break;
                    }
                }
            }
            return vInfo;
        }
    }

    /// <summary>
    /// One appcode element. Its code attribute stays a string and is parsed only by
    /// selectItemByAppCd.
    /// </summary>
    public class VersionInfo
    {
        [XmlAttribute("code")]
        public string Appcode { get; set; }

        /// <summary>
        /// Holds the repeated major elements in document order.
        /// </summary>
        [XmlElement("major")]
        public List<major_data> magor_item { get; set; }
    }

    /// <summary>
    /// One major-version record. Versions and dates are kept as unparsed strings, and option is the
    /// only field read as an int.
    /// </summary>
    public class major_data
    {
        //ver
        [XmlAttribute("ver")]
        public string Major { get; set; }

        //major_data >> productnm
        [XmlElement("productnm")]
        public string productnm { get; set; }

        //major_data >> productcd
        [XmlElement("productcd")]
        public string productcd { get; set; }

        //major_data >> option
        [XmlElement("option")]
        public int option { get; set; }

        //major_data >> MasterInstallVer
        [XmlElement("MasterInstallVer")]
        public string MasterInstallVer { get; set; }

        //major_data >> latestver
        [XmlElement("latestver")]
        public string Latestver { get; set; }

        //major_data >> date
        [XmlElement("date")]
        public string RegistDate { get; set; }

        //major_data >> setup
        [XmlElement("setup")]
        public string SetupFile { get; set; }

        //major_data >> funup
        [XmlElement("funup")]
        public string FunupURL { get; set; }

        //major_data >> syusei
        [XmlElement("syusei")]
        public string HenkoURL { get; set; }

        //major_data >> faq
        [XmlElement("faq")]
        public string FAQ { get; set; }

        //major_data >> manual
        [XmlElement("manual")]
        public string Manual { get; set; }

        //major_data >> MsgTitle
        [XmlElement("MsgTitle")]
        public string MsgTitle { get; set; }

        //major_data >> MsgTextUp
        [XmlElement("MsgTextUp")]
        public string MsgTextUp { get; set; }

        //major_data >> MsgTextMst
        [XmlElement("MsgTextMst")]
        public string MsgTextMst { get; set; }

        //major_data >> レジストリに登録するバージョン(RegProPath)
        [XmlElement("RegProPath")]
        public string RegProPath { get; set; }

        //major_data >> 非プロテクト製品の利用期限 (yyyy/MM/dd)
        [XmlElement("NonProtectUseDate")]
        public string NonProtectUseDate { get; set; }
    }
}
