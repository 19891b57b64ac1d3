/*
 * Saves and loads objects with DataContractSerializer as .obj files in the menulaucher/data folder
 * under the install path. Loading swallows every failure and returns default(T).
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace BridaNo.Classes
{
    class Serializer
    {
        public static void serialize(object obj, bool noUpdate)
        {
            // The name is the runtime type name, plus an underscore and a 14-digit local timestamp
            // when noUpdate is true. A SaveHandler is therefore saved as SaveHandler.obj, or as a
            // timestamped copy that later saves do not overwrite.
            var _fileName = obj.GetType().Name + (noUpdate ? DateTime.Now.ToString("_yyyyMMddHHmmss") : "") + ".obj";
            string instalPath = RegInfo.getInsatllPath() + @"menulaucher/data/";

            if (!Directory.Exists(instalPath))
            {
                DirectoryInfo di = new DirectoryInfo(instalPath);
                di.Create();
            }

            instalPath = instalPath + _fileName;

            using (FileStream fs = new FileStream(instalPath, FileMode.Create, FileAccess.Write))
            {

            DataContractSerializer bf = new DataContractSerializer(obj.GetType());
             //シリアライズしてファイルに保存
             bf.WriteObject(fs, obj);
             fs.Close();
            }
        }

        public static T DeSerialize<T>(string file)
        {
            T obj = default(T);

            string instalPath = RegInfo.getInsatllPath() + @"menulaucher/data/";

            try {
                // The file argument is given without its extension, e.g.
                // DeSerialize<SaveHandler>("SaveHandler") reads SaveHandler.obj. A missing or
                // unreadable file leaves obj at default(T), which is null for classes.
                using (FileStream fs = new FileStream(instalPath + file + ".obj", FileMode.Open, FileAccess.Read)){
                DataContractSerializer f = new DataContractSerializer(typeof(T));

                obj = (T)f.ReadObject(fs);
                fs.Close();
                }
            }
            catch {
                    //ファイルがなかったら　//初回起動とみなす
            }
            return obj;
        }
    }
}
