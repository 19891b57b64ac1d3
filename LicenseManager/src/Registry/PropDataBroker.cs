/*
 * Offers one set of read, write, delete and close calls over two storage back ends: string
 * dictionaries in XML files under the user data folder, or values under a current-user registry
 * key. The constructor flag picks the back end for the object's lifetime. A caller first picks a
 * section with CreateSubKey or OpenSubKey, which records it and loads the file or opens the key.
 * SetValue, GetValue and DeleteValue then act on that section, and Close writes the file or
 * releases the key. In file mode, changes reach disk only at Close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace Registry
{
    class PropDataBroker
    {
        public static readonly string CompanyName = "株式会社_サンプル商会";
        public static readonly string AppName = "アクティベーションウィザード";
        public static readonly string PropInfoFileName = "PropDataInfo.xml";
        public static readonly string PropNetInfoFileName = "PropDataNetInfo.xml";
        public static readonly string PropFolder = "prop";

        /// <summary>
        /// Loaded by infRead; until a section is chosen SubKey is null, so file-mode calls fall to
        /// the default case and do nothing.
        /// </summary>
        private PropData.inf record_inf;

        private PropData.netinf record_netinf;

        /// <summary>
        /// In file mode, the user data folder with a trailing backslash, so file names append
        /// directly; in registry mode, a prefix under HKEY_CURRENT_USER to which the section name
        /// is appended.
        /// </summary>
        private readonly string _actPath;

        /// <summary>
        /// Used in registry mode only; null until a section is created or opened, so registry calls
        /// before that raise NullReferenceException, which each method logs.
        /// </summary>
        private RegistryKey regkey;

        private bool _saveFile;
        /// <summary>
        /// Section name from the last CreateSubKey or OpenSubKey; the file-mode switches in
        /// SetValue, GetValue, DeleteValue and Close use it to pick the dictionary and file.
        /// </summary>
        private string SubKey;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bsaveFile">ファイルに保存するフラグ trueの時ファイル保存</param>
        internal PropDataBroker(bool bsaveFile)
        {
            if (bsaveFile)
            {
                // Captured once here, so AppDataManager.SetFileSystemPath must already have run;
                // otherwise the null path formats as empty and _actPath is just "\".
                _actPath = string.Format("{0}\\", AppDataManager.UserAppDataPath);
            }
            else
            {
                _actPath = License.WizardSetting.GetInstance().RegPath;
            }

            _saveFile = bsaveFile;

        }


        internal void CreateSubKey(string subkey)
        {
            SubKey = subkey;

            // Only "inf" and "netinf" are handled; any other name is still stored in SubKey but
            // loads or creates nothing.
            switch (subkey)
            {
                case "inf":
                    if(_saveFile)
                    {
                        // Loading an absent file yields an empty dictionary, the file counterpart
                        // of creating the key; nothing is written until Close.
                        infRead();
                    }
                    else
                    {
                        // CreateSubKey opens the key if it exists or creates it, and returns it
                        // writable.
                        regkey =  Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_actPath + "inf");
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
                default:
                    break;
            }
        }

        internal bool OpenSubKey(string subkey,bool writable)
        {
            SubKey = subkey;

            bool ret = false;
            // In file mode writable is ignored, and a section without a file still returns true
            // because the read substitutes an empty dictionary; only a failed deserialize (null
            // data) or an unknown name gives false.
            if (_saveFile)
            {
                switch(subkey)
                {
                    case "inf":
                        infRead();
                        ret = record_inf.data != null;
                        break;
                    case "netinf":
                        netinfRead();
                        ret = record_netinf.data != null;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Registry mode accepts any section name; OpenSubKey returns null for a missing
                // key, which becomes false.
                regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_actPath + subkey, writable);
                ret = regkey != null;
            }

            return ret;
        }

        /// <summary>
        /// inf読み込み
        /// </summary>
        private void infRead()
        {
            // A fresh record replaces any earlier one, dropping changes from an earlier selection
            // of this section that Close had not saved.
            record_inf = new PropData.inf();

            string filename = _actPath; 

            filename += PropInfoFileName;
            if (File.Exists(filename))
            {
                // Null when deserialization fails; OpenSubKey reports that as false, and later
                // SetValue or GetValue calls hit a NullReferenceException that is logged.
                record_inf.data = AppDataManager.XmlDeserialize<string, string>(filename);
            }
            else
            {
                record_inf.data = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Same steps as infRead, for the netinf file and record.
        /// </summary>
        private void netinfRead()
        {
            record_netinf = new PropData.netinf();

            string filename = _actPath; 

            filename += PropNetInfoFileName;
            if (File.Exists(filename))
            {
                record_netinf.data = AppDataManager.XmlDeserialize<string, string>(filename);
            }
            else
            {
                record_netinf.data = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// 値の設定
        /// </summary>
        /// <param name="txt">テキスト</param>
        /// <param name="value">値</param>
        internal void SetValue(string txt, string value)
        {
            try
            {
                if (_saveFile)
                {
                    switch (SubKey)
                    {
                        case "inf":
                            // Overwrites an existing name or adds a new one, so setting the same
                            // name twice never throws a duplicate-key error.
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
                                record_netinf.data.Add(txt, value);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A string is written as a REG_SZ value straight to the registry, without
                    // waiting for Close; a key opened read-only throws here and the error is
                    // logged.
                    regkey.SetValue(txt, value);
                }
            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:PropDataBroker.SetValue ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
        }

        /// <summary>
        /// 値の取得
        /// </summary>
        /// <param name="txt">テキスト</param>
        internal string GetValue(string txt)
        {
            // Starts empty, so a missing name in file mode, or any logged failure, returns "" and
            // not null.
            string value = "";
            try
            {
                if (_saveFile)
                {
                    switch (SubKey)
                    {
                        case "inf":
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
                        default:
                            break;
                    }
                }
                else
                {
                    // A missing registry value gives null, so this can return null in registry
                    // mode; a value that is not a string throws InvalidCastException, and "" is
                    // returned.
                    value = (string)regkey.GetValue(txt);
                }
            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:PropDataBroker.GetValue ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }

            return value;
        }

        internal void Close()
        {
            try
            {
                if (_saveFile)
                {
                    // The folder is recreated if it was removed after construction, then the
                    // section's file name is appended.
                    string filename = _actPath ;

                    switch (SubKey)
                    {
                        case "inf":
                            // A null dictionary (a failed load) is skipped, so the existing file
                            // is left as it was and not overwritten.
                            if (record_inf.data != null)
                            {
                                if (!Directory.Exists(filename))
                                {
                                    DirectoryInfo di = new DirectoryInfo(filename);
                                    di.Create();
                                }

                                filename += PropInfoFileName;
                                // シリアライズ化 XML保存
                                AppDataManager.XmlSerialize<string, string>(filename, record_inf.data);
                            }
                            break;
                        case "netinf":
                            if (record_netinf.data != null)
                            {
                                if (!Directory.Exists(filename))
                                {
                                    DirectoryInfo di = new DirectoryInfo(filename);
                                    di.Create();
                                }

                                filename += PropNetInfoFileName;
                                // シリアライズ化 XML保存
                                AppDataManager.XmlSerialize<string, string>(filename, record_netinf.data);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Registry writes already happened in SetValue, so here only the key handle is
                    // released.
                    regkey.Close();
                }
            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:PropDataBroker.Close ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
        }

        internal void DeleteValue(string txt)
        {
            try
            {
                if (_saveFile)
                {
                    switch (SubKey)
                    {
                        case "inf":
                            if (record_inf.data.ContainsKey(txt))
                            {
                                // The removal stays in memory until Close saves the file.
                                record_inf.data.Remove(txt);
                            }
                            break;
                        case "netinf":
                            if (record_netinf.data.ContainsKey(txt))
                            {
                                record_netinf.data.Remove(txt);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // For a name that does not exist, this overload throws ArgumentException,
                    // which is logged; the file branch treats an absent name as a no-op.
                    regkey.DeleteValue(txt);
                }
            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:PropDataBroker.DeleteValue ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
        }
        /// <summary>
        /// Picks the section from txt, not SubKey. In file mode the file is deleted at once and
        /// thrownOnMissingSubKey is ignored; the in-memory dictionary is kept, so a later Close on
        /// that section writes the file again.
        /// </summary>
        internal void DeleteSubKey(string txt, bool thrownOnMissingSubKey)
        {
            try
            {
                if (_saveFile)
                {
                    string filename = _actPath;

                    switch (txt)
                    {
                        case "inf":
                            filename += PropInfoFileName;
                            break;
                        case "netinf":
                            filename += PropNetInfoFileName;
                            break;
                        default:
                            break;
                    }

                    // For an unknown name filename is still the folder path, and File.Exists is
                    // false for a directory, so nothing is deleted.
                    if (File.Exists(filename))
                    {
                        FileInfo fi = new FileInfo(filename);
                        fi.Delete();
                    }
                }
                else
                {
                    // Here txt names a child of the currently open key, not of _actPath, so regkey
                    // must be open on the parent; a missing child throws only when
                    // thrownOnMissingSubKey is true.
                    regkey.DeleteSubKey(txt, thrownOnMissingSubKey);
                }
            }
            catch (Exception ex)
            {
                StringBuilder msgline = new StringBuilder();
                msgline.Append("fn:PropDataBroker.DeleteSubKey ");
                msgline.Append("status:");
                msgline.Append("message：");
                msgline.Append(ex.Message);
                LicenseManager.LogManager.Write(msgline.ToString(), "");
            }
        }
    }
}
