/*
 * A component holding an editable, serialized list of country entries: code, English name, price
 * code and a use flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 国リスト
/// </summary>
public class CountryListAsset : MonoBehaviour
{
	[System.Serializable]
	public class CountryAssetData
	{
		// e.g. "JP"
		public string code;
		public string english;
		public string price_code;
		public bool isUse;
	}

	public List<CountryAssetData> list = new List<CountryAssetData>();
}
