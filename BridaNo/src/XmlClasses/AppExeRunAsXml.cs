/*
 * Holds the list of executable names read from the AppExeRunAs XML and answers whether a given
 * name is on it. It can also replace that list with a newer server copy. UpdateXml compares the
 * server file's timestamp with the caller's local one and returns a reader only when the server
 * copy is newer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using BridaNo.Classes;
using System.Windows.Forms;
using Internet;

namespace BridaNo.XmlClasses
{
    //****************************************************
    //*** 管理者実行対象アプリケーション情報xmlクラス
    //*** xml : AppExeRunAs.xml
    //****************************************************
    
    [XmlRoot("AppExeRunAs")]
    public class AppExeRunAsXml : XmlDocBase
    {
        //アプリケーション種別
        [XmlElement("ExeName")]
        public List<string> ExeName { get; set; }

        public bool IsRunAs(string exeName)
        {
            // The match is exact and case-sensitive, so "App.exe" and "app.exe" are different
            // names.
            return ExeName.Exists(name => name == exeName);
        }

        public XmlReader UpdateXml(string xmlnm,DateTime xmlClientDT)
        {
            XmlReader xreader = null;
            // The server folder is the connection-check base URL with "BridaNo/" appended, and the
            // file name is appended to that.
            string Path = ApiSetting.ConChkUrl() + "BridaNo/";
            bool success = false;
            string errmsg = "";
            // The error message is collected but not used here. A failed request only leaves
            // success false.
            DateTime xml_date = GetUpateDT(Path + xmlnm, out success, out errmsg);
            if (!success)
            {//接続不能
            }else
            {//接続成功、ローカルとサーバファイル時刻比較
                // For example, a local time of 10:00 and a server time of 10:05 give a negative
                // result, so the file is fetched. Equal times do not trigger a fetch.
                if (DateTime.Compare(xmlClientDT, xml_date) < 0)
                {//更新データあり
                    xreader = GetReaderFromServer(Path, xmlnm, InternetManger.GetInstance());
                }
            }
            // Returns null both when the server is unreachable and when the local copy is current.
            // Any non-null reader is the caller's to close.
            return xreader;
        }
    }
}
