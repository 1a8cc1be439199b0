using System.Collections.Generic;
using UnityEngine;
using MIROVIA.NGUI.Effect.Import;

namespace MIROVIA.NGUI.Effect.Asset
{
    /// <summary>
    /// The NGUI effects of each asset type, keyed by effect name (e.g. "card_00042").
    /// </summary>
    public class List : Dictionary<AssetType, Dictionary<string, Data>>
    {
        public bool TryGetList(AssetType type, out Dictionary<string, Data> list)
        {
            return TryGetValue(type, out list);
        }

        /// <summary>
        /// Replaces the effects with those of the text asset: a JSON object of asset type names
        /// to tables of effect name to Data.
        /// </summary>
        public void SetList(Object asset)
        {
            TextAsset textAsset = asset as TextAsset;
            Clear();
            if (textAsset == null)
            {
                return;
            }
            string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
            foreach (KeyValuePair<AssetType, Dictionary<string, Data>> pair in jsonStr.JsonToObject<Dictionary<AssetType, Dictionary<string, Data>>>())
            {
                Add(pair.Key, pair.Value);
            }
        }
    }
}
