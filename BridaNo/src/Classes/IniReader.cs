using System;
using System.Text;
using System.Runtime.InteropServices;

namespace BridaNo.Classes
{
	/// <summary>
	/// Reads values from one ini file, whose path is fixed in the constructor, through the kernel32
	/// profile functions.
	/// </summary>
	public class IniReader
	{
        /// <summary>
        /// iniファイルから情報取得.
        /// </summary>
        /// <param name=”lpAppName”>セクション名の入った文字列へのポインタ</param>
        /// <param name=”lpKeyName”>キー名の入った文字列へのポインタ</param>
        /// <param name=”lpDefault”>情報が取得できなかった場合に返される文字列へのポインタ</param>
        /// <param name=”lpReturnedString”>情報を受け取るバッファへのポインタ</param>
        /// <param name=”nSize”>情報を受け取るバッファのサイズ</param>
        /// <param name=”lpFileName”>初期化ファイルの名前へのポインタ</param>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        public static extern uint GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedString,
            uint nSize,
            string lpFileName);

        /// <summary>
        /// iniファイルから情報取得.
        /// </summary>
        /// <param name=”lpAppName”>セクション名の入った文字列へのポインタ</param>
        /// <param name=”lpKeyName”>キー名の入った文字列へのポインタ</param>
        /// <param name=”nDefault”>指定したキーが見付からない場合に返される値</param>
        /// <param name=”lpFileName”>初期化ファイルの名前へのポインタ</param>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt")]
        public static extern uint GetPrivateProfileInt(
            string lpAppName,
            string lpKeyName,
            int nDefault,
            string lpFileName);

        /// <summary>
        /// ANSI entry point with a byte buffer. With a null section it returns all section names as
        /// null-separated text, which a StringBuilder would cut at the first null.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA")]
        public static extern uint GetPrivateProfileStringByByteArray(
            string lpAppName,
            string lpKeyName,             // null
            string lpDefault,
            Byte[] lpReturnedString,
            uint nSize,
            string lpFileName);

        private string filePath { get; set; }

        /// <summary>
        /// iniReader定義.
        /// </summary>
        public IniReader(string iniPath)
        {
            this.filePath = iniPath;
        }

        public string getValueString(string section, string key)
        {
            // A value longer than 1023 characters is truncated to fit the buffer.
            var buffer = new StringBuilder(1024);

            // The empty default means a missing section or key comes back as "".
            GetPrivateProfileString(section, key, "", buffer, Convert.ToUInt32(buffer.Capacity), this.filePath);

            return buffer.ToString();

        }
        public int getValueInt(string section, string key)
        {
            // A missing key, or a value that does not start with digits, yields 0.
            return (int)GetPrivateProfileInt(section, key, 0, this.filePath);

        }

        public string[] getArySections()
        {
            // All section names together must fit in 4096 bytes. Longer lists are truncated by the
            // API.
            byte[] buffer = new byte[4096];

            // The returned size excludes the final terminator. For sections A and B the buffer
            // holds "A\0B\0\0" and r_size is 4.
            uint r_size = GetPrivateProfileStringByByteArray(null, null, "default", buffer, (uint)buffer.Length, this.filePath);

            // Subtracting 1 drops the terminator after the last name, so 4 becomes "A\0B" and
            // splits into {"A","B"}. With no sections, r_size is 0 and an empty array is
            // returned. Encoding.Default matches the ANSI call.
            if (r_size == 0) return new string[0];
            string _target = Encoding.Default.GetString(buffer, 0, (Int32)r_size - 1);

            return _target.Split(new char[] { '\0' });
        }
    }
}
