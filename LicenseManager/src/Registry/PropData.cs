/*
 * Declares the containers for settings kept in files: two classes that each hold a string
 * dictionary, and a key/value struct whose public fields let XmlSerializer write dictionary
 * entries as list items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Registry
{
    [Serializable]
    public class PropData
    {
        [Serializable]
        public class inf
        {
            /// <summary>
            /// Being internal, this property is skipped by XmlSerializer; it is saved by converting
            /// it to KeyAndValue items.
            /// </summary>
            internal Dictionary<string, string> data { get; set; }
        }

        [Serializable]
        public class netinf
        {
            internal Dictionary<string, string> data { get; set; }
        }

        /// <summary>
        /// Dictionaryをシリアライズ可能にするためのラッパー
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        public struct KeyAndValue<TKey, TValue>
        {
            public TKey Key;
            public TValue Value;

            public KeyAndValue(KeyValuePair<TKey, TValue> pair)
            {
                this.Key = pair.Key;
                this.Value = pair.Value;
            }
        }
    }
}
