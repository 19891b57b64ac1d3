/*
 * Returns the install folder, taken from the default value of a local-machine registry key, with a
 * trailing backslash. It returns an empty string when the key is absent or its value can't be
 * read.
 */
using Microsoft.Win32;
using System;

namespace RunVerCheck2.Classes
{
    class RegInfo
    {
        public static string getInsatllPath()
        {
            string keyName = "SOFTWARE\\株式会社 quavolin\\アクティベーションウィザード\\InstallPath";
            string outStr = "";
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, false);
            try
            {
                if (key != null)
                {
                    // If the default value is missing, ToString throws and the catch below returns
                    // the empty string.
                    outStr = key.GetValue("").ToString()+"\\";
                    key.Close();
                }
            }
            catch (Exception e)
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return outStr;
        }
    }
}
