/*
 * Maps the launcher's XML document onto four sections through XmlSerializer attributes: basic
 * info, apps, subscriptions and products. generateClass gets an XmlReader from
 * GetReaderFromServer, which asks the BelratiaEcCubeApi for the launcher XML. It then deserializes
 * that reader into T, or returns default(T) when no reader came back. TestClass fills a
 * frmTemplate's all_data with hand-built sample sections. It can also rebuild all_data, or pass it
 * on, through the XmlDocBase helpers using a file under the current directory's xml folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using BridaNo.Classes;

namespace BridaNo.XmlClasses
{
    /// <summary>
    /// The root element name must match exactly, with a lowercase l. A document rooted at a
    /// differently cased name makes XmlSerializer throw an InvalidOperationException.
    /// </summary>
    [XmlRoot("Menulauncher")]
    public class MenuLauncher : XmlDocBase
    {
        /// <summary>
        /// The element names in these attributes decide the mapping, not the property names such as
        /// basic, Subsk or products.
        /// </summary>
        [XmlElement("BasicInfo")]
        public BasicInfo basic { get; set; }
        [XmlElement("Apps")]
        public Apps Apps { get; set; }
        [XmlElement("Subscription")]
        public Subscription Subsk { get; set; }
        [XmlElement("Products")]
        public Products products { get; set; }

        //------------------------------
        // 関数名：  generateClass
        // 処理内容：　スライドショー・アプリ一覧サブスクリプション・その他製品のリスト等生成する
        //------------------------------
        public T generateClass<T>(string Path, string xml_name, Internet.InternetManger im, int productKbn)
        {
            // T must be the type whose XmlRoot matches the returned document, e.g. MenuLauncher.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlReader reader = null;

            reader = GetReaderFromServer(Path, xml_name, im, productKbn);

            // A null reader means the fetch threw, so callers receive null for class types and
            // must check before use.
            if (reader == null)
            {
                return default(T);
            }

            // Only the fetch is guarded; an exception from malformed XML during Deserialize
            // reaches the caller.
            T obj = (T)serializer.Deserialize(reader);
            reader.Close();
            return obj;
        }


        public XmlReader GetReaderFromServer(string Path, string xml_name, Internet.InternetManger im, int productKbn)
        {
            XmlReader reader = null;
            string noCache = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            try
            {
                bool b2AccountUse = false;
                // The request uses login kind "0", whereas PostOpenBrowser checks tokens with "1".
                // b2AccountUse is always false for this call.
                reader = License.BelratiaEcCubeApi.GetEcCubeApi().getMenuLanucherXML(
                    new License.BelratiaApiRequest.checkTokenParam("0", productKbn),
                    b2AccountUse
                );
            }
            catch (Exception)
            {
                // Any exception from the API call is turned into a null reader, which
                // generateClass reports as default(T).
                reader = null;
            }
            return reader;
        }
    }
    /// <summary>
    /// Builds fixed sample data in memory and assigns it to sections of temp.all_data. Each Create
    /// method only replaces one section, so temp.all_data must already exist; a null all_data
    /// causes a NullReferenceException at the assignment.
    /// </summary>
    class TestClass
    {
        public void Create_Basic(frmTemplate temp)
        {

            // The expiry is set as display text in ExpiredDate, not as a DateTime value.
            SubscriptionBasicInfo sub_info = new SubscriptionBasicInfo();
            sub_info.SubscriptionExpire = new SubscriptionDate();
            sub_info.SubscriptionExpire.ExpiredDate = "2019年3月末";

            BasicInfo Basic = new BasicInfo();

            Basic.MyPageUrl = "https://testweb.vendor.example/customer/software/launcher/mypage.php";
            Basic.adUrl = "https://testweb.vendor.example/wp/wp-content/themes/vendortheme/library/images/slider/topimage4.jpg";
            Basic.OnLineStoreUrl = "https://testweb.vendor.example/customer/";
            Basic.ExpirationInfo = sub_info;

            // Only the basic section is replaced; the apps, subscription and product sections of
            // all_data are left as they were.
            temp.all_data.basic = Basic;
        }
        public void Create_Apps(frmTemplate temp)
        {

            // Both arrays have eight entries and index walks from 0 to 7, one step per item. An
            // extra item without a matching entry would throw IndexOutOfRangeException.
            string[] name_Pro = { "重力式橋台の設計Ver.5", "RC単純床版橋設計システム", "もたれ式擁壁の設計 Ver.9", "ウェルポイント・ディープウェル工法設計システム Ver.3",
                                    "ボックスカルバート設計システム","調整池(防災調節池)容量算定システムExⅡ", "土木積算", "業務積算システム"
                                };

            string[] str_thumUrl = { "https://testweb.vendor.example/wp/wp-content/uploads/2018/02/juryokusiki-1.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/02/motaresiki.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/doboku.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/gyomu.gif"
                                   };
            int index = 0;

            Apps apps = new Apps();

            // The first item is the only one with both ActivateFlg and UpdatableFlg set to 1.
            AppsItem item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "jyuryoku";
            item.ProductCd = "212";
            item.FeatureMap = "64";
            item.ActivateFlg = 1;
            item.UpdatableFlg = 1;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 0;

            // Each AppsInfo groups items under one ProductKbn. This first group is kind 0 with a
            // single item.
            AppsInfo new_info = new AppsInfo();
            new_info.apps_detail = new List<AppsItem>();
            new_info.ProductKbn = 0;
            new_info.apps_detail.Add(item);

            // Apps_Info is created here, so the later Add calls append to this list.
            apps.Apps_Info = new List<AppsInfo>();
            apps.Apps_Info.Add(new_info);
            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "katamochi";
            item.ProductCd = "601";
            item.FeatureMap = "8";
            item.ActivateFlg = 1;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 0;
            // The second group is kind 1 with one item, index 1.
            new_info = new AppsInfo();
            new_info.ProductKbn = 1;
            new_info.apps_detail = new List<AppsItem>();
            new_info.apps_detail.Add(item);
            apps.Apps_Info.Add(new_info);

            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "katamochi";
            item.ProductCd = "233";
            item.FeatureMap = "2048";
            item.ActivateFlg = 0;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 1;
            // The third group is kind 2, created once here and holding the index 2 item.
            new_info = new AppsInfo();
            new_info.ProductKbn = 2;
            new_info.apps_detail = new List<AppsItem>();
            new_info.apps_detail.Add(item);
            apps.Apps_Info.Add(new_info);

            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "katamochi";
            item.ProductCd = "162";
            item.FeatureMap = "8";
            item.ActivateFlg = 0;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 1;
            // new_info still refers to the kind-2 group, so this item joins that group and the
            // same instance is appended to Apps_Info again. The same holds for the next two items.
            new_info.ProductKbn = 2;
            new_info.apps_detail.Add(item);
            apps.Apps_Info.Add(new_info);

            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            // ProductKbn2 is set on this item and the next, and later on the two kind-3 items; the
            // other items keep the property's default.
            item.ProductKbn2 = 1;
            item.ItemIdentification = "katamochi";
            item.ProductCd = "617";
            item.FeatureMap = "8";
            item.ActivateFlg = 1;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 0;
            new_info.ProductKbn = 2;
            new_info.apps_detail.Add(item);
            // After this Add, Apps_Info holds the kind-2 instance three times, each entry
            // referring to the same group.
            apps.Apps_Info.Add(new_info);

            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ProductKbn2 = 1;
            item.ItemIdentification = "katamochi";
            item.ProductCd = "618";
            item.FeatureMap = "8";
            item.ActivateFlg = 1;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 0;
            new_info.ProductKbn = 2;
            new_info.apps_detail.Add(item);
            // After index 5, the kind-2 group holds four items (indexes 2 to 5) and appears four
            // times in Apps_Info.
            apps.Apps_Info.Add(new_info);


            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "dobokusekisan";
            item.ProductCd = "401";
            item.FeatureMap = "4";
            // ActivateEnable is set only on this item and the next one.
            item.ActivateEnable = 1;
            item.ActivateFlg = 0;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 1;

            item.ProductKbn2 = 3;
            // The kind-3 group is filled here, but it is appended to Apps_Info only after its
            // second item is added.
            new_info = new AppsInfo();
            new_info.ProductKbn = 3;
            new_info.apps_detail = new List<AppsItem>();
            new_info.apps_detail.Add(item);
            //少し調整
            index++;
            item = new AppsItem();
            item.ThumbnailUrl = str_thumUrl[index];
            item.ProductName = name_Pro[index];
            item.ItemIdentification = "gyoumusekisan";
            item.ProductCd = "431";
            item.FeatureMap = "4";
            item.ActivateFlg = 0;
            item.ActivateEnable = 1;
            item.UpdatableFlg = 0;
            item.NewInstallerUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            item.UpdatePurchaseUrl = "https://testweb.vendor.example/spu_html/GRA050001U.exe";
            //REG
            item.SubscriptionExpiredFlg = 1;
            item.ProductKbn2 = 3;
            new_info.apps_detail.Add(item);
            // The final list has seven entries over four distinct groups: kind 0, kind 1, the
            // kind-2 group four times, and kind 3 with two items.
            apps.Apps_Info.Add(new_info);

            // The whole apps section of all_data is replaced by this sample.
            temp.all_data.Apps = apps;
        }

        public void createSubscription(frmTemplate temp)
        {

            // Four names and four thumbnails are shared by both groups below; the first group uses
            // indexes 0 to 3.
            string[] name_sub = { "片持ち梁式擁壁の設計Ver9", "RC単純床版橋設計システム", "もたれ式擁壁の設計 Ver.9", "ブロック済み用へ壁の設計 Ver.4" };

            string[] str_thumbUrl = { "https://www.vendor.example/wp/wp-content/uploads/2018/02/katamocibari.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/02/motaresiki.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/02/blockzumiyoheki.gif" };

            int index = 0;

            Subscription subscription = new Subscription();

            SubscriptionItem subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "982";
            subitem.CartUrl = "https://testweb.vendor.example/customer/software/launcher/cart.php?product_id=976";
            subitem.ContractFlg = 1;


            // The kind-0 group collects all four items before it is added to subsk_Info.
            SubscriptionInfo new_sub_info = new SubscriptionInfo();

            new_sub_info.ProductKbn = 0;
            new_sub_info.subsk_detail = new List<SubscriptionItem>();
            new_sub_info.subsk_detail.Add(subitem);

            //少し調整
            index++;

            subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "980";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1; 
            new_sub_info.subsk_detail.Add(subitem);

            //少し調整
            index++;

            subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "978";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1;
            new_sub_info.subsk_detail.Add(subitem);
            //少し調整
            index++;

            subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "977";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1;
            new_sub_info.subsk_detail.Add(subitem);

            // subsk_Info is created only here, after the first group is complete, and that group
            // is added next.
            subscription.subsk_Info = new List<SubscriptionInfo>();

            subscription.subsk_Info.Add(new_sub_info);
            //-----------------------------

            index = 0;

            // index has been reset to 0, so the kind-1 group reuses names and thumbnails 0 to 2.
            subitem = new SubscriptionItem();

            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "976";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1; 


            // The kind-1 group ends with three items, giving two groups of four and three items in
            // all.
            new_sub_info = new SubscriptionInfo();

            new_sub_info.ProductKbn = 1;
            new_sub_info.subsk_detail = new List<SubscriptionItem>();
            new_sub_info.subsk_detail.Add(subitem);

            //少し調整
            index++;

            subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "977";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1; 
            new_sub_info.subsk_detail.Add(subitem);

            //少し調整
            index++;

            subitem = new SubscriptionItem();
            subitem.ThumbnailUrl = str_thumbUrl[index];
            subitem.ProductName = name_sub[index];
            subitem.ProductId = "978";
            subitem.CartUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            subitem.ContractFlg = 1;
            new_sub_info.subsk_detail.Add(subitem);

            subscription.subsk_Info.Add(new_sub_info);

            // The subscription section of all_data is replaced by these two groups.
            temp.all_data.Subsk = subscription;
        }
        public void createProduct(frmTemplate temp)
        {
            // Uses the same four names and thumbnails as createSubscription, walked the same way
            // twice.
            string[] name_Pro = { "片持ち梁式擁壁の設計Ver9", "RC単純床版橋設計システム", "もたれ式擁壁の設計 Ver.9", "ブロック済み用へ壁の設計 Ver.4" };

            string[] str_thumUrl = { "https://www.vendor.example/wp/wp-content/uploads/2018/02/katamocibari.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/03/rc.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/02/motaresiki.gif",
                                       "https://www.vendor.example/wp/wp-content/uploads/2018/02/blockzumiyoheki.gif" };

            int index = 0;

            Products product = new Products();


            ProductItem proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "976";
            proitem.StoreUrl = "https://testweb.vendor.example/products/cbwall.html";


            // The kind-0 group holds four items, indexes 0 to 3.
            ProductInfo new_pro_info = new ProductInfo();
            new_pro_info.ProductKbn = 0;
            new_pro_info.product_detail = new List<ProductItem>();
            new_pro_info.product_detail.Add(proitem);

            //調整
            index++;

            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "977";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/products/detail.php?product_id=921";
            new_pro_info.product_detail.Add(proitem);

            //調整
            index++;

            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "978";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/products/detail.php?product_id=167";
            new_pro_info.product_detail.Add(proitem);
            //調整
            index++;

            // The fourth item reuses ProductId "978", so two items in this group carry the same id
            // with different StoreUrl values.
            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "978";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/products/detail.php?product_id=198";
            new_pro_info.product_detail.Add(proitem);

            // product_Info is created only after the first group is complete.
            product.product_Info = new List<ProductInfo>();

            product.product_Info.Add(new_pro_info);

            //-----------------------

            index = 0;

            // index is back to 0, so the kind-1 group reuses entries 0 to 2.
            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "976";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";


            new_pro_info = new ProductInfo();
            new_pro_info.ProductKbn = 1;
            new_pro_info.product_detail = new List<ProductItem>();
            new_pro_info.product_detail.Add(proitem);

            //少し修正
            index++;

            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "977";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            new_pro_info.product_detail.Add(proitem);
            //少し修正
            index++;

            proitem = new ProductItem();
            proitem.ThumbnailUrl = str_thumUrl[index];
            proitem.ProductName = name_Pro[index];
            proitem.ProductId = "978";
            proitem.StoreUrl = "https://testweb.vendor.example/customer/cart/?product_id=976";
            new_pro_info.product_detail.Add(proitem);

            // The products section ends with two groups: kind 0 with four items and kind 1 with
            // three.
            product.product_Info.Add(new_pro_info);
            temp.all_data.products = product;



        }

        public void readXml(frmTemplate temp)
        {
            // Replaces all_data with the result of generateClass called with the xml folder under
            // the current working directory and the file name. The path therefore depends on where
            // the process was started, not on where the executable lives.
            temp.all_data = temp.all_data.generateClass<MenuLauncher>(Environment.CurrentDirectory + @"\xml", "MenuLauncher.xml");
        }

        public void createXml(frmTemplate temp)
        {
            // Passes the current all_data to generateXmlTest with the same folder and file name
            // that readXml uses.
            temp.all_data.generateXmlTest<MenuLauncher>(Environment.CurrentDirectory + @"\xml", "MenuLauncher.xml", temp.all_data);
        }


    }
}
