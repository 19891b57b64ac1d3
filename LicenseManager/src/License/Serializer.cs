/*
 * Saves and loads objects as BinaryFormatter files in a CmExchangeFiles folder under the current
 * directory. serialize names the file after the object's type and adds a seconds timestamp when
 * noUpdate is true, so earlier files are kept instead of overwritten. deserialize reads every file
 * whose name starts with the given class name, returns the objects in a list and deletes each file
 * after reading it. TypeBinder limits each read to the expected type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace License
{
    public class Serializer
    {
        public static void serialize(object obj,bool noUpdate)
        {
            // For example, a LicenseManageSkip saved with noUpdate true gives LicenseManageSkip_
            // plus yyyyMMddHHmmss plus .obj. Two calls within the same second share a name, and
            // FileMode.Create makes the later one replace the earlier file.
            string serializeFile = obj.GetType().Name + (noUpdate ? DateTime.Now.ToString("_yyyyMMddHHmmss") : "") + ".obj";

            string dirPath = System.Environment.CurrentDirectory + "/CmExchangeFiles/";

            if (!Directory.Exists(dirPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                dirInfo.Create();
            }

            dirPath += serializeFile;

            using (FileStream fileOut = new FileStream(dirPath, FileMode.Create, FileAccess.Write))
            {
                var binaryFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormat.Serialize(fileOut, obj);
                fileOut.Close();
            }
        }
        /// <summary>
        /// Only T itself binds. Any other type name the stream asks for makes BindToType throw
        /// SerializationException.
        /// </summary>
        private static T DeSerialize<T>(string file)
        {
            T rtn = default(T);
            using (FileStream fileIn = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                var binaryFormat = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormat.Binder = new TypeBinder(typeof(T));
                rtn = (T)binaryFormat.Deserialize(fileIn);

                fileIn.Close();
            }
            return rtn;
        }

        public static List<T> deserialize<T>(string className)
        {
            List<T> rtn = new List<T>();
            T readObject = default(T);
            
            string dirPath = System.Environment.CurrentDirectory + "/CmExchangeFiles/";

            if (!Directory.Exists(dirPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                dirInfo.Create();
            }

            // The pattern is a prefix match searched through all subdirectories, so
            // "LicenseManageSkip*" picks up both the plain and the timestamped files.
            string[] allFiles = Directory.GetFiles(dirPath, className + "*", System.IO.SearchOption.AllDirectories);

            foreach (string file in allFiles)
            {
                readObject = DeSerialize<T>(file);
                rtn.Add(readObject);
                // Deleting right after the read means each saved object is returned by only one
                // deserialize call. A failed read throws before the delete, which leaves that file
                // and any later ones in place.
                File.Delete(file);
            }

            return rtn;
        }

        /// <summary>
        /// 想定した型以外の復元を拒否する
        /// </summary>
        private class TypeBinder : SerializationBinder
        {
            private readonly Type _allowedType;

            public TypeBinder(Type allowedType)
            {
                _allowedType = allowedType;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared; the assembly name is not checked.
                if (typeName == _allowedType.FullName)
                    return _allowedType;
                throw new SerializationException(typeName);
            }
        }
    }
}
