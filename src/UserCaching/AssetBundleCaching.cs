/*
 * Keeps downloaded asset bundles on local storage and tracks them in an index of tab-separated
 * lines: key, Hash128 string and CRC as eight hex digits. Keys and stored file names are the
 * SHA-256 hex of the bundle's name. The index is loaded lazily by the first isReady query and kept
 * both as a dictionary and as the text that gets written. LoadFromCache serves a bundle from disk
 * when its entry matches the requested hash and CRC; otherwise it downloads the bundle and saves
 * the bytes and entry on success. Index writes from saves are batched, and a sweep of files
 * missing from the index runs at most once per interval.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UserCaching;

#region UserCachingNamespace

namespace UserCaching
{
	/// <summary>
	/// One index entry; hash and CRC are kept as strings, so the entry serializes and compares as
	/// text.
	/// </summary>
	[System.Serializable]
	public class AssetBundleCache
	{
		[UnityEngine.SerializeField]
		public string url;

		[UnityEngine.SerializeField]
		public string hash;

		[UnityEngine.SerializeField]
		public string crc;

		public AssetBundleCache()
		{
			url = string.Empty;
			hash = string.Empty;
			crc = string.Empty;
		}

		/// <summary>
		/// The CRC is stored as eight uppercase hex digits, so 0x1A2B becomes "00001A2B".
		/// </summary>
		public AssetBundleCache(string url, Hash128 hash, uint crc)
		{
			this.url  = url;
			this.hash = hash.ToString();
			this.crc  = crc.ToString("X8");
		}

		public string URL
		{
			get { return url; }
		}

		public Hash128 Hash
		{
			get { return Hash128.Parse(hash); }
		}

		public uint CRC
		{
			get { return ParseUint(crc); }
		}

		public string Line
		{
			// Produces exactly the format LoadCacheList parses: three tab-separated fields ended
			// by a newline.
			get { return (url + "\t" + hash + "\t" + crc + "\n"); }
		}

		/// <summary>
		/// Parses the hex CRC text and returns 0 for empty or malformed input instead of throwing.
		/// </summary>
		public static uint ParseUint(string text)
		{
			uint uresult = 0;
			return uint.TryParse(text, System.Globalization.NumberStyles.AllowHexSpecifier | System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out uresult) ? uresult : 0;
		}

		/// <summary>
		/// True when either the hash or the CRC differs; both compare formatted text with the
		/// stored strings.
		/// </summary>
		public bool IsChanged(Hash128 hash, uint crc)
		{
			return (IsUpdated(hash) || IsBroken(crc));
		}

		public bool IsUpdated(Hash128 hash)
		{
			return (this.hash != hash.ToString());
		}

		public bool IsBroken(uint crc)
		{
			return (this.crc != crc.ToString("X8"));
		}
	}

	[System.Serializable]
	public class AssetBundleCaches
	{
		[UnityEngine.SerializeField]
		public int bundleVersion;

		[UnityEngine.SerializeField]
		public List<AssetBundleCache> assetBundleCache;

		public AssetBundleCaches()
		{

		}
	}
}
#endregion


/// <summary>
/// Holds the time of the last unused-cache sweep; the default 0 lets the first sweep run.
/// </summary>
[System.Serializable]
public class AssetBundleCacheParam
{
	[UnityEngine.SerializeField]
	public int utc;
	public AssetBundleCacheParam()
	{
		utc = 0;
	}
}

namespace UserCaching
{
	public class AssetBundleCaching : SingleObject<AssetBundleCaching>
	{
		public enum ErrorCode
		{
			None = 0,
			Error,
			NoSpace,
		}

		#region private members
		/// <summary>
		/// Keyed by hashed file name. IsReady creates it, and LoadCacheList replaces it with an
		/// empty one when no index exists.
		/// </summary>
		private static Dictionary<string, AssetBundleCache> cacheList;

		private static readonly string cacheDirectoryName = "cache";

		private static readonly string cacheListFileName = "cachelist.txt";

		private static string cacheListHashName = string.Empty;

		/// <summary>
		/// Text form of cacheList that SaveCacheList writes; it stays in step through
		/// UpdateCacheListText or by appending a Line.
		/// </summary>
		private static string cacheListText = string.Empty;

		/// <summary>
		/// Set once loading starts and cleared only by CleanCache; SaveCacheList writes nothing
		/// while it is false.
		/// </summary>
		private static bool isCacheLoading;

		private static int trySaveCacheListCount;

		private static readonly int trySaveCacheListMax = 100;

		private static readonly string cacheParamFileName = "cacheparam.txt";

		private static string cacheParamHashName = string.Empty;
		private static AssetBundleCacheParam cacheParam;

		private static Phase _phase;
		private static ErrorCode _errorCode;

		public static Dictionary<string, AssetBundleCache> GetCacheList
		{
			get { return cacheList; }
		}

		private static string saveDirectory
		{
			get
			{
				return FileUtility.AssetBundle.CachePath() + "/" + cacheDirectoryName;
			}
		}

		private static string loadDirectory
		{
			get
			{
				return ("file:///"+FileUtility.AssetBundle.CachePath() + "/" + cacheDirectoryName).Replace("file:////","file:///");
			}
		}

		private static string cacheParamPath
		{
			get
			{
				return FileUtility.AssetBundle.CachePath() + "/" + cacheParamHashName;
			}
		}

		public static bool isReady
		{
			// The first call in phase None loads the index synchronously yet still returns false;
			// the next call returns true.
			get { return SingleObject<AssetBundleCaching>.instance.IsReady(); }
		}

		public static ErrorCode errorCode
		{
			get
			{
				return _errorCode;
			}
			// None and NoSpace always overwrite. Error is kept only when nothing is recorded, so
			// it never hides an earlier NoSpace.
			set
			{
				switch (value)
				{
					case ErrorCode.None:
						_errorCode = value;
						break;
					case ErrorCode.Error:
						if (_errorCode == ErrorCode.None) _errorCode = value;
						break;
					case ErrorCode.NoSpace:
						_errorCode = value;
						break;
				}
			}
		}

		protected void Start()
		{
		}

		private enum Phase
		{
			None,
			Loading,
			Loaded,
		}

		private bool IsReady()
		{
			switch (_phase)
			{
				case Phase.Loading:
					return false;

				case Phase.Loaded:
					return true;

				default:
					_phase = Phase.Loading;
					cacheList = new Dictionary<string, AssetBundleCache>();
					LoadCacheList();
					return false;
			}
		}

		public int GetInstallSize()
		{
			return 30 * 1024 * 1024 * 10; // 300 MiB
		}

		// input : unique file name
		private static string MakeSaveURL( string fileName )
		{
			return saveDirectory + "/" + fileName;
		}

		private static string MakeLoadURL( string fileName)
		{
			return loadDirectory + "/" + fileName;
		}


		// input : file name
		// output: hashed unique file name 
		private static string FileNameToHash( string fileName )
		{
			// SHA-256 over the UTF-8 bytes yields 64 uppercase hex characters, so the same name
			// always maps to the same file.
			SHA256 sha = SHA256.Create();
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(fileName);
			byte[] fileHash = sha.ComputeHash(bytes);

			string fileHashString = string.Empty;
			for (int i = 0; i < fileHash.Length; ++i)
			{
				fileHashString += fileHash[i].ToString("X2");
			}

			return fileHashString;
		}


		private static void UpdateCacheListText()
		{
			// Rebuilds the whole text from the dictionary; 100 characters per entry is only the
			// starting capacity.
			System.Text.StringBuilder sbuilder = new System.Text.StringBuilder(100 * cacheList.Count);
			foreach (AssetBundleCache cache in cacheList.Values)
			{
				sbuilder.Append(cache.Line);
			}

			cacheListText = sbuilder.ToString();
		}

		private static void LoadCacheList()
		{
			// The guard makes loading run once, until CleanCache clears the flag.
			if (!isCacheLoading)
			{
				isCacheLoading = true;

				trySaveCacheListCount = 0;

				cacheListHashName = FileNameToHash(cacheListFileName);
				cacheParamHashName = FileNameToHash(cacheParamFileName);
				cacheListText = LoadTextFromCache(cacheListFileName);
				if (string.IsNullOrEmpty(cacheListText))
				{
					// cachelist が存在しない場合、先に実行されたアセットのキャッシュが含まれていないと	
					// 後からパックされていないアセットがネットから取ってこられるので、
					// 最低でも空の cachelist を作っておき、キャッシュ監理が実行されるようにする
					cacheList = new Dictionary<string, AssetBundleCache>();
					cacheListText = string.Empty;

					SaveCacheList(true);

					_phase = Phase.Loaded;
				}
				else
				{
					// CR is stripped so CRLF files parse. Blank lines and lines with fewer than
					// three tab fields are dropped, and extra fields are ignored. A duplicate key
					// makes Dictionary.Add throw.
					string[] lines = cacheListText.Replace("\r", string.Empty).Split('\n');
					if (lines.Length > 0)
					{
						for (int i = 0; i < lines.Length; ++i)
						{
							if (lines[i] == string.Empty) continue;

							string[] parts = lines[i].Split('\t');
							if (parts.Length >= 3)
							{
								cacheList.Add(parts[0], new AssetBundleCache(parts[0], Hash128.Parse(parts[1]), AssetBundleCache.ParseUint(parts[2])));
							}
						}
					}

					// Regenerates the text from the parsed entries, so dropped lines also vanish
					// from the saved file.
					UpdateCacheListText();
					SaveCacheList(true); // これを save しないと、キャッシュリストがパックに含まれるものしか入っていない場合、戻ってこない問題がある

					_phase = Phase.Loaded;
				}
			}
		}

		public static void SaveCacheList(bool isForced)
		{
			if (isCacheLoading)
			{
				if (!isForced)
				{
					// Non-forced saves write only on every 100th call: calls 1 to 99 return, and
					// the 100th resets the counter and writes. Forced saves always write.
					if (++trySaveCacheListCount < trySaveCacheListMax)
					{
						return;
					}
					else
					{
						trySaveCacheListCount = 0;
					}
				}

				if (!Directory.Exists(saveDirectory))
				{
					Directory.CreateDirectory(saveDirectory);
				}

				SaveTextToCache(cacheListHashName, cacheListText);
			}
		}

		public static void SaveInAppGameDataToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
		{
			SaveToCache(fileName, hash, crc, bytes);
		}

		// input : 暗号化されていない元の文字列
		private static void SaveToCache(string fileName, Hash128 hash, uint crc, byte[] bytes)
		{
			// An existing, unchanged entry returns without rewriting the file. A new name with an
			// invalid hash or a zero CRC gets no entry, but its bytes are still written;
			// IsVersionCached or the unused sweep later deletes such a file.
			string hashFileName = FileNameToHash(fileName);
			if (cacheList.ContainsKey(hashFileName))
			{
				AssetBundleCache current = cacheList[hashFileName];
				if (!current.IsChanged(hash, crc)) return;

				cacheList[hashFileName] = new AssetBundleCache(hashFileName, hash, crc);
				UpdateCacheListText();

				SaveCacheList(false);
			}
			else if (hash.isValid && crc != 0)
			{
				AssetBundleCache current = new AssetBundleCache(hashFileName, hash, crc);
				cacheList.Add(hashFileName, current);

				// Appending the Line keeps the text equal to a full rebuild without walking the
				// dictionary.
				cacheListText += current.Line;

				SaveCacheList(false);
			}

			SaveToCache(hashFileName, bytes);
		}

		private static void SaveTextToCache(string fileName, string data)
		{
			string path = MakeSaveURL(fileName);
			File.WriteAllText(path, data);
		}

		private static void SaveToCache(string fileName, byte[] bytes)
		{
			string path = MakeSaveURL(fileName);
			File.WriteAllBytes(path, bytes);
		}

		private static string LoadTextFromCache(string fileName)
		{
			string hashFileName = FileNameToHash(fileName);
			string savePath = MakeSaveURL(hashFileName);
			if (File.Exists(savePath))
			{
				return File.ReadAllText(savePath);
			}

			return string.Empty;
		}

		// input : 暗号化されていない元の文字列
		public static AssetBundleWWW LoadFromCache(bool isLoad, string fileName, Hash128 hash, uint crc, bool isCache, bool isKeep, Action<AssetBundleWWW, bool> succeeded, Action<AssetBundleWWW, bool> failed)
		{
			string okUrl = string.Format("{0}{1}/{2}", NetworkManager.assetbundleURL, DeviceOptions.GetPlatformDir(), fileName);

 			// Before the index is loaded, the bundle is always downloaded and never saved. A
 			// failure records Error only if a failed callback was given.
 			if (_phase != Phase.Loaded)
			{
				return new AssetBundleWWW(
					isLoad ? new WWW(okUrl) : null,
					isKeep,
					(AssetBundleWWW x) =>
					{
						if (succeeded != null) succeeded(x, true);
					},
					(AssetBundleWWW x) =>
					{
						if (failed != null)
						{
							errorCode = ErrorCode.Error;
							failed(x, false);
						}
					}
				);
			}

			// Only the last path segment keys the cache, so names in different folders that share
			// a file name share one entry.
			string cacheFileName = System.IO.Path.GetFileName(fileName);

			// A hit reads from the local file URL; the private LoadFromCache gives null if the
			// file is gone.
			if (IsVersionCached(cacheFileName, hash, crc, false))
			{
				return new AssetBundleWWW(
					isLoad ? LoadFromCache(cacheFileName) : null,
					isKeep,
					(AssetBundleWWW x) =>
					{
						if (succeeded != null) succeeded(x, true);
					},
					(AssetBundleWWW x) =>
					{
						if (failed != null)
						{
							errorCode = ErrorCode.Error;
							failed(x, false);
						}
					}
				);
			}

			return new AssetBundleWWW(
				isLoad ? new WWW(okUrl) : null,
				hash,
				crc,
				isCache,
				isKeep,
				(AssetBundleWWW x) =>
				{
					// Bytes are saved only when the request was flagged for caching; if it was
					// not, succeeded is invoked without saving.
					if (x.isCache)
					{
						try
						{
							if (isLoad)
							{
								SaveToCache(cacheFileName, hash, crc, x.www.bytes);
							}
							if (succeeded != null) succeeded(x, true);
						}
						catch
						{
							// succeeded runs inside the try, so an exception it throws is reported
							// here too. NoSpace is chosen when free space at the persistent data
							// path is smaller than the downloaded size.
							errorCode = DeviceOptions.getDiskSize(DeviceOptions.DriveType.PersistentDataPath) >= x.www.bytes.Length ? ErrorCode.Error : ErrorCode.NoSpace;
							
							if (failed != null) failed(x, true);
						}
					}
					else
					{
						if (succeeded != null) succeeded(x, true);
					}
				},
				(AssetBundleWWW x) =>
				{
					if (failed != null)
					{
						errorCode = ErrorCode.Error;
						failed(x, false);
					}
				}
			);
		}

		private static WWW LoadFromCache(string fileName)
		{
			string hashFileName = FileNameToHash(fileName);
			if (System.IO.File.Exists(MakeSaveURL(hashFileName)))
			{
				return new WWW(MakeLoadURL(hashFileName));
			}
			return null;
		}

		// input : 暗号化されていない元の文字列
		public static AssetBundle DirectLoadFromCache(string filePath, string fileName)
		{
			string hashFileName = FileNameToHash(fileName);
			string savePath = MakeSaveURL(hashFileName);
			if (System.IO.File.Exists(savePath))
			{
				uint crc = AssetBundleResource.ABRManager.GetAssetBundleCRC( filePath );
				// With CRC checking off, 0 is passed, which Unity treats as no CRC check.
				if (!SingleObject<ResourceManager>.instance.CheckAssetBundleCRC) { crc = 0; }

				AssetBundle assetbundle = AssetBundle.LoadFromFile(savePath, crc);
				// A failed load removes the entry and the file and forces an index save, so the
				// next request downloads the bundle again.
				if (assetbundle == null)
				{
					cacheList.Remove(hashFileName);
					System.IO.File.Delete(savePath);
					UpdateCacheListText();

					SaveCacheList(true);
				}

				return assetbundle;
			}
			return null;
		}

		// input : 暗号化されていない元の文字列
		public static bool IsVersionCached(string fileName, Hash128 hash, uint crc, bool isCheck = false)
		{
			// A matching entry whose file exists gives true. A matching entry without its file is
			// dropped. A changed entry returns false and keeps both entry and file. A file with no
			// entry is deleted.
			string hashFileName = FileNameToHash(fileName);
			if (cacheList.ContainsKey(hashFileName))
			{
				AssetBundleCache current = cacheList[hashFileName];

				if (!current.IsChanged(hash, crc))
				{
					if (System.IO.File.Exists(MakeSaveURL(hashFileName)))
					{
						return true;
					}
					else
					{
						cacheList.Remove(hashFileName);
						UpdateCacheListText();

						SaveCacheList(true);
					}
				}
				return false;
			}
			else if (System.IO.File.Exists(MakeSaveURL(hashFileName)))
			{
				System.IO.File.Delete(MakeSaveURL(hashFileName));
			}
			return false;
		}

		public static bool IsCached(string fileName)
		{
			string hashFileName = FileNameToHash(fileName);
			string uniqueFileName = System.IO.Path.GetFileName(hashFileName);

			if (cacheList.ContainsKey(uniqueFileName))
			{
				// Only the hash from ABRManager is compared, not the CRC.
				Hash128 hash = AssetBundleResource.ABRManager.GetAssetBundleHash(fileName);

				AssetBundleCache current = cacheList[uniqueFileName];
				if (!current.IsUpdated(hash) && System.IO.File.Exists(MakeSaveURL(uniqueFileName)))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		public static void CleanCache()
		{
			// Returns to phase None with saving disabled, so the next isReady reloads and writes a
			// fresh empty index.
			cacheList.Clear();
			cacheListText = string.Empty;
			isCacheLoading = false;

			_phase = Phase.None;

			DeleteDirectory(new System.IO.DirectoryInfo(saveDirectory));
			DeleteCacheParam();
		}

		private static void DeleteDirectory(System.IO.DirectoryInfo directoryInfo)
		{
			// Read-only flags are cleared first so that the recursive Delete can remove every
			// entry.
			if (!directoryInfo.Exists) return;
			foreach(System.IO.FileInfo effi in directoryInfo.GetFiles())
			{
				if ((effi.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) effi.Attributes = System.IO.FileAttributes.Normal;
			}
			// 再帰
			foreach (System.IO.DirectoryInfo effi in directoryInfo.GetDirectories()) DeleteDirectory(effi);
			if ((directoryInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) directoryInfo.Attributes = System.IO.FileAttributes.Directory;
			directoryInfo.Delete(true);
		}

		public static void DeleteUnusedCache()
		{
			// A missing param file yields utc 0, so the sweep runs; the new time is saved before
			// any file is deleted.
			LoadCacheParam();
			if (!IsDeleteUnusedCache())
			{
				return;
			}
			SaveCacheParam();

			if (_phase == Phase.Loaded && cacheList != null)
			{
				DeleteUnusedCache(new System.IO.DirectoryInfo(saveDirectory));
			}
		}

		/// <summary>
		/// Deletes files whose names are not index keys, skipping the index file itself, and
		/// removes directories left empty, including this one. The param file sits outside this
		/// directory and is untouched.
		/// </summary>
		private static void DeleteUnusedCache(System.IO.DirectoryInfo directoryInfo)
		{
			if (!directoryInfo.Exists) return;
			foreach(System.IO.FileInfo effi in directoryInfo.GetFiles())
			{
				if ((effi.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) effi.Attributes = System.IO.FileAttributes.Normal;
				if (effi.Name == cacheListHashName) continue;
				if (!cacheList.ContainsKey(effi.Name))
				{
					effi.Delete();
				}
			}

			foreach(System.IO.DirectoryInfo effi in directoryInfo.GetDirectories())
			{
				DeleteUnusedCache(effi);
			}

			if ((directoryInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) directoryInfo.Attributes = System.IO.FileAttributes.Directory;

			if (directoryInfo.GetDirectories().Length == 0 && directoryInfo.GetFiles().Length == 0) directoryInfo.Delete(true);
		}

		private static bool IsDeleteUnusedCache()
		{
			// Example: utc 1000 and a current time of 605801 differ by 604801, which exceeds
			// 604800, so the sweep runs.
			return cacheParam != null && TimeUtility.GetNowTime() - cacheParam.utc > 604800;
		}

		private static void SaveCacheParam()
		{
			// Stamps the current time, then writes the JSON to the param path beside the cache
			// directory.
			cacheParam.utc = TimeUtility.GetNowTime();
			string text = JsonUtility.ToJson(cacheParam);
			System.IO.File.WriteAllText(cacheParamPath, text);
		}

		private static void LoadCacheParam()
		{
			if (System.IO.File.Exists(cacheParamPath))
			{
				string text = System.IO.File.ReadAllText(cacheParamPath);
				cacheParam = StringUtil.Deserialize<AssetBundleCacheParam>(text, true);
			}
			else
			{
				cacheParam = new AssetBundleCacheParam();
			}
		}

		private static void DeleteCacheParam()
		{
			if (System.IO.File.Exists(cacheParamPath))
			{
				System.IO.File.Delete(cacheParamPath);
			}
		}
		
		public static long GetCacheSize()
		{
			return GetCacheSize(new System.IO.DirectoryInfo(saveDirectory));
		}

		private static long GetCacheSize( System.IO.DirectoryInfo info )
		{
			long cacheSize = 0;
			// Gives 0 before the index is loaded or when the directory is absent; the phase check
			// repeats on each recursive call.
			if( _phase != Phase.Loaded || !info.Exists ) return cacheSize;

			foreach( System.IO.FileInfo fi in info.GetFiles() )
			{
				cacheSize += fi.Length;
			}

			foreach(System.IO.DirectoryInfo di in info.GetDirectories())
			{
				cacheSize += GetCacheSize(di);
			}
			return cacheSize;
		}
		#endregion
	}

	public class AssetBundleLoader
	{
	}
}
