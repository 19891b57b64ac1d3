/*
 * Encrypts a string with AES in CBC mode with PKCS#7 padding and returns the result as Base64, and
 * decrypts such Base64 text back to the string. Each method builds its own AesManaged from the
 * same two constant strings, so decrypt reads only text that was produced with the same key, IV,
 * mode and padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Internet
{
    /// <summary>
    /// Holds no state between calls, so one instance or many give the same results.
    /// </summary>
    class Crypt
    {
        //　暗号化 暗号化したデータをBase64してStringで返す。
        public string encrypt(string target)
        {
            // 空の結果
            byte[] encrypted = null;

            using (AesManaged aes = new AesManaged())
            {
                //　AES初期化
                aes.KeySize = 256;  // 暗号キー長=256ビット
                // BlockSize is set before IV because the IV must be BlockSize/8 = 16 bytes long,
                // so AES_IV must encode to exactly 16 UTF-8 bytes or this setter throws.
                aes.BlockSize = 128;// 暗号ブロック長=128ビット
                aes.IV = Encoding.UTF8.GetBytes(AES_IV);    //暗号利用ベクトル
                // Assigning Key also sets KeySize to the key's own length, so the 256 bits above
                // hold only if AES_Key encodes to 32 bytes.
                aes.Key = Encoding.UTF8.GetBytes(AES_Key);   //暗号キー
                aes.Mode = CipherMode.CBC;  // 暗号利用モード= CBCモード
                aes.BlockSize = 128;        // 暗号ブロックサイズ=128ビット
                // PKCS#7 always adds 1 to 16 bytes, so a 5-byte input gives 16 bytes of ciphertext
                // (24 Base64 characters) and a 16-byte input gives 32.
                aes.Padding = PaddingMode.PKCS7;// バディング:PKCS#7

                // 暗号化する文字列をバイナリ化
                byte[] targetData = Encoding.UTF8.GetBytes(target);

                // 対象バイナリ配列を暗号化し、結果を返す
                encrypted = aes.CreateEncryptor().
                    TransformFinalBlock(targetData, 0, targetData.Length);

                aes.Dispose();
            }

            if (encrypted == null)
            {
                return "";
            }

            // 暗号化データをBase64変換して返す
            return Convert.ToBase64String(encrypted);
        }

        // 復号化
        // 暗号化データは　Base64でStringにして変数targetに渡す
        public string decrypt(string target)
        {
            //　空の結果
            byte[] decrypted = null;

            //暗号化文字列をバイナリ化
            byte[] represent = Convert.FromBase64String(target);

            // A null or non-Base64 target throws in Convert.FromBase64String above, before any AES
            // work; a wrong key or damaged data makes TransformFinalBlock throw on the padding
            // check.
            using (AesManaged aes = new AesManaged())
            {
                // AES初期化
                aes.KeySize = 256;　// 暗号キー長=256ビット
                aes.BlockSize = 128;// 暗号ブロック長=128ビット
                aes.IV = Encoding.UTF8.GetBytes(AES_IV);    //暗号利用ベクトル
                aes.Key = Encoding.UTF8.GetBytes(AES_Key);   //暗号キー
                aes.Mode = CipherMode.CBC;  // 暗号利用モード= CBCモード
                aes.BlockSize = 128;        // 暗号ブロックサイズ=128ビット
                // These settings must match encrypt exactly, or the padding check fails or the
                // output is garbled.
                aes.Padding = PaddingMode.PKCS7;// バディング:PKCS#7

                // バイナリ配列represent を復号化を復号化し、結果を返す。
                decrypted = aes.CreateDecryptor().TransformFinalBlock(represent, 0, represent.Length);

                aes.Dispose();
            }

            // 判定　空ならエラー
            if (decrypted == null)
            {
                return "";
            }
            // UTF-8 here mirrors the UTF-8 step in encrypt, so the original characters come back.
            return Encoding.UTF8.GetString(decrypted);
        }

        // AES情報
        private const string AES_IV = "YOUR_AES_IV_16CH";	//　利用ベクトル(16桁)
        /// <summary>
        /// Must encode to 32 bytes so that Key keeps the 256-bit key size.
        /// </summary>
        private const string AES_Key = "YOUR_AES_KEY_32_CHARACTERS_HERE!";//  暗号キー(32桁)
    }
}
