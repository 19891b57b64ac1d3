/*
 * Fetches XML from a server through InternetManger, adding a "noCache" query with the current time
 * to each URL. GetFileFormServer keeps the whole document; setParent then picks a parent element,
 * and selectItemFromXml reads attributes of its children, so these three must be called in that
 * order. generateClass instead deserializes the response stream straight into a type.
 */
using api;
using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Internet
{

    public class InternetXmlDoc
    {
        public XDocument Xml_all
        {
            get { return _xml_all; }
        }

        /// <summary>
        /// Returns 0 when a document arrived and -1 when the request returned null or threw; the
        /// success flag and error message from the request are discarded.
        /// </summary>
        public int GetFileFormServer(string Path, string xml_name, InternetManger im)
        {
            int Rslt = -1;
            string noCachestr = "";

            // The yyyyMMddHHmmss stamp is 14 digits that change every second, so each request URL
            // differs from one a second earlier.
            noCachestr = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");

            try
            {
                bool success;
                string errmsg;
                _xml_all = im.doRequestXml(Path + xml_name + noCachestr,out success,out errmsg);
                if (_xml_all != null) Rslt = 0;
            }
            catch (Exception)
            {
                _xml_all = null;
            }

            return Rslt;
        }

        public System.Xml.XmlReader GetReaderFromServer(string Path, string xml_name, InternetManger im)
        {
            System.Xml.XmlReader xml = null;
            string noCachestr = "";

            noCachestr = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");

            try
            {
                bool success;
                string errmsg;
                xml = im.doRequestXmlReader(Path + xml_name + noCachestr,out success,out errmsg);
            }
            catch (Exception)
            {
                xml = null;
            }

            return xml;
        }

        /// <summary>
        /// The timestamp is added here too, so the URL passed to GetFileUpdateDT differs from the
        /// bare url.
        /// </summary>
        public DateTime GetUpateDT(string url, out bool success, out string errmsg)
        {
            var im = InternetManger.GetInstance();
            var noCachestr = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");

            success = false;
            errmsg = "";

            return im.GetFileUpdateDT(url + noCachestr,out success,out errmsg);
        }

        public int setParent(string parent_nm)
        {
            // Needs a document from GetFileFormServer; if Xml_all is null this throws, because
            // there is no try here.
            _Xml_NameSpace = Xml_all.Root.Name.Namespace;
            // XDocument.Element searches only the top level, so this matches only when parent_nm
            // names the root element; any other name returns -1.
            this._xml_parent = _xml_all.Element(_Xml_NameSpace + parent_nm);

            if (this._xml_parent == null) return -1;

            return 0;
        }

        public string selectItemFromXml(string key,string item_nm)
        {
            string result = "";

            try
            {
                // A missing attribute casts to null, while a missing child element throws and the
                // catch turns that into "".
                result = (string)_xml_parent.Element(_Xml_NameSpace + key).Attribute(item_nm);
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }

        public T generateClass<T>(string Path,string xml_name, InternetManger im)
        {
            var serialize = new XmlSerializer(typeof(T));
            var xr = GetReaderFromServer(Path, xml_name,im);
            // A failed fetch gives default(T), which is null for reference types; a
            // deserialization error is not caught and reaches the caller.
            if (xr == null) return default(T);

            T data = (T)serialize.Deserialize(xr);

            xr.Close();

            return data;
        }

        private XDocument _xml_all;
        private XNamespace _Xml_NameSpace;
        private XElement _xml_parent;
    }
}
