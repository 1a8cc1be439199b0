/*
 * Reassembles an asset bundle delivered as numbered TextAsset parts, one part per Concatenate
 * call. Part bytes are buffered by base name. Once every part index from zero up to the count is
 * present, the parts are joined in order, the bundle is loaded from memory, the asset named after
 * the base name is extracted and the buffered parts are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SplitedAssetBundleManager
{
	/// *.unity3d.split.0.1.bytes
	/// *.unity3d ... 全体のファイル名
	/// split ... 分割ファイルの印
	/// 0 ... 全体のファイルの中でのファイルの番号
	/// 1 ... 全体のファイルの数
	/// bytes ... バイナリファイル

	private Dictionary<string, Dictionary<int, byte[]>> splitedAssetBundles;

	public SplitedAssetBundleManager() 
	{
		splitedAssetBundles = new Dictionary<string, Dictionary<int, byte[]>>();
	}

	public void Clear()
	{
		splitedAssetBundles.Clear();
	}

	public bool Concatenate(string assetName, UnityEngine.Object asset, out UnityEngine.Object concatenated) 
	{
		concatenated = null;

		var textAsset = asset as TextAsset;
		if (textAsset == null) 
		{
			return false;
		}

		// Example: "ui.unity3d.split.0.2.bytes" reversed gives bytes, 2, 0, split, unity3d, ui, so
		// the count is 2, the part number is 0 and the key is "ui.unity3d".
		List<string> names = assetName.Split('.').ToList();
		names.Reverse();

		if (names.Count < 5 || 
			!string.Equals(names[0], "bytes", System.StringComparison.OrdinalIgnoreCase) || 
			!string.Equals(names[3], "split", System.StringComparison.OrdinalIgnoreCase)) 
		{
			return false;
		}

		int number;
		int count;
		if (!int.TryParse(names[1], out count) || !int.TryParse(names[2], out number)) 
		{
			return false;
		}

		names.RemoveRange(0, 4);
		names.Reverse();

		string key = string.Join(".", names.ToArray());
		if (!splitedAssetBundles.ContainsKey(key))
		{
			splitedAssetBundles.Add(key, new Dictionary<int, byte[]>());
		}
		// A repeated part number keeps the bytes that arrived first.
		if (!splitedAssetBundles[key].ContainsKey(number))
		{
			splitedAssetBundles[key].Add(number, textAsset.bytes);
		}

		// If the count is reached but an index is missing, the method returns false and buffering
		// continues.
		if (splitedAssetBundles[key].Count >= count)
		{
			int length = 0;
			for (int i = 0; i < count; ++i)
			{
				if (!splitedAssetBundles[key].ContainsKey(i))
				{
					return false;
				}

				length += splitedAssetBundles[key][i].Length;
			}

			byte[] source = new byte[length];
			long offset = 0;
			for (int i = 0; i < count; ++i) 
			{
				splitedAssetBundles[key][i].CopyTo(source, offset);
				offset += splitedAssetBundles[key][i].Length;
			}

			// The parts are dropped before loading, so a bundle that fails to load still returns
			// true with concatenated left null.
			splitedAssetBundles.Remove(key);

			var assetBundle = AssetBundle.LoadFromMemory(source.ToArray());
			if (assetBundle != null) 
			{
				concatenated = assetBundle.LoadAsset(key);
				// Unload(false) releases the bundle but leaves the extracted asset loaded.
				assetBundle.Unload(false);
			}
			return true;
		}
		return false;
	}

}
