/*
 * Loads assets inside coroutines. Labels that contain Sprite/ or CutIn/ come from Resources; all
 * others come from an asset bundle downloaded once UserCaching reports it is ready. The download
 * reports back through success and error lambdas that set local variables, and the coroutine polls
 * those variables each frame. It then passes the asset to the caller's callback, or null if the
 * bundle did not arrive. A label containing '&' names a bundle path plus an asset inside that
 * bundle; a label without it uses the bundle's main asset.
 */
using System;
using System.Collections;
using UnityEngine;


public class AssetBundleLoader : SingleObject<AssetBundleLoader>
{
	static private bool IsLoadFromLocal = false;


	protected void Awake()
	{
		SetInstance(this);
	}
	
	public IEnumerator ResourceLoadCoroutine<T>(string assetLabel, Action<T> callback) where T : UnityEngine.Object
	{
		bool loadLocalData = IsLoadFromLocal;
		
		// These folders are always read from Resources, whatever the static flag says.
		if (assetLabel.Contains("Sprite/") || assetLabel.Contains("CutIn/"))
		{
			loadLocalData = true;
		}
		
		if (loadLocalData == true)
		{
			string path = assetLabel;
			// Resources.Load takes extensionless paths, so ".asset" is removed. A missing asset,
			// or one of another type, reaches the callback as null through the "as T" cast.
			path = path.Replace(".asset", string.Empty);
			T local = Resources.Load(path, typeof(T)) as T;
			
			callback(local);
			
			yield break;
		}

		int amp = assetLabel.IndexOf ('&');
		//assetfileへのパスを取得//
		string assetPath = null;
		if (amp < 0) {
			assetPath = assetLabel;
		} else {
			// For "chara/unit01&/icon", the text before the last '/' is "chara/unit01&", and
			// removing '&' gives the bundle path "chara/unit01". The asset name taken further down
			// is "icon".
			assetPath = assetLabel.Substring (0, assetLabel.LastIndexOf ('/')).Replace("&","");
		}

		//読み込みの準備が出来るまで待機//
		while (UserCaching.AssetBundleCaching.isReady == false) {
			yield return null;
		}

		//コールバック用の変数//
		AssetBundle assetBundle = null;
		string error = null;

		//読み込みの開始//
		FileUtility.AssetBundle.Download (assetPath,
			(AssetBundle ab) => {
				assetBundle = ab;
			},
			(FileUtility.Error e) => {
				error = FileUtility.ErrorCodeToString (e.code);
			});

		//コールバックの値が設定されるまで待機//
		while (assetBundle == null && error == null) {
			yield return null;
		}

		//アセットバンドルがない場合//
		if (assetBundle == null) {
			callback.Invoke (null);
			yield break;
		}
		
		T asset;

		if (amp < 0)
		{
			asset = assetBundle.mainAsset as T;
		}
		else {
			string assetName = assetLabel.Substring (assetLabel.LastIndexOf ('/') + 1);
			asset = AssetBundleCompatible.Load (assetBundle, assetName) as T;
		}
		callback(asset);
	}

	static public IEnumerator LoadAssetBundleCoroutine(string assetPath, Action<AssetBundle> callback)
	{
		while (UserCaching.AssetBundleCaching.isReady == false) {
			yield return null;
		}

		AssetBundle assetBundle = null;
		string error = null;
		FileUtility.AssetBundle.Download (assetPath,
			(AssetBundle ab) => {
				assetBundle = ab;
			},
			(FileUtility.Error e) => {
				error = FileUtility.ErrorCodeToString (e.code);
			});

		// Unlike the label-based loader, this one passes the bundle to the callback even when it
		// is null after an error.
		while (assetBundle == null && string.IsNullOrEmpty (error))
		{
			yield return null;
		}

		callback.Invoke (assetBundle);

	}

	static public void LocalFileDestroyMemoryCache (string assetLabel, bool isLoadAll) 
	{
		FileUtility.AssetBundle.DestroyMemoryCache(assetLabel,isLoadAll);
	}
}
