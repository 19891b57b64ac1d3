/*
 * Maps the dependency XML to classes. UpdateCheckListXml holds the parent product's attributes and
 * a list of CheckItem children. XmlDocBase supplies generic XmlSerializer helpers that load such a
 * document from a path or a reader, and that rewrite a reader's content to a file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace RunVerCheck2.XmlClasses
{
    public class UpdateCheckListXml : XmlDocBase
    {
        [XmlAttribute("parentAppcode")]
        public int parentAppcode { get; set; }

        [XmlAttribute("parentProductCd")]
        public int parentProductCd { get; set; }

        [XmlAttribute("parentFeatureMap")]
        public uint parentFeatureMap { get; set; }

        [XmlAttribute("parentProductNm")]
        public string parentProductNm { get; set; }

        [XmlElement("ListItem")]
        public List<CheckItem> UpdateItemList { get; set; }

    }

    public class CheckItem
    {
        /// <summary>
        /// This value is read from the attribute named chileAppcode on each ListItem, while the
        /// other three fields are child elements.
        /// </summary>
        [XmlAttribute("chileAppcode")]
        public int Appcode { get; set; }

        [XmlElement("productcd")]
        public int productcd { get; set; }

        [XmlElement("featuremap")]
        public uint featuremap { get; set; }

        [XmlElement("productnm")]
        public string productnm { get; set; }
    }

    public class XmlDocBase
    {
        public T generateClass<T>(string Path)
        {
            // FileMode.Open throws FileNotFoundException for a missing path.
            FileStream stream = new FileStream(Path, FileMode.Open);

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            var unserializedData = (T)serializer.Deserialize(stream);
            stream.Close();

            return unserializedData;
        }

        public T generateClass<T>(XmlReader xmlReader)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            var unserializedData = (T)serializer.Deserialize(xmlReader);
            // The caller's reader is closed here, so it cannot be read again afterwards.
            xmlReader.Close();

            return unserializedData;
        }

        public bool generateXml<T>(XmlReader xmlReader, string output_folder, string output_filenm, out string errMsg)
        {
            bool res = false;
            errMsg = "";
            try
            {
                // The first Read must land on the XML declaration, whose encoding attribute picks
                // the output encoding. A missing encoding makes GetEncoding throw, and the method
                // returns false.
                xmlReader.Read();
                string encoding = xmlReader.GetAttribute("encoding");
                // The file is created and truncated before deserializing, so a later failure
                // leaves it empty or partly written.
                using (var sw = new StreamWriter(new System.IO.FileStream(output_folder + @"\" + output_filenm, System.IO.FileMode.Create), System.Text.Encoding.GetEncoding(encoding)))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);

                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    // Round-tripping through T writes only what T maps, so elements it does not
                    // know are dropped from the saved file.
                    var unserializedData = (T)xs.Deserialize(xmlReader);
                    // シリアライズ
                    xs.Serialize(sw, unserializedData, ns);
                    xmlReader.Close();

                    sw.Flush();
                    sw.Close();
                }
                res = true;

            }
            catch (System.Exception ex)
            {
                // Any exception becomes errMsg with a false result; nothing is thrown to the
                // caller.
                errMsg = ex.Message;
                res = false;
            }

            return res;

        }

    }
}
