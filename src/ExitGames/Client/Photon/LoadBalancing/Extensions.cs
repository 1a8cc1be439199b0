/*
 * Extension helpers for non-generic dictionaries and int arrays. They copy entries from one
 * dictionary into another (all keys or string keys only), build a string-keyed copy, remove
 * null-valued entries in place, and test array membership while tolerating null. The merges change
 * the target in place. StripToStringKeys returns a new Hashtable and leaves the original
 * unchanged.
 */
#region Using Directives

using System;
using System.Collections;

#endregion

namespace ExitGames.Client.Photon.LoadBalancing
{
    public static class Extensions
    {
        public static void Merge(this IDictionary target, IDictionary addHash)
        {
            // A null source, or one that Equals the target (such as a dictionary merged into
            // itself), is a no-op.
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (object key in addHash.Keys)
            {
                // Indexer assignment adds new keys and overwrites existing ones, so values from
                // the source win on duplicate keys.
                target[key] = addHash[key];
            }
        }

        public static void MergeStringKeys(this IDictionary target, IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash))
            {
                return;
            }

            foreach (object key in addHash.Keys)
            {
                // only add string-keys
                var stringKey = key as string;
                if (stringKey != null)
                {
                    target[key] = addHash[key];
                }
            }
        }

        public static Hashtable StripToStringKeys(this IDictionary original)
        {
            Hashtable target = new Hashtable();
            foreach (object key in original.Keys)
            {
                if (key is string)
                {
                    target[key] = original[key];
                }
            }
            return target;
        }

        public static void StripKeysWithNullValues(this IDictionary original)
        {
            // The keys are copied to an array first because removing entries while enumerating
            // Keys would invalidate that enumeration.
            object[] keys = new object[original.Count];
            original.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                object key = keys[i];
                if (original[key] == null)
                {
                    original.Remove(key);
                }
            }
        }

        public static bool Contains(this int[] target, int nr)
        {
            if (target == null)
            {
                return false;
            }

            for (int index = 0; index < target.Length; index++)
            {
                if (target[index] == nr)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
