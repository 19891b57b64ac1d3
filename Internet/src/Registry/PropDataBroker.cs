/*
 * Offers a registry-style API (create or open a subkey, then set, get or delete values, then
 * close) over two backends chosen at construction. With file storage, the subkeys "inf" and
 * "netinf" map to two XML files under AppDataManager.UserAppDataPath: they are loaded into memory
 * when the subkey is opened, changed in memory, and written back only on Close. Otherwise every
 * call goes straight to HKEY_CURRENT_USER under the path from ApiSetting. The last opened subkey
 * name decides which dictionary the later calls use. Most methods catch every exception, so
 * callers see no error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Registry;
using static Registry.PropData;

namespace Registry
{
    class PropDataBroker
    {
        public static readonly string CompanyName = "Example_Company";
        public static readonly string AppName = "アクティベーションウィザード";
        public static readonly string PropInfoFileName = "PropDataInfo.xml";
        public static readonly string PropNetInfoFileName = "PropDataNetInfo.xml";
        public static readonly string PropFolder = "prop";

        /// <summary>
        /// Null until infRead runs, so in file mode Create or OpenSubKey("inf") must come before
        /// any value call.
        /// </summary>
        private inf record_inf;
        private netinf record_netinf;

        private readonly string _actPath;
        /// <summary>
        /// Used only in registry mode; set by CreateSubKey or OpenSubKey.
        /// </summary>
        private RegistryKey regkey;
        private bool _saveFile;

        internal PropDataBroker(bool bsaveFile)
        {
            if (bsaveFile == true)
            {
                // Captures UserAppDataPath at construction, so SetFileSystemPath must already have
                // run; the trailing backslash lets file names be appended directly, as in
                // "<path>\PropDataInfo.xml".
                _actPath = string.Format(@"{0}\", AppDataManager.UserAppDataPath);
            }
            else
            {
                // The subkey name is appended to this path with no separator added, so the key
                // opened is RegPath followed directly by "inf" or "netinf".
                _actPath = api.ApiSetting.GetInstance().RegPath;
            }

            _saveFile = bsaveFile;
        }

        internal void CreateSubKey(string subkey)
        {
            // Set even for names other than "inf" and "netinf"; for such names nothing is loaded
            // or created here.
            SubKey = subkey;

            switch (subkey)
            {
                case "inf":

                    if (_saveFile)
                    {
                        infRead();
                    }
                    else
                    {
                        // CreateSubKey opens the key when it already exists, so calling this twice
                        // is harmless, and it returns a writable key for SetValue.
                        regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_actPath + "inf");
                    }
                    break;
                case "netinf":
                    if (_saveFile)
                    {
                        netinfRead();
                    }
                    else
                    {
                        regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_actPath + "netinf");
                    }
                    break;
            }
        }

        /// <summary>
        /// In file mode the result is true for "inf" and "netinf" even when no file exists yet,
        /// because a missing file loads as an empty dictionary; it is false only if the file exists
        /// but cannot be read, or the name is unknown. The writable flag applies only in registry
        /// mode.
        /// </summary>
        internal bool OpenSubKey(string subkey, bool writable)
        {
            SubKey = subkey;
            bool ret = false;

            if (_saveFile)
            {
                switch (subkey)
                {
                    case "inf":
                        infRead();
                        ret = (record_inf.data != null);
                        break;
                    case "netinf":
                        netinfRead();
                        ret = (record_netinf.data != null);
                        break;
                }
            }
            else
            {
                regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_actPath + subkey, writable);
                // False when the registry key does not exist, and OpenSubKey does not create it.
                ret = regkey != null;
            }

            return ret;
        }


        private void infRead()
        {
            // Replaces the previous record, so reopening discards any changes that Close has not
            // yet saved.
            record_inf = new inf();

            string saveFilepath = _actPath;
            saveFilepath += PropInfoFileName;

            if (File.Exists(saveFilepath))
            {
                // A file that fails to load leaves data null, which OpenSubKey reports as false.
                record_inf.data = AppDataManager.XmlDeserialize<string, string>(saveFilepath);
            }
            else
            {
                record_inf.data = new Dictionary<string, string>();
            }
        }

        private void netinfRead()
        {
            record_netinf = new netinf();

            string saveFilepath = _actPath;
            saveFilepath += PropNetInfoFileName;

            if (File.Exists(saveFilepath))
            {
                record_netinf.data = AppDataManager.XmlDeserialize<string, string>(saveFilepath);
            }
            else
            {
                record_netinf.data = new Dictionary<string, string>();
            }
        }

        internal void SetValue(string txt, string value)
        {
            try
            {
                if (_saveFile == false)
                {
                    // Registry mode writes the value at once as a string value; file mode below
                    // changes only memory until Close.
                    regkey.SetValue(txt, value);
                    return;
                }

                switch (SubKey)
                {
                    case "inf":

                        // Overwrites an existing key or adds a new one, so repeated sets keep a
                        // single entry.
                        if (record_inf.data.ContainsKey(txt))
                        {
                            record_inf.data[txt] = value;
                        }
                        else
                        {
                            record_inf.data.Add(txt, value);
                        }
                        break;
                    case "netinf":
                        if (record_netinf.data.ContainsKey(txt))
                        {
                            record_netinf.data[txt] = value;
                        }
                        else
                        {
                            record_netinf.data.Add(txt,value);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:PropDataBroker.SetValue ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }
        }

        internal string GetValue(string txt)
        {
            string value = "";
            try
            {
                if (_saveFile == false)
                {
                    // Returns null when the registry value is absent; if the value is not a string
                    // the cast throws, the catch runs, and "" is returned.
                    value = (string)regkey.GetValue(txt);
                    return value;
                }

                switch (SubKey)
                {
                    case "inf":

                        // In file mode a missing name gives "".
                        if (record_inf.data.ContainsKey(txt))
                        {
                            value = record_inf.data[txt];
                        }
                        break;
                    case "netinf":
                        if (record_netinf.data.ContainsKey(txt))
                        {
                            value = record_netinf.data[txt];
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:PropDataBroker.GetValue ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }

            return value;
        }

        internal void Close()
        {
            try
            {
                if (_saveFile == false)
                {
                    regkey.Close();
                    return;
                }

                string _actPath = this._actPath;
                switch (SubKey)
                {
                    case "inf":
                        // Skips writing when the dictionary is empty and no file exists yet, so no
                        // empty file is created; if a file exists, an empty dictionary is still
                        // written so that deletions persist.
                        if (record_inf.data.Count() == 0 && !File.Exists(_actPath + PropInfoFileName))
                        {
                            return;
                        }

                        // Recreates the folder if it has been removed since construction, so the
                        // StreamWriter has somewhere to write.
                        if (!Directory.Exists(_actPath))
                        {
                            DirectoryInfo _dirInfo = new DirectoryInfo(_actPath);
                            _dirInfo.Create();
                        }

                        // Appends to the local copy declared above, which shadows the field, so
                        // the field keeps the bare folder path for later calls.
                        _actPath += PropInfoFileName;
                        var dicInf = record_inf.data;
                        AppDataManager.XmlSerialize(_actPath, dicInf);
                        break;
                    case "netinf":
                        if (record_netinf.data.Count() == 0 && !File.Exists(_actPath + PropNetInfoFileName))
                        {
                            return;
                        }

                        if (!Directory.Exists(_actPath))
                        {
                            DirectoryInfo _dirInfo = new DirectoryInfo(_actPath);
                            _dirInfo.Create();
                        }

                        _actPath += PropNetInfoFileName;
                        var dicNet = record_netinf.data;
                        AppDataManager.XmlSerialize(_actPath, dicNet);
                        break;
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:PropDataBroker.Close ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }

        }

        internal void DeleteValue(string txt)
        {
            try
            {
                if (_saveFile == false)
                {
                    // RegistryKey.DeleteValue throws when the name is absent; the catch here
                    // ignores that error.
                    regkey.DeleteValue(txt);
                    return;
                }

                switch (SubKey)
                {
                    case "inf":

                        if (record_inf.data.ContainsKey(txt))
                        {
                            // Removal takes effect on disk only when Close writes the dictionary.
                            record_inf.data.Remove(txt);
                        }
                        break;
                    case "netinf":

                        if (record_netinf.data.ContainsKey(txt))
                        {
                            record_netinf.data.Remove(txt);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:PropDataBroker.DeleteValue ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }
        }

        /// <summary>
        /// In registry mode this deletes a child of the currently open key; in file mode it deletes
        /// the matching XML file at once and leaves the in-memory dictionary untouched. A name
        /// other than "inf" or "netinf" leaves the path as the bare folder, which File.Exists
        /// reports as false, so nothing is deleted.
        /// </summary>
        internal void DeleteSubKey(string txt, bool thrownOnMissingSubKey)
        {
            try
            {
                if (_saveFile == false)
                {
                    regkey.DeleteSubKey(txt, thrownOnMissingSubKey);
                    return;
                }

                string _actPath = this._actPath;
                switch (txt)
                {
                    case "inf":

                        _actPath += PropInfoFileName;
                        break;
                    case "netinf":

                        _actPath += PropNetInfoFileName;

                        break;
                }

                if (File.Exists(_actPath))
                {
                    FileInfo fileInfo = new FileInfo(_actPath);
                    fileInfo.Delete();
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:PropDataBroker.DeleteSubKey ");
                sb.Append("status:");
                sb.Append("message："); sb.Append(ex.Message);
            }
        }

        /// <summary>
        /// Last name given to CreateSubKey or OpenSubKey; it selects the dictionary for the value
        /// methods and for Close.
        /// </summary>
        string SubKey;
    }
}
