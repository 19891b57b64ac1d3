/*
 * Loads one XML file when constructed and answers XPath lookups against it. Each lookup returns
 * the caller's default when the file failed to load, the path matches nothing, or the text cannot
 * be read as the requested type. No error leaves the class: a failed load leaves the document
 * null, and each lookup catches its own exception.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace WelvaVex.classes
{
    /// <summary>
    /// XML処理管理クラス: XML読み込み等を行う
    /// </summary>
    class XMLConfiguration
    {
        // --------------------------------------
        //   メンバー変数
        // --------------------------------------
        private XmlDocument xml;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="XMLFile">file name of the XML file</param>
        public XMLConfiguration(string XMLFile)
        {
            xml = new XmlDocument();

            try
            {
                // XML file is loaded as a parameter

                xml.Load(XMLFile);
            }
            catch (Exception)
            {
                // A null document marks the failed load; both ReadNote overloads check it and
                // return defaultValue.
                this.xml = null;
            }
        }

        /// <summary>
        /// Read Xml by Note
        /// 
        /// </summary>
        /// <param name="note">Note(path)</param>
        public string ReadNote(string note, string defaultValue)
        {
            string ret = defaultValue;

            if (xml != null)
            {
                try
                {
                    // The note is an XPath expression such as "/settings/timeout" and the first
                    // match is used; an invalid expression throws, and the catch keeps
                    // defaultValue.
                    XmlNode node = xml.SelectSingleNode(note);

                    if (node != null)
                    {
                        // InnerText joins all descendant text, so an element with child elements
                        // returns their text run together.
                        ret = node.InnerText;
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read Xml by Note
        /// 
        /// </summary>
        /// <param name="note">Note(path)</param>
        public uint ReadNote(string note, uint defaultValue)
        {
            uint ret = defaultValue;

            if (xml != null)
            {
                try
                {
                    XmlNode node = xml.SelectSingleNode(note);

                    if (node != null)
                    {
                        // "-1", "abc", an empty string or a value above 4294967295 throws, and
                        // defaultValue is kept; " 42 " with surrounding spaces parses to 42.
                        ret = Convert.ToUInt32(node.InnerText);
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }

            return ret;
        }
    }

}
