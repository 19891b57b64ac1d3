/*
 * ListViewItemComparer orders ListView rows by one column as text, integers, or expiry text that
 * places isExpired and doesNotExpire at the ends. Setting Column again on the same column toggles
 * the direction. LogManager appends timestamped lines to a per-day Shift_JIS file in a folder
 * under a path read from the registry. Main sets visual styles, calls
 * WizardSetting.GenerateInstance with fixed arguments and then runs frmLicenseManager.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

#endregion

namespace LicenseManager
{
    public class ListViewItemComparer : IComparer
    {
        private int column;
        /// <summary>
        /// Starts as None, and Compare returns 0 until Column is set for the first time.
        /// </summary>
        private SortOrder order;
        private SortType type;

        /// <summary>
        /// gets/sets column number
        /// </summary>
        public int Column
        {
            get { return column; }
            // Setting the current column again flips the direction, otherwise the new column
            // starts ascending; the first assignment of 0 also lands on Ascending because None is
            // not Ascending.
            set
            {
                if (column == value)
                {
                    // toggle sort order
                    if (order == SortOrder.Ascending)
                    {
                        order = SortOrder.Descending;
                    }
                    else
                    {
                        order = SortOrder.Ascending;
                    }
                }
                else
                {
                    // new column selected, set order to ascending as default
                    column = value;
                    order = SortOrder.Ascending;
                }
            }
        }

        /// <summary>
        /// gets/sets column sort type
        /// </summary>
        public SortType Type
        {
            get { return type; }
            set { type = value; }
        }

        public ListViewItemComparer()
        {
            column = 0;
            order = SortOrder.None;
        }

        /// <summary>
        /// compares two list view items by the selected column and sort type
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int Compare(object a, object b)
        {
            // With no order chosen all rows compare equal, so sorting keeps no particular order.
            if (order == SortOrder.None)
            {
                return 0;
            }

            ListViewItem itemA = a as ListViewItem;
            ListViewItem itemB = b as ListViewItem;
            if (itemA == null && itemB == null)
            {
                return 0;
            }
            // Non-ListViewItem arguments sort before real items.
            if (itemA == null)
            {
                return -1;
            }
            if (itemB == null)
            {
                return 1;
            }
            if (ReferenceEquals(itemA, itemB))
            {
                return 0;
            }

            int result;
            // Throws if a row has fewer sub-items than the column index.
            string textA = itemA.SubItems[Column].Text;
            string textB = itemB.SubItems[Column].Text;
            if (type == SortType.String)
            {
                result = string.Compare(textA, textB);
            }
            else if (type == SortType.Integer)
            {
                // Int32.Parse throws if a cell in this column is not a whole number.
                result = Int32.Parse(itemA.SubItems[Column].Text) - Int32.Parse(itemB.SubItems[Column].Text);
            }
            else if (textA == textB)
            {
                result = 0;
            }
            else if (textA == CommonStrings.doesNotExpire)
            {
                result = 1;
            }
            else if (textB == CommonStrings.doesNotExpire)
            {
                result = -1;
            }
            else if (textA == CommonStrings.isExpired)
            {
                result = -1;
            }
            else if (textB == CommonStrings.isExpired)
            {
                result = 1;
            }
            else
            {
                result = string.Compare(textA, textB);
            }

            // Descending negates the ascending result, for example 1 becomes -1.
            if (order == SortOrder.Descending)
            {
                // sort high to low
                result *= -1;
            }
            return result;
        }

        #region enum

        /// <summary>
        /// Datetime selects the expiry-text rules in Compare.
        /// </summary>
        public enum SortType
        {
            String,
            Integer,
            Datetime
        }
        #endregion
    }
    public class LogManager
    {
        /// <summary>
        /// One lock for the process, so concurrent Write calls do not interleave lines in the same
        /// file.
        /// </summary>
        static object locker = new object();
        public static void Write(string logText, string log_folder = "")
        {
            // ファイル出力フォルダを取得
            string subkey = @"SOFTWARE\ExampleCorp\アクティベーションウィザード\InstallPath";
            string LogDir = "";

            // Opens the key under HKLM read-only; if it is missing, LogDir stays empty and the log
            // folder is relative to the current directory.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey, false);
            try
            {
                // ログファイルのパスを取得
                if (rkey != null)
                {
                    // Uses the key's default value as the base folder; a missing value makes
                    // ToString throw, and the catch closes the key and keeps LogDir empty.
                    LogDir = rkey.GetValue("").ToString() + @"\";

                    // Closing this just incase the next instruction throws an exception
                    rkey.Close();
                }
            }
            catch (Exception)
            {
                if (rkey != null) rkey.Close();
            }

            // An empty log_folder means the subfolder "log".
            if (log_folder == "")
            {
                LogDir += "log" + @"/";
            } else
            {
                LogDir += (log_folder + @"/");
            }

            // ディレクトリがなければ作成する
            if (Directory.Exists(LogDir) == false)
            {
                // DirectoryInfo.Create also creates any missing parent folders.
                DirectoryInfo info = new DirectoryInfo(LogDir);
                info.Create();
            }

            string sDate = DateTime.Now.ToString("yyyyMMdd");
            // One file per day, for example log_20240101 with no extension, so all lines from a
            // day go to the same file.
            string logFilepath = LogDir + "log" + "_" + sDate;

            // ログファイル書き込み処理
            lock (locker)
            {
                // Opens the file for appending with Shift_JIS encoding, creating it if needed.
                using (StreamWriter sw = new StreamWriter(logFilepath, true, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    // ログの取得
                    sDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                    // 指定ファイルに書き込む
                    sw.WriteLine(sDate + "：" + logText);
                    sw.Close();
                }
            }
        }
    }
    /// <summary>
    /// WibuCmNET licensing framework activater
    /// </summary>
    internal static class Program
    {
        #region Main()

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread] 
        #endregion
        static void Main()
        {
            // ウィンドウ自体の見た目を、OSにあわせる
            Application.EnableVisualStyles();
            // テキストレンダリングを、GDI+(テキストの描画を行うための技術)で行う(ユーザー定義コントロールを作成する)
            Application.SetCompatibleTextRenderingDefault(false);
            // 会社コードなどの設定を読み込んでから、ライセンス状態確認の画面を開く
            global::License.WizardSetting.GenerateInstance("0", "0", "0", "", "1", "", "0");
            // Application.Run blocks until this main form closes, which ends the program.
            Application.Run(new frmLicenseManager());
        }
    }
}
