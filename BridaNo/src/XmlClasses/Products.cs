/*
 * Maps the products XML: Products holds one ProductInfo per ProductKbn, and each ProductInfo lists
 * ProductItem entries. Lookups go by category first, then by ProductId, returning the first match.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BridaNo.XmlClasses
{
    //**************************************************** 
    //*** アカウント登録済オンラインストア取得情報
    //*** xml : 03_products.xml
    //****************************************************
    public class Products
    {
        [XmlElement("ProductInfo")]
        public List<ProductInfo> product_Info
        {
            get;
            set;
        }

        /// <summary>
        /// Chains GetProductInfo and ProductInfo's item search. The category must exist, because
        /// its result is used directly and a missing ProductKbn would raise NullReferenceException.
        /// </summary>
        public ProductItem GetSubskItem(int produckKbn, string ProductId)
        {
            ProductInfo pInfo = GetProductInfo(produckKbn);
            // Returns null when the category exists but no item has this exact ProductId.
            return pInfo.product_detail.Find(obj => obj.ProductId == ProductId);
        }

        public ProductInfo GetProductInfo(int productKbn)
        {
            // Returns the first category with a matching ProductKbn, or null when none matches.
            return product_Info.Find(obj => obj.ProductKbn == productKbn);
        }

    }

    /// <summary>
    /// One category, keyed by the ProductKbn attribute, whose items come from repeated ProductList
    /// elements.
    /// </summary>
    public class ProductInfo
    {
        //製品区分
        [XmlAttribute("ProductKbn")]
        public int ProductKbn
        {
            get;set;
        }

        [XmlElement("ProductList")]
        public List<ProductItem> product_detail
        {
            get;
            set;
        }

        public ProductItem GetProductItem(string productId)
        {
            // Matches ProductId by exact string and returns the first hit or null.
            return product_detail.Find(obj => obj.ProductId == productId);
        }
    }

    public class ProductItem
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

        //商品ストアURL
        [XmlElement("StoreUrl")]
        public string StoreUrl { get; set; }
    }
}
