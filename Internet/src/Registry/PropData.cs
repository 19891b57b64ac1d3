/*
 * Defines the shapes of stored properties: two string-to-string holders for "inf" and "netinf"
 * data, and KeyAndValue, a public-field pair that XmlSerializer can write as a list item in place
 * of a dictionary entry.
 */
using System;
using System.Collections.Generic;

namespace Registry
{
    [Serializable]
    public class PropData
    {
        [Serializable]
        public class inf
        {
            internal Dictionary<string, string> data { get; set; }
        }

        [Serializable]
        public class netinf
        {
            internal Dictionary<string, string> data { get; set; }
        }

        public struct KeyAndValue<TKey, TValue>
        {
            public TKey Key;
            public TValue Value;

            public KeyAndValue(KeyValuePair<TKey, TValue> pair)
            {
                Key = pair.Key;
                Value = pair.Value;
            }
        }
    }
}
