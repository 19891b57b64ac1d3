/*
 * Appends timestamped lines to a daily log file. The file sits under the install folder read from
 * a local-machine registry key, or under the working directory when that value can't be read.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;

namespace RunVerCheck2.Classes
{
    public class LogManager
    {
        /// <summary>
        /// Shared by all calls, so writers in this process append to the file one at a time.
        /// </summary>
        private static object locker = new object();
        public static void Write(string logText,string log_folder="")
        {
            string keyName = "SOFTWARE\\株式会社 quavolin\\アクティベーションウィザード\\InstallPath";
            string outStr = "";
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, false);
            try
            {
                if (key != null)
                {
                    // If the default value is missing, ToString throws and the catch leaves outStr
                    // empty, which makes the log path relative.
                    outStr = key.GetValue("").ToString() + "\\";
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
            // An empty log_folder selects "log/"; for example, "upd" gives the install folder plus
            // "upd/".
            if (log_folder == "")
            {
                outStr = outStr + "log/";
            }
            else
            {
                outStr = outStr + log_folder + "/";
            }
            // The folder must exist before the StreamWriter opens, or opening it throws.
            if (!Directory.Exists(outStr))
            {
                DirectoryInfo di = new DirectoryInfo(outStr);
                di.Create();
            }

            string dateTime = DateTime.Now.ToString("yyyyMMdd");
            // The file has a date suffix and no extension, so every call on the same day appends
            // to one file.
            string logPath = outStr + "log_update_" + dateTime;
            

            lock (locker)
            {
                using (StreamWriter sw = new StreamWriter(logPath, true, Encoding.GetEncoding("shift_jis")))
                {
                    // The time is read again inside the lock to give a per-second stamp for the
                    // line.
                    dateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                    sw.WriteLine(dateTime + "：" + logText);
                    sw.Close();
                }
            }
           
        }
    }
}
