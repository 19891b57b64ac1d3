using System;
using System.IO;
using System.Runtime.Serialization;

namespace DorriLor.Classes
{
    /// <summary>
    /// シリアライザ
    /// </summary>
    class Serializer
    {
        /// <summary>
        /// シリアライズ処理
        /// </summary>
        /// <param name="obj">シリアライズ対象オブジェクト</param>
        /// <param name="noUpdate">上書きフラグ</param>
        public static void serialize(object obj, bool noUpdate)
        {
            // シリアライズデータ
            String serialFilename = obj.GetType().Name + (noUpdate ? DateTime.Now.ToString("_yyyyMMddHHmmss") : "") + ".obj";
            // When the install path is empty, this becomes a relative path resolved against the
            // current directory.
            String dataPath = RegInfo.getInsatllPath() + "checkLicense/data/";

            // ディレクトリの作成
            if (!System.IO.Directory.Exists(dataPath))
            {
                System.IO.DirectoryInfo di = new DirectoryInfo(dataPath);
                di.Create();
            }

            // With noUpdate false, a CheckLicenseMode object goes to CheckLicenseMode.obj and is
            // replaced on each call. With noUpdate true, the name gains _yyyyMMddHHmmss, so
            // earlier snapshots are kept.
            dataPath = dataPath + serialFilename;

            // シリアライズ処理
            using (FileStream fs = new FileStream(dataPath, FileMode.Create, FileAccess.Write))
            {
                fs.Position = 0;

                // データコントラクトシリアライザ
                DataContractSerializer serializer = new DataContractSerializer(obj.GetType());

                // シリアライズ オブジェクト コンテンツを見る
                serializer.WriteObject(fs, obj);

                // クローズ
                fs.Close();
            }
        }

        /// <summary>
        /// デシリアライズ処理
        /// </summary>
        /// <typeparam name="T">変更先オブジェクト</typeparam>
        /// <param name="file">デシリアライズファイル</param>
        /// <returns>デシリアライズ後オブジェクト</returns>
        public static T DeSerialize<T>(String file)
        {
            T ret = default(T);

            // シリアライズデータ
            String dataPath = RegInfo.getInsatllPath() + "checkLicense/data/";


            // デシリアライズ処理
            try
            {
                // file is given without its extension. A missing file, an unreadable stream or XML
                // that does not match T all end in the catch.
                using (FileStream fs = new FileStream(dataPath + file + ".obj", FileMode.Open, FileAccess.Read))
                {
                    fs.Position = 0;

                    // データコントラクトシリアライザ
                    DataContractSerializer serializer = new DataContractSerializer(typeof(T));

                    // ソース オブジェクトに上書きされてあります
                    ret = (T)serializer.ReadObject(fs);

                    // クローズ
                    fs.Close();
                }
            
            }
            catch
            {
                // デシリアライズ失敗
            }
            return ret;
        }
    }
}
