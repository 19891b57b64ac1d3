/*
 * Reads values from one INI file through the Windows profile API: the path is fixed at
 * construction, and each getter passes it to a kernel32 call. String values come back through a
 * 1024-character StringBuilder and integers through GetPrivateProfileInt. Section names come
 * through the byte-array variant, which fills a buffer with NUL-separated names.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RunVerCheck2.Classes
{
    public class IniReader
    {
        //呼び出す関数に [DllImportAttribute("DLL名")]を設定し使用する関数を「extern key」で宣言する

        //文字列情報を取得する
        [DllImport("KERNEL32.DLL", SetLastError = false)]
        public static extern UInt32 GetPrivateProfileString(   // 必ず復帰値を受け取って下さい。
                    string lpAppName,          // 情報を取得したいセクションを指定（指定なしの場合ならNULL）
                    string lpKeyName,          // 情報を取得したいキーを指定（指定なしの場合なら NULL）
                    string lpDefault,          // 取得できなかった場合の戻り値（""を指定）
                    System.Text.StringBuilder lpReturnedString,   // 情報が返される，読み込んだ文字列を受け取るバッファへのポインタ
                    UInt32 nSize,                // 取得する文字列の最大値（半角換算）
                    string lpFileName          //情報を取得したいiniファイルのパスを指定する
        );

        //数値情報を取得する
        [DllImport("KERNEL32.DLL", SetLastError = false)]
        public static extern UInt32 GetPrivateProfileInt(
                    string lpAppName,          // 情報を取得したいセクションを指定（指定なしの場合ならNULL）
                    string lpKeyName,          // 情報を取得したいキーを指定
                    Int32 nDefault,            // 取得できなかった場合の戻り値(デフォルト値)
                    string lpFileName          //情報を取得したいiniファイルのパスを指定する
        );

        /// <summary>
        /// This is bound to the ANSI entry point with a byte buffer because a null section makes
        /// the API return every section name, each NUL-terminated. A StringBuilder would stop at
        /// the first NUL.
        /// </summary>
        [DllImport("KERNEL32.DLL", SetLastError = false, EntryPoint = "GetPrivateProfileStringA")]
        public static extern uint GetPrivateProfileStringByByteArray(
                    string lpAppName,           //情報を取得したいセクションを指定（指定なしの場合ならNULL）
                    string lpKeyName,           // 情報を取得したいキーを指定
                    string lpDefault,           // デフォルト値。キー、またはセクションが見つからなかった場合、（もし指定されていれば）この文字列が使われる
                    [Out] byte[] lpReturnedString,  // 値を受け取るバッファへのポインタ
                    uint nSize,                     // lpReturnedStringバッファのサイズ
                    string lpFileName);             //情報を取得したいiniファイルのパスを指定する



        private string filePath { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iniPath">取得したいiniファイルのパス</param>
        public IniReader(string iniPath)
        {
            this.filePath = iniPath;
        }

        //iniファイル文字列を取得
        public string getValueString(string section, string key)
        {
            //使用するバッファを用意する
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(1024);
            // A missing section or key yields the empty default. Values longer than the
            // 1024-character capacity are cut off.
            GetPrivateProfileString(
                        section,       // セクションを指定
                        key,           // キーを指定
                        "",            // 情報が取得できなかった場合の取得文字列指定
                        buffer,        // 情報を取得する文字列のバッファー
                        Convert.ToUInt32(buffer.Capacity),    // 情報を取得する文字列のバッファーサイズ
                        this.filePath);   // 取得したいiniファイルのPath
            return buffer.ToString();
        }

        public int getValueInt(string section, string key)
        {
            // A missing key returns the default 0, and the unsigned result is cast back to int.
            return (int)GetPrivateProfileInt(section, key, 0, this.filePath);
        }

        public string[] getArySections()
        {
            byte[] buffer = new byte[1024];
            uint length = GetPrivateProfileStringByByteArray(null, null, "default", buffer, (uint)buffer.Length, this.filePath);
            // A list longer than the 1024-byte buffer is truncated. With no sections the length is
            // 0 and an empty array is returned.
            if (length == 0)
            {
                return new string[0];
            }
            // Subtracting one drops the last name's terminating NUL, which the returned length
            // includes, so Split gives no trailing empty entry. For example, the buffer A\0B\0\0
            // returns 4, and the first 3 bytes decode to A\0B, which splits into A and B.
            return Encoding.Default.GetString(buffer, 0, (int)length - 1).Split('\0');
        }
    }
}
