/*
 * Holds consent-document information: an opening time, two URLs, and a dictionary of agreement-URL
 * entries, each with an id and an update time. GetURLData scans the dictionary's values for an
 * entry with a matching id and returns its clone. IsUpdate uses that lookup to compare a
 * caller-supplied access time with the entry's stored update time. Clone rebuilds the dictionary
 * and clones each entry, so the copy's entries can be replaced or edited without reaching the
 * original's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net {
    /// <summary>
    /// GDPR情報
    /// </summary>
    [Serializable]
    public class GDPRData {
        /// <summary>
        /// Ids of the consent documents (GDPRAgreementUrl.id); 0 is a blank entry.
        /// </summary>
        public enum OPENID {
            AdTracking = 1,
            Analytics = 2,
        }

        public GDPRData() {
            Initialize();
        }

        public void Initialize() {
            op_date = DateTime.MinValue;
            summary_url = string.Empty;
            optout_url = string.Empty;
            list = new Dictionary<string, GDPRAgreementUrl>();
        }

        public GDPRData Clone() {
            GDPRData data = (GDPRData)MemberwiseClone();
            data.op_date = op_date;
            // MemberwiseClone alone would leave both objects sharing one dictionary, so adding or
            // removing entries in the copy would also change the original.
            data.list = new Dictionary<string, GDPRAgreementUrl>();
            foreach (KeyValuePair<string, GDPRAgreementUrl> kvp in list) {
                data.list.Add(kvp.Key, kvp.Value.Clone());
            }
            return data;
        }

        public bool IsValid(DateTime now) {
            // Becomes true once now reaches op_date; after Initialize op_date is
            // DateTime.MinValue, so any time passes.
            return (now >= op_date);
        }

        /// <summary>
        /// Returns false when no entry has this id, so an unknown document never reads as updated.
        /// </summary>
        public bool IsUpdate(int id, DateTime accessTime) {
            GDPRAgreementUrl up_data = GetURLData(id);
            if (up_data == null) {
                return false;
            }
            return up_data.IsUpdate(accessTime);
        }

        public GDPRAgreementUrl GetURLData(int urlId) {
            // Matching is on each entry's id field, not on the dictionary key, so this is a linear
            // scan over a copy of the values; if two entries share an id, the first one in
            // enumeration order wins.
            List<GDPRAgreementUrl> gdpr_list = new List<GDPRAgreementUrl>(list.Values);
            int num = gdpr_list.Count;
            for (int i = 0; i < num; ++i) {
                if (gdpr_list[i].id != urlId) {
                    continue;
                }
                // Hands back a clone, so callers can change the result without altering the stored
                // entry.
                return gdpr_list[i].Clone();
            }
            return null;
        }

        public DateTime op_date;
        public string summary_url;
        public string optout_url;
        public Dictionary<string, GDPRAgreementUrl> list;
    }

    /// <summary>
    /// GDPR規約URL情報
    /// </summary>
    public class GDPRAgreementUrl {
        public GDPRAgreementUrl() {
            Initialize();
        }

        public void Initialize() {
            id = 0;
            url = string.Empty;
            up_date = DateTime.MinValue;
        }

        public GDPRAgreementUrl Clone() {
            GDPRAgreementUrl data = (GDPRAgreementUrl)MemberwiseClone();
            data.up_date = up_date;
            return data;
        }

        public bool IsUpdate(DateTime accessTime) {
            // Any difference counts, earlier or later: an access time equal to up_date gives
            // false, and one a second off either way gives true.
            return (accessTime != up_date);
        }

        public int id;
        public string url;
        public DateTime up_date;
    }
}
