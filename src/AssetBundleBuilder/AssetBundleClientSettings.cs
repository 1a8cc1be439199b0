/*
 * Holds the asset bundle server base URL in a ScriptableObject that is loaded from Resources on
 * first use, and joins relative bundle paths onto it.
 */
using UnityEngine;

namespace AssetBundleBuilder
{
	public class AssetBundleClientSettings : ScriptableObject
	{
		private static readonly object LockObject = new object();
		public string BaseUrl;
		private static AssetBundleClientSettings _instance;

		public static string BuildAssetBundleUrl(string path)
		{
			// UrlCombine leaves exactly one slash at the join, so "base/" with "/Android" gives
			// "base/Android".
			return Instance.BaseUrl.UrlCombine(path);
		}

		/// <summary>
		///     Singleton instance of AssetBundleClientSettings.<br />
		///     This property is thread-safe.
		/// </summary>
		public static AssetBundleClientSettings Instance
		{
			get 
			{
				// Checked twice around LockObject so only one thread loads; if the asset is
				// missing the field stays null and the next access tries again.
				if(_instance == null)
				{
					lock(LockObject)
					{
						if(_instance == null)
						{
							_instance = Resources.Load("AssetBundleClientSettings") as AssetBundleClientSettings;
						}
					}
				}
				return _instance;
			} 
		}
	}
}
