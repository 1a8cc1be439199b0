/*
 * Shared base for the asset-bundle runners. The owner calls Update once per frame; it runs
 * UpdatePhase and reports whether the subclass has reached its finished state. The
 * isOpenedNetworkError flag is static, so every runner sees the same flag. While one error dialog
 * is open, any runner waiting in a retry or storage-error phase stays paused until the dialog's
 * close callback clears the flag.
 */
namespace AssetBundleResource
{
	using UnityEngine;

	using UserCaching;

	public abstract class ABRBase
	{
		/// <summary>
		/// Bounds for the concurrency cap: runners start at MULTI_DOWNLOAD_MAX, and
		/// DecrementMultiDownloadMax lowers the cap by two but never below MULTI_DOWNLOAD_MIN.
		/// </summary>
		protected const int MULTI_DOWNLOAD_MAX = 20;
		protected const int MULTI_DOWNLOAD_MIN = 10;
		/// <summary>
		/// Seconds of real time that one frame may spend in a time-sliced task loop before
		/// yielding.
		/// </summary>
		protected const float DOWNLOAD_TASK_LIMIT_TIME = 0.02f;
		protected const float DATALOAD_TASK_LIMIT_TIME = 0.05f;

		protected enum Phase : int
		{
			Idle,
			Start,
			CheckStrage,
			StrageError,
			Download,
			NetworkError,
			Retry,
			Complete,
			Finished
		}

		protected Phase phase;
		protected static bool isOpenedNetworkError;
		private static TransitMode returnTransitMode;
		protected int multiDownloadMax;

		protected abstract bool IsFinished();
		protected abstract void ChangePhase(Phase phase);
		protected abstract void UpdatePhase();
		public abstract int GetAssetBundleRemains();

		private int _assetBundleMax;
		/// <summary>プレイヤーが見るローディング進捗の最大値</summary>
		public int assetBundleMax
		{
			get
			{
				return _assetBundleMax;
			}
			protected set
			{
				_assetBundleMax = value;
			}
		}

		private long _assetBundleSize;
		/// <summary>ダウンロードする合計サイズ</summary>
		public long assetBundleSize
		{
			get
			{
				return _assetBundleSize;
			}
			protected set
			{
				_assetBundleSize = value;
			}
		}

		protected ABRBase()
		{
		}

		public virtual bool Update()
		{
			UpdatePhase();
			return IsFinished();
		}

		public void DecrementMultiDownloadMax()
		{
			// Example: successive calls give 18, 16, 14, 12 and 10, and any further call stays at
			// 10.
			multiDownloadMax = Mathf.Max(multiDownloadMax - 2, MULTI_DOWNLOAD_MIN);
		}

		public static bool IsOpenedNetworkError()
		{
			return isOpenedNetworkError;
		}

		public static void OpenNetworkError()
		{
			// Calls made while a dialog is already open do nothing, so only one dialog and one
			// saved return mode exist at a time.
			if (isOpenedNetworkError == false)
			{
				isOpenedNetworkError = true;

				// CommonManager is used when it exists. Otherwise PreCommonManager's page manager
				// and dialog are used in the same way.
				if (SingleObject<CommonManager>.isInstance)
				{// CommonManager
					returnTransitMode = SingleObject<CommonManager>.instance.pageManager.returnTransitMode;
					// The close callback clears the error code and returns to the transit mode
					// captured when the dialog opened. Only then does it clear the flag that holds
					// the paused runners.
					SingleObject<CommonManager>.instance.OpenNetwokError(delegate ()
					{
						AssetBundleCaching.errorCode = AssetBundleCaching.ErrorCode.None;
						SingleObject<CommonManager>.instance.pageManager.NextPage(returnTransitMode, null);
						isOpenedNetworkError = false;
					});
				}
				else
				{// PreCommonManager
					returnTransitMode = SingleObject<PreCommonManager>.instance.pageManager.returnTransitMode;
					SingleObject<PreCommonManager>.instance.OpenNetwokError(0, delegate ()
					{
						AssetBundleCaching.errorCode = AssetBundleCaching.ErrorCode.None;
						SingleObject<PreCommonManager>.instance.pageManager.NextPage(returnTransitMode, null);
						isOpenedNetworkError = false;
					});
				}
			}
		}
	}
}
