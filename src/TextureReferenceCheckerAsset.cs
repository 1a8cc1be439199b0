/*
 * Stores a serializable list of texture entries on a scene object and gives its fixed asset
 * location through static helpers. GetAssetPath joins directory and file name into
 * Assets/SourceResources/TextureReferenceList/TextureReferenceDatas.prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextureReferenceCheckerAsset : MonoBehaviour {

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/TextureReferenceList/";
	}

	public static string GetAssetName()
	{
		return "TextureReferenceDatas.prefab";
	}

	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}

	public List<TextureAssetData> list = new List<TextureAssetData>();


	/// <summary>
	/// テクスチャのアセットデータ
	/// </summary>
	[System.Serializable]
	public class TextureAssetData
	{
		public int id;
		public string name;
		public string language;
		public string english;
		public string code;
		public string price_code;
		public bool isUse;
		/// <summary>
		/// Sets every string to empty rather than null, so a new entry starts with id 0 and isUse
		/// false.
		/// </summary>
		public TextureAssetData()
		{
			id = 0;
			name = string.Empty;
			language = string.Empty;
			english = string.Empty;
			code = string.Empty;
			price_code = string.Empty;
			isUse = false;
		}
	}
}
