/*
 * Static helpers that pass a named, typed or whole-bundle load straight to the AssetBundle's own
 * load methods and return the result unchanged.
 */
using System;
using UnityEngine;


public static class AssetBundleCompatible
{
	public static UnityEngine.Object Load (AssetBundle assetBundle, string name)
	{
		return assetBundle.LoadAsset(name);
	}
	public static UnityEngine.Object Load (AssetBundle assetBundle, string name, Type type)
	{
		return assetBundle.LoadAsset(name, type);
	}
	public static UnityEngine.Object[] LoadAll (AssetBundle assetBundle)
	{
		return assetBundle.LoadAllAssets();
	}
}
