/*
 * Keeps a per-user data folder under the local application data directory and stores generic
 * dictionaries as XML files. SetFileSystemPath must run first, because UserAppDataPath stays null
 * until then and other code concatenates it into file paths. XmlSerializer cannot write a
 * Dictionary directly, so each write flattens it into a list of KeyAndValue structs and each read
 * rebuilds the dictionary from that list. Both file operations share one static lock and log
 * failures instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Registry
{
    class AppDataManager
    {
        /// <summary>
        /// Static and shared by every caller in the process; null until SetFileSystemPath runs.
        /// </summary>
        private static string _UserAppDataPath = null;

        /// <summary>
        /// ユーザーアプリケーションデータのパスを取得する
        /// </summary>
        public static string UserAppDataPath
        {
            get
            {
                return _UserAppDataPath;
            }
        }

        /// <summary>
        /// アプリケーションデータのフォルダを設定する
        /// </summary>
        /// <param name="companyName">会社名</param>
        /// <param name="appName">アプリケーション名</param>
        public static void SetFileSystemPath(string companyName, string appName ,string subFolder="")
        {
            //ユーザーのLocal Applicationフォルダを取得
            System.Environment.SpecialFolder folderPath =
                System.Environment.SpecialFolder.LocalApplicationData;

            //出力先のフォルダを作成
            string appPath = string.Format("{0}\\{1}\\{2}",
                System.Environment.GetFolderPath(folderPath),
                companyName,
                appName);

             // Example: with subFolder "prop" the path ends in company\app\prop, while a null or
             // empty subFolder leaves it at the app folder.
             appPath += (string.IsNullOrEmpty(subFolder) == true)? "": "\\" + subFolder;

            // The folder is created before the path is published, so later writes have a
            // directory; Create also makes any missing parent folders.
            if (!Directory.Exists(appPath))
            {
                DirectoryInfo di = new DirectoryInfo(appPath);
                di.Create();
            }


            _UserAppDataPath = appPath;
            
        }

        /// <summary>
        /// データファイルの存在チェック
        /// </summary>
        /// <param name="fileName">名称</param>
        /// <returns></returns>
        public static bool ExistFile(string fileName)
        {
             // Before SetFileSystemPath the null path concatenates as empty, so this looks for "\"
             // plus fileName at the root of the current drive.
             return File.Exists(UserAppDataPath + @"\" + fileName); 
        }

        /// <summary>
        /// XMLシリアライズ
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="fileName">名称</param>
        /// <param name="dic">ディクショナリ</param>
        public static void XmlSerialize<TKey, TValue>(string fileName, Dictionary<TKey, TValue> dic)
        {
            try
            {
                // A null dic throws here, and the catch below logs it, so no file is written.
                List<PropData.KeyAndValue<TKey, TValue>> lst = ConvertDictionaryToList<TKey, TValue>(dic);

                var xSerial = new XmlSerializer(typeof(List<PropData.KeyAndValue<TKey, TValue>>));

                // One file access at a time: BridaNo checks both sessions' tokens on two threads at once.
                lock (locker)
                using (var wFile = new StreamWriter(fileName, false, new UTF8Encoding(false)))
                {
                    // The writer opened with append false truncates any existing file, and
                    // UTF8Encoding(false) writes no byte-order mark; XmlDeserialize reads with the
                    // same encoding.
                    xSerial.Serialize(wFile, lst);
                    wFile.Close();
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the method returns normally even when
                // nothing was written.
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:AppManager.XmlSerialize ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
        }

        /// <summary>
        /// XMLデシリアライズ
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="fileName">名称</param>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> XmlDeserialize<TKey, TValue>(string fileName)
        {
            // Stays null when the file is missing, unreadable or malformed, or holds a repeated
            // key, because every such failure lands in the catch; callers must handle a null
            // result.
            Dictionary<TKey, TValue> dic = null;
            try
            {
                var xSerial = new XmlSerializer(typeof(List<PropData.KeyAndValue<TKey, TValue>>));

                lock (locker)
                using (var reader = new StreamReader(fileName, new UTF8Encoding(false)))
                {
                    List<PropData.KeyAndValue<TKey, TValue>> lst = (List<PropData.KeyAndValue<TKey, TValue>>)xSerial.Deserialize(reader);
                    reader.Close();
                    // Conversion runs inside the lock, but the reader is already closed, so only
                    // in-memory work remains.
                    dic = ConvertListToDictionary<TKey, TValue>(lst);
                }

            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:AppManager.XmlDeserialize ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
            return dic;
        }

        private static Dictionary<TKey, TValue> ConvertListToDictionary<TKey, TValue>(List<PropData.KeyAndValue<TKey, TValue>> lst)
        {
            Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();

            foreach (PropData.KeyAndValue<TKey, TValue> pair in lst)
            {
                // Add throws ArgumentException on a repeated key, which XmlDeserialize's catch
                // turns into a null result.
                dic.Add(pair.Key, pair.Value);
            }

            return dic;
        }

        private static List<PropData.KeyAndValue<TKey, TValue>> ConvertDictionaryToList<TKey, TValue>(
            Dictionary<TKey, TValue> dic)
        {
            List<PropData.KeyAndValue<TKey, TValue>> lst = new List<PropData.KeyAndValue<TKey, TValue>>();

            foreach(KeyValuePair<TKey,TValue> pair in dic)
            {
                // Each entry is copied into a struct with public fields, the shape XmlSerializer
                // can write as a list item.
                lst.Add(new PropData.KeyAndValue<TKey, TValue>(pair));
            }

            return lst;
        }

        // ロックオブジェクト
        static Object locker = new Object();

    }
}
