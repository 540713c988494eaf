/*
 * Stores string pairs in two mirrored dictionaries so either side finds the other; add and both
 * removals update both maps.
 */
using System;
using System.Collections.Generic;

namespace LorriTo.REST.NotificationManagement
{
    public class TwoWayDict
    {
        public void twoWayDict()
        {
            keyToVal = new Dictionary<String, String>();
            valToKey = new Dictionary<String, String>();
        }
        public static TwoWayDict Create()
        {
            return new TwoWayDict()
            {
                keyToVal = new Dictionary<String, String>(),
                valToKey = new Dictionary<String, String>(),
            };
        }

        public Dictionary<String, String> keyToVal { get; set; }
        public Dictionary<String, String> valToKey {  get; set; }

        /// <summary>
        /// Values must be unique too: after add("a","x"), add("b","x") throws because "x" is
        /// already a key in valToKey.
        /// </summary>
        public void add(String key, String value) { 
            keyToVal.Add(key, value);
            valToKey.Add(value, key);
        }
        public void removeByKey(String key)
        {
            // Reads the partner value before removing the key; a missing key throws before either
            // map changes.
            valToKey.Remove(keyToVal[key]);
            keyToVal.Remove(key);
        }
        public void removeByValue(String value)
        {
            keyToVal.Remove(valToKey[value]);
            valToKey.Remove(value);
        }
    }
}
