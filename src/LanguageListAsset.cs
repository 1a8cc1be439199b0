using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 言語リスト
/// </summary>
public class LanguageListAsset : MonoBehaviour
{
	[System.Serializable]
	public class LanguageAssetData
	{
		// UILabel.Language name, e.g. "ja"
		public string code;
		public string english;
		public bool isUse;
	}

	public List<LanguageAssetData> list = new List<LanguageAssetData>();
}
