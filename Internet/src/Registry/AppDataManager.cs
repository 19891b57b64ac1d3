/*
 * Keeps a per-user data folder and stores string dictionaries in it as XML files.
 * SetFileSystemPath must run first: it builds LocalApplicationData\company\app with an optional
 * subfolder, creates that folder, and stores the path in a static field that ExistFile and other
 * classes read. XmlSerialize and XmlDeserialize go through a list of KeyAndValue structs, because
 * XmlSerializer cannot write a Dictionary directly. Saving rethrows its errors, while loading
 * returns null on any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using static Registry.PropData;

namespace Registry
{
    class AppDataManager
    {
        private static string _UserAppDataPath;
        public static string UserAppDataPath { get { return _UserAppDataPath; } }

        public static void SetFileSystemPath(string companyName, string appName,string subFolder = "")
        {
            Environment.SpecialFolder targetFolder = Environment.SpecialFolder.LocalApplicationData;
            AssemblyCompanyAttribute assemblyCompanyName = (AssemblyCompanyAttribute)AssemblyCompanyAttribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute));

            // For companyName "A", appName "B" and no subfolder, the result is
            // "<LocalApplicationData>\A\B"; with subFolder "s" it becomes
            // "<LocalApplicationData>\A\B\s".
            string _userAppDataPath = string.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(targetFolder), companyName, appName);
            _userAppDataPath += string.IsNullOrEmpty(subFolder) ? "" : "\\" + subFolder;

            if (!Directory.Exists(_userAppDataPath))
            {
                DirectoryInfo _dirInfo = new DirectoryInfo(_userAppDataPath);
                // Create also makes any missing parent folders, so the company and app levels need
                // not exist beforehand.
                _dirInfo.Create();
            }

            // Stored only after the folder exists, so readers of UserAppDataPath get a path that
            // was present when it was set.
            _UserAppDataPath = _userAppDataPath;
        }

        public static bool ExistFile(string fileName)
        {
            // Relies on SetFileSystemPath having run; until then UserAppDataPath is null and
            // concatenates as an empty string.
            return File.Exists(UserAppDataPath + "\\" + fileName);
        }

        public static void XmlSerialize<TKey, TValue>(string fileName, Dictionary<TKey, TValue> dic)
        {
            try
            {
                List<KeyAndValue<TKey, TValue>> lst = ConvertDictionaryToList(dic);

                XmlSerializer serializer = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
                // Passing false for append overwrites any earlier file, and UTF8Encoding(false)
                // writes no byte-order mark, which matches how XmlDeserialize opens the file.
                using (StreamWriter sw = new StreamWriter(fileName, false, new UTF8Encoding(false)))
                {
                    serializer.Serialize(sw, lst);
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:AppManager.XmlSerialize ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
                // Rethrows the original exception with its stack intact, so the caller sees the
                // failure.
                throw;
            }
        }

        public static Dictionary<TKey, TValue> XmlDeserialize<TKey, TValue>(string fileName)
        {
            Dictionary<TKey, TValue> dic = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
                using (StreamReader sr = new StreamReader(fileName, new UTF8Encoding(false)))
                {
                    List<KeyAndValue<TKey, TValue>> lst = (List<KeyAndValue<TKey, TValue>>)serializer.Deserialize(sr);
                    sr.Close();

                    // A list that holds the same key twice makes ConvertListToDictionary throw,
                    // and the catch below then leaves dic null.
                    dic = ConvertListToDictionary(lst);
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:AppManager.XmlDeserialize ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }

            // Null when the file is missing, cannot be parsed, or holds a duplicate key; otherwise
            // a new dictionary with the stored pairs.
            return dic;
        }

        private static Dictionary<TKey, TValue> ConvertListToDictionary<TKey, TValue>(List<KeyAndValue<TKey, TValue>> lst)
        {
            Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();

            foreach (var pair in lst)
            {
                // Add throws on a duplicate key instead of overwriting it.
                dic.Add(pair.Key, pair.Value);
            }

            return dic;
        }

        private static List<KeyAndValue<TKey, TValue>> ConvertDictionaryToList<TKey, TValue>(Dictionary<TKey, TValue> dic)
        {
            List<KeyAndValue<TKey, TValue>> lst = new List<KeyAndValue<TKey, TValue>>();

            foreach (var pair in dic)
            {
                // Entries come out in the dictionary's enumeration order, and that order is the
                // order written to the file.
                lst.Add(new KeyAndValue<TKey, TValue>(pair));
            }

            return lst;
        }

        private static object locker = new object();
    }
}
