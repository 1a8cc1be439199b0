/*
 * Tracks one asset bundle request: either a WWW in progress or an already loaded AssetBundle,
 * together with its hash, CRC, flags and success and failure callbacks. The owner calls UpdateTime
 * each frame and checks IsTimeout. IsTimeout trips when the request makes no progress for TIMEOUT
 * seconds or has run for ELAPSED_TIMEOUT seconds in total.
 */
namespace UserCaching
{
	using UnityEngine;

	using System;

	public class AssetBundleWWW
	{
		public static readonly float TIMEOUT = 30f;
		public static readonly float ELAPSED_TIMEOUT = 120f;

		public WWW www;
		public Hash128 hash;
		public uint crc;
		public bool isCache;
		public bool isKeep;

		protected Action<AssetBundleWWW> succeeded;
		protected Action<AssetBundleWWW> failed;

		public float timeout;
		public float progress;
		public float elapsedTimeout;

		protected AssetBundle cachedAssetBundle;

		public AssetBundleWWW(WWW www, bool isKeep, Action<AssetBundleWWW> succeeded, Action<AssetBundleWWW> failed)
		{
			this.www = www;
			this.hash = Hash128.Parse(string.Empty);
			this.crc = 0;
			this.isCache = false;
			this.isKeep = isKeep;
			this.succeeded = succeeded;
			this.failed = failed;
			this.timeout = TIMEOUT;
			this.progress = 0f;
			this.elapsedTimeout = ELAPSED_TIMEOUT;
			this.cachedAssetBundle = null;
		}

		public AssetBundleWWW(WWW www, Hash128 hash, uint crc, bool isCache, bool isKeep, Action<AssetBundleWWW> succeeded, Action<AssetBundleWWW> failed)
		{
			this.www = www;
			this.hash = hash;
			this.crc = crc;
			this.isCache = isCache;
			this.isKeep = isKeep;
			this.succeeded = succeeded;
			this.failed = failed;
			this.timeout = TIMEOUT;
			this.progress = 0f;
			this.elapsedTimeout = ELAPSED_TIMEOUT;
			this.cachedAssetBundle = null;
		}

		public AssetBundleWWW(AssetBundle assetBundle, Hash128 hash, uint crc, bool isCache, bool isKeep, Action<AssetBundleWWW> succeeded, Action<AssetBundleWWW> failed)
		{
			this.www = null;
			this.hash = hash;
			this.crc = crc;
			this.isCache = isCache;
			this.isKeep = isKeep;
			this.succeeded = succeeded;
			this.failed = failed;
			this.timeout = TIMEOUT;
			this.progress = 0f;
			this.elapsedTimeout = ELAPSED_TIMEOUT;
			this.cachedAssetBundle = assetBundle;
		}

		public AssetBundle assetBundle
		{
			get
			{
				// When a WWW is present it always supplies the bundle; the setter stores a value
				// only for instances built without one.
				return www != null ? www.assetBundle : cachedAssetBundle;
			}
			set
			{
				if (www == null)
				{
					cachedAssetBundle = value;
				}
			}
		}

		public void Succeeded(AssetBundle assetBundle = null)
		{
			// When a WWW is present, the setter ignores the bundle passed here.
			if (assetBundle != null)
			{
				this.assetBundle = assetBundle;
			}

			if (this.succeeded != null)
			{
				this.succeeded(this);
			}
		}

		public void Failed()
		{
			if (this.failed != null)
			{
				this.failed(this);
			}
		}

		public bool IsTimeout()
		{
			// Comparing with zero exactly works because UpdateTime clamps both counters with
			// Mathf.Max(0f, ...), which returns exactly 0 once they run out.
			return (object.Equals(0f, this.timeout) || object.Equals(0f, this.elapsedTimeout));
		}

		public void UpdateTime()
		{
			if (this.timeout > 0f)
			{
				// Any gain in progress restarts the stall timer. Example: progress stuck at 0.4
				// for 30 seconds of frames brings timeout to 0, while the total timer has only
				// reached 90.
				if (this.progress < this.www.progress)
				{
					this.progress = this.www.progress;
					this.timeout = TIMEOUT;
				}
				else
				{
					this.timeout = Mathf.Max(0f, this.timeout - Time.deltaTime);
				}
			}
			// The total timer runs down whether or not there is progress.
			if (this.elapsedTimeout > 0f)
			{
				this.elapsedTimeout = Mathf.Max(0f, this.elapsedTimeout - Time.deltaTime);
			}
		}
	}
}
