/*
 * Works out the asset bundle folder name for the running platform and the base URL built from it
 * on top of AssetBundleClientSettings, caching both.
 */
using UnityEngine;

namespace AssetBundleBuilder
{
	public struct AssetBundleStruct
	{
		public string AssetBundlePath { get; set; }
		public string AssetName { get; set; }
	}

	public static class AssetBundleUtil
	{
		private static string _platformBaseUrl;
		private static string _platformFolderForAssetBundles;

		public static string PlatformBaseUrl
		{
			get
			{
				if(!string.IsNullOrEmpty(_platformBaseUrl))
				{
					return _platformBaseUrl;
				}
				_platformBaseUrl = AssetBundleClientSettings.BuildAssetBundleUrl(PlatformFolderForAssetBundles);
				return _platformBaseUrl;
			}
		}

		public static string PlatformFolderForAssetBundles
		{
			get
			{
				// Only non-empty results are cached, so a null from an unlisted platform is worked
				// out again on each access.
				if(!string.IsNullOrEmpty(_platformFolderForAssetBundles))
				{
					return _platformFolderForAssetBundles;
				}
				_platformFolderForAssetBundles = GetPlatformFolderForAssetBundles(Application.platform);
				return _platformFolderForAssetBundles;
			}
		}

		public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
		{
			switch(platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.WindowsPlayer:
					return "Windows";
				case RuntimePlatform.OSXPlayer:
					return "OSX";
				// Every other platform, the editor platforms included, gets null.
				default:
					return null;
			}
		}
	}
}
