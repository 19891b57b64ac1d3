/*
 * Base class for the XML model classes. It turns XML into typed objects and back with
 * XmlSerializer, from a local file or from a server reader that InternetManger provides. Server
 * requests get a query string built from the current time, so each request URL differs from the
 * one a second earlier. Failures in the server and file-writing paths return null, default(T) or
 * false, while the local file read lets exceptions through.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Internet;

namespace BridaNo.XmlClasses
{
    //*****************************
    //*** xmlドキュメント基本クラス
    //*****************************
    public class XmlDocBase
    {
        //****************************
        // メソッド
        //****************************
        public void generateXmlTest<T>(string output_folder, string output_filenm,T model)
        {

            // FileMode.Create makes a new file or truncates an existing one at folder\file.
            var streamWriter = new StreamWriter
            (
                       new FileStream(output_folder + "\\" + output_filenm, FileMode.Create),
                       Encoding.UTF8
            );
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing its
            // default xsi and xsd namespace declarations on the root element.
            ns.Add(string.Empty, string.Empty);

            // XML 文字列の作成
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(streamWriter, model, ns);

            streamWriter.Flush();
            streamWriter.Close();
            streamWriter = null;
        }

        public T generateClass<T>(string Path,string xml_name)
        {
            // FileMode.Open throws FileNotFoundException when the file is missing, and nothing
            // here catches it.
            var fileStream = new FileStream(Path + "\\" + xml_name, FileMode.Open);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T model = (T)serializer.Deserialize(fileStream);

            fileStream.Close();
            return model;
        }


        /// <summary>
        /// Copies server XML to a local file by deserializing it into T and serializing it again.
        /// Only the parts that T maps survive, and the output uses the caller's encoding. Returns
        /// true on success, or false with the exception message in errMsg.
        /// </summary>
        public bool generateXml<T>(XmlReader xmlReader, string output_folder, string output_filenm, Encoding encode,out string errMsg)
        {
            bool ret = false;
            errMsg = "";
            try
            {
                var streamWriter = new StreamWriter
                (
                           new FileStream(output_folder + "\\" + output_filenm, FileMode.Create),
                           encode
                );
                using(streamWriter)
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);

                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    // The same serializer is used to read and to write, so the file's root and
                    // element names follow T's attributes rather than the source text.
                    serializer.Serialize(streamWriter, (T)serializer.Deserialize(xmlReader), ns);
                    // The input reader is closed only after the copy succeeds.
                    xmlReader.Close();

                    streamWriter.Flush();
                    streamWriter.Close();
                }
                ret = true;

            }catch(Exception e)
            {
                // Any failure, from opening the file to serializing, ends here, so the caller gets
                // just the message text.
                errMsg = e.Message;
                ret = false; 
            }
            return ret;
        }

        /// <summary>
        /// Loads T straight from the server. It returns default(T), which is null for these
        /// classes, when no reader could be obtained.
        /// </summary>
        public T generateClass<T>(string Path, string xml_name,InternetManger im)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlReader reader = GetReaderFromServer(Path, xml_name, im);
            if (reader == null)
                return default(T);

            T model = (T)serializer.Deserialize(reader);
            reader.Close();
            
            return model;
        }

        public XmlReader GetReaderFromServer(string Path, string xml_name, InternetManger im)
        {
            XmlReader reader = null;
            // The format "yyyyMMddHHmmss" gives 14 digits that change every second, so requests
            // made in different seconds never share a cached URL. The query is appended after
            // xml_name, so xml_name must not already contain a query.
            string noCache = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            string responseJson;
            try
            {
                bool success;
                // A null or empty folder or file name returns null before any request is made.
                if (Path == null || Path == "" || xml_name == null || xml_name == "") return null;
                // The success flag and the response text are set by the request but ignored here.
                // Only the reader is returned.
                reader = im.doRequestXmlReader(Path + xml_name + noCache, out success, out responseJson);
                
            }
            catch (Exception)
            {
                // Any exception from the request becomes a null reader, so callers cannot tell a
                // network failure from a missing file.
                reader = null;
            }
            return reader;
        }

        public DateTime GetUpateDT(string url,out bool success,out string errmsg)
        {
            // Needs InternetManger.GenerateInstance to have run first, as Program.Main does at
            // startup.
            InternetManger im = InternetManger.GetInstance();
            string noCache = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            success = false;
            errmsg = "";
            // success and errmsg are reset first, then overwritten by GetFileUpdateDT, which also
            // supplies the returned time.
            return im.GetFileUpdateDT(url + noCache,out success,out errmsg);
        }
    }




}
