/*
 * Saves and loads objects as binary-formatted .obj files in runvercheck/data under the install
 * folder from RegInfo. serialize names each file from the object's type name and parentGID.
 * DeSerialize must be given that name without ".obj" to read the file back.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace RunVerCheck2.Classes
{
    class Serializer
    {
        public static void serialize(object obj,string parentGID,bool noUpdate)
        {
            // For example, an UpCheckStore with parentGID "G1" becomes "UpCheckStore_G1.obj".
            // noUpdate adds a per-second timestamp, so each save creates a new file.
            string fileName = obj.GetType().Name + "_" + parentGID + (noUpdate ? DateTime.Now.ToString("_yyyyMMddHHmmss"):"" )+ ".obj";
            string filepath = RegInfo.getInsatllPath() + "runvercheck/data/";

            if (!Directory.Exists(filepath))
            {
                DirectoryInfo di = new DirectoryInfo(filepath);
                di.Create();
            }

            // The stream below uses FileMode.Create, so an existing file with this name is
            // overwritten.
            filepath += fileName;
            //直列化(バイナリ)
            using (System.IO.FileStream fs = new System.IO.FileStream(
            filepath,
            System.IO.FileMode.Create,
            System.IO.FileAccess.Write))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, obj);
                fs.Close();
            }
        }

        public static T DeSerialize<T>(string file)
        {
            T obj = default(T);
            string filepath = RegInfo.getInsatllPath() + "runvercheck/data/";
            // Any failure, such as a missing file, a read error or a failed cast to T, is
            // swallowed, and default(T) is returned.
            try
            {
            using (System.IO.FileStream fs = new System.IO.FileStream(filepath+(file+".obj"),
            System.IO.FileMode.Open,
            System.IO.FileAccess.Read))
            {
                BinaryFormatter bf = new BinaryFormatter();
                obj = (T)bf.Deserialize(fs);
                fs.Close();
            }
            }
            catch
            {
            }
            return obj;
        }
    }
}
