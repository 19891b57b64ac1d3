/*
 * Reads the install folder from the default value of a fixed key under HKEY_LOCAL_MACHINE, opened
 * read-only. It returns the folder with a trailing backslash, or an empty string when the key is
 * missing or reading fails.
 */
using System;
using Microsoft.Win32;


namespace BridaNo.Classes
{
    class RegInfo
    {
        public static string getInsatllPath()
        {
            string path = "SOFTWARE\\株式会社 綜合システム\\アクティベーションウィザード\\InstallPath";

            string installpath = "";
            //レジストリキー取得
            RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path,false);
            try
            {
                if (regkey != null)
                {
                    // GetValue("") reads the key's unnamed default value. If that value is absent,
                    // ToString throws, the catch closes the key and the method returns "".
                    installpath = regkey.GetValue("").ToString() + "\\";
                    //レジストリのキーを閉じる
                    regkey.Close();
                }
            }
            catch (Exception)
            {
                if (regkey != null)
                {
                    regkey.Close();
                }
            }
            return installpath;
        }

    }
}
