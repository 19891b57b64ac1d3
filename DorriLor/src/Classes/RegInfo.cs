/*
 * Returns the install directory stored as the unnamed default value of a fixed, read-only
 * HKEY_LOCAL_MACHINE subkey, with a trailing backslash so callers can append relative paths. If
 * the key is missing or cannot be read, it returns an empty string.
 */
using System;
using Microsoft.Win32;

namespace DorriLor.Classes
{
    /// <summary>
    /// レジストリ情報
    /// </summary>
    class RegInfo
    {
         /// <summary>
        /// インストールディレクトリの取得
        /// </summary>
        /// <returns>インストールディレクトリ</returns>
        public static String getInsatllPath()
        {
            // back slash
            String KEY_NAME = "SOFTWARE\\株式会社 quavolin\\アクティベーションウィザード\\InstallPath";
            String INSTALL_PATH = "";

            Microsoft.Win32.RegistryKey rgkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KEY_NAME, false);

            try
            {
                // インストールパス
                if (rgkey != null)
                {
                    // GetValue("") reads the key's default value; if that value is absent,
                    // ToString throws, and the catch leaves the path empty.
                    INSTALL_PATH = rgkey.GetValue("").ToString() + "\\";
                    rgkey.Close();
                }
            }
            catch (Exception)
            {
                if (rgkey != null)
                {
                    rgkey.Close();
                }
            }

            // インストールパス
            return INSTALL_PATH;
        }
    }
}
