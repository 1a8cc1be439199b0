/*
 * Downloads into the cache every asset bundle in a list that needs downloading and is not yet
 * cached. Cache scans the list on ABRManager's coroutine, filling downloadAssets and the progress
 * totals. If anything was queued it checks free disk space and moves to Download; otherwise it
 * goes straight to Finished. The owner then calls Update each frame: UpdateCacheTask starts tasks
 * up to the concurrency cap and steps them, and requeues any asset that fails. Once an asset's
 * auto_retry runs out, the runner passes through NetworkError and Retry around a blocking error
 * dialog.
 */
namespace AssetBundleResource
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using UserCaching;

	public class ABRCache : ABRBase
	{
		/// <summary>
		/// Assets still waiting to start; an asset that fails is put back at the end.
		/// </summary>
		protected readonly Queue<AssetBundleAssetData> downloadAssets = new Queue<AssetBundleAssetData>();
		/// <summary>
		/// Started tasks, stepped from the head one MoveNext at a time.
		/// </summary>
		protected readonly Queue<IEnumerator> downloadTasks = new Queue<IEnumerator>();

		public ABRCache()
		{
		}

		protected override bool IsFinished()
		{
			return phase == Phase.Finished;
		}

		protected override void ChangePhase(Phase phase)
		{
			// Re-entering the current phase is ignored, so entry actions such as resetting the cap
			// or running the disk check happen once per transition.
			if (this.phase == phase)
			{
				return;
			}
			this.phase = phase;

			switch (phase)
			{
			case Phase.Idle:
				break;

			case Phase.Start:
				multiDownloadMax = MULTI_DOWNLOAD_MAX;
				break;

			case Phase.CheckStrage:
				{
					long remain = SingleObject<AssetBundleCaching>.instance.GetInstallSize();
					// Example: with remain 500 and used 200 the shortage is 300, so the check
					// fails when free disk size is below 300. When used exceeds remain, the
					// shortage is 0 and the check passes.
					long used = AssetBundleCaching.GetCacheSize();
					float shortage = Mathf.Max(0f, remain - used);
					long size = DeviceOptions.getDiskSize(DeviceOptions.DriveType.DataPath);

					// On a shortage the error dialog opens and StrageError waits for it to close,
					// then re-enters CheckStrage to test the disk again.
					if (size < shortage)
					{
						AssetBundleCaching.errorCode = AssetBundleCaching.ErrorCode.NoSpace;
						OpenNetworkError();
						ChangePhase(Phase.StrageError);
					}
					else
					{
						ChangePhase(Phase.Download);
					}
				}
				break;

			case Phase.StrageError:
				break;

			case Phase.Download:
				break;

			case Phase.NetworkError:
				break;

			case Phase.Retry:
				break;

			case Phase.Complete:
				break;

			case Phase.Finished:
				break;
			}
		}

		protected override void UpdatePhase()
		{
			switch (phase)
			{
			case Phase.Idle:
				break;

			case Phase.Start:
				break;

			case Phase.CheckStrage:
				break;

			case Phase.StrageError:
				if (isOpenedNetworkError == false)
				{
					ChangePhase(Phase.CheckStrage);
				}
				break;

			case Phase.Download:
				UpdateCacheTask();
				break;

			case Phase.NetworkError:
				UpdateCacheTask();
				// In this phase UpdateCacheTask starts no new tasks, so the dialog opens only
				// after the in-flight WWWs have drained.
				if (ABRManager.downloadingWWWs.Count <= 0)
				{
					OpenNetworkError();
					ChangePhase(Phase.Retry);
				}
				break;

			case Phase.Retry:
				if (isOpenedNetworkError == false)
				{
					ChangePhase(Phase.Download);
				}
				break;

			case Phase.Complete:
				break;


			case Phase.Finished:
				break;
			}
		}

		public override int GetAssetBundleRemains()
		{
			// Waiting assets plus started tasks plus ABRManager's in-flight WWWs. The WWW list is
			// static on ABRManager, so it also counts WWWs started by other runners.
			return downloadAssets.Count + downloadTasks.Count + ABRManager.downloadingWWWs.Count;
		}

		/// <summary>
		/// Returns false at the first asset that needs downloading but is not cached. An empty list
		/// gives true.
		/// </summary>
		public static bool IsAllCached(List<AssetBundleAssetData> assetBundleList)
		{
			foreach (var assetData in assetBundleList)
			{
				if (ABRManager.IsDownload(assetData) && ABRManager.IsCached(assetData) == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Performs the same test spread over frames. Each frame checks assets for at most
		/// DOWNLOAD_TASK_LIMIT_TIME seconds, stops at the first uncached asset and reports the
		/// result through callback.
		/// </summary>
		public static IEnumerator IsAllCachedCoroutine(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			bool isAllCached = true;
			bool isFinished = false;

			int index = 0;
			while (isFinished == false)
			{
				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				while (Time.realtimeSinceStartup < limitTime)
				{
					if (index >= assetBundleList.Count)
					{
						isFinished = true;
						break;
					}

					var assetData = assetBundleList[index];
					if (ABRManager.IsDownload(assetData))
					{
						if (ABRManager.IsCached(assetData) == false)
						{
							isAllCached = false;
							isFinished = true;
							break;
						}
					}

					index++;
				}

				if (isFinished == false)
				{
					yield return null;
				}
			}

			if (callback != null)
			{
				callback(isAllCached);
			}
		}

		/// <summary>
		/// Scans the whole list instead of stopping early, summing the size of every uncached asset
		/// that needs downloading. The time check runs after each asset, so at least one asset is
		/// handled per frame.
		/// </summary>
		public static IEnumerator IsAllCachedCoroutine(List<AssetBundleAssetData> assetBundleList, Action<bool, long> callback)
		{
			bool isAllCached = true;
			long size = 0;

			int index = 0;
			float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
			while (index < assetBundleList.Count)
			{
				var assetData = assetBundleList[index];
				if (ABRManager.IsDownload(assetData))
				{
					if (ABRManager.IsCached(assetData) == false)
					{
						isAllCached = false;
						size += assetData.size;
					}
				}
				if (Time.realtimeSinceStartup >= limitTime)
				{
					yield return null;
					limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				}

				index++;
			}

			if (callback != null)
			{
				callback(isAllCached, size);
			}
		}

		/// <summary>
		/// The caller must keep calling Update afterwards. The callback's result is true when
		/// anything was queued for download.
		/// </summary>
		public void Cache(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			ChangePhase(Phase.Start);
			// The phase change in this continuation runs before the caller's callback, so the
			// runner is already in CheckStrage or Finished when that callback runs.
			SingleObject<ABRManager>.instance.StartCoroutine(CacheCoroutine(assetBundleList, (bool result) =>
			{
				if (result)
				{
					ChangePhase(Phase.CheckStrage);
				}
				else
				{
					ChangePhase(Phase.Finished);
				}

				if (callback != null)
				{
					callback(result);
				}
			}));
		}

		private IEnumerator CacheCoroutine(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			// Registers the hooks through which ABRManager opens and queries the shared error
			// dialog.
			ABRManager.AttachOpenNetworkError(delegate ()
			{
				OpenNetworkError();
			});
			ABRManager.AttachIsOpenedNetworkError(delegate ()
			{
				return IsOpenedNetworkError();
			});

			downloadAssets.Clear();
			downloadTasks.Clear();


			bool isFinished = false;

			int index = 0;
			long size = 0;
			while (isFinished == false)
			{
				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				while (Time.realtimeSinceStartup < limitTime)
				{
					if (index >= assetBundleList.Count)
					{
						isFinished = true;
						break;
					}

					var assetData = assetBundleList[index];

					if (ABRManager.IsDownload(assetData))
					{
						if (ABRManager.IsCached(assetData) == false)
						{
							downloadAssets.Enqueue(assetData);
							size += assetData.size;
						}
					}

					index++;
				}

				if (isFinished == false)
				{
					yield return null;
				}
			}

			// These totals cover only what still needs downloading, for progress display.
			assetBundleMax = downloadAssets.Count;
			assetBundleSize = size;

			if (callback != null)
			{
				callback(downloadAssets.Count > 0);
			}
		}

		private void UpdateCacheTask()
		{
			// During NetworkError no task is started or stepped, but the completion check below
			// still runs.
			if (phase != Phase.NetworkError)
			{
				// dequeue a asset data from downloadAssets when downloadingWWWs + downloadTasks < limit
				// dequeue a task from downloadTasks and do it

				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				// Keeps starting and stepping tasks until this frame's time slice runs out.
				while (Time.realtimeSinceStartup < limitTime)
				{
					if (ABRManager.downloadingWWWs.Count + downloadTasks.Count < multiDownloadMax)
					{
						if (downloadAssets.Count > 0)
						{
							var assetData = downloadAssets.Dequeue();
							var task = CacheAssetBundle(assetData, null, delegate (AssetBundleAssetData data)
							{
								// An asset with auto_retry left spends one silent retry; at zero
								// the runner enters NetworkError. In both cases the cap shrinks
								// and the asset goes back into the queue.
								if (data.auto_retry <= 0)
								{
									ChangePhase(Phase.NetworkError);
								}
								else
								{
									data.auto_retry = Mathf.Max(0, data.auto_retry - 1);
								}
								DecrementMultiDownloadMax();
								downloadAssets.Enqueue(data);
							});

							if (task != null)
							{
								downloadTasks.Enqueue(task);
							}
							else
							{
								DecrementMultiDownloadMax();
								downloadAssets.Enqueue(assetData);
								break;
							}
						}
					}

					if (downloadTasks.Count > 0)
					{
						// A task's first MoveNext starts ABRManager's CacheAssetBundle coroutine
						// and yields it. The next MoveNext ends the task without waiting for that
						// coroutine, so the actual download is tracked through ABRManager.
						if (downloadTasks.Peek().MoveNext() == false)
						{
							downloadTasks.Dequeue();
						}
					}
				}
			}


			// Finished needs three conditions: nothing is waiting, ABRManager is not downloading,
			// and no task is left.
			if (downloadAssets.Count == 0)
			{
				if (ABRManager.IsDownloading() == false)
				{
					if (downloadTasks.Count == 0)
					{
						ChangePhase(Phase.Finished);
					}
				}
			}
		}

		private IEnumerator CacheAssetBundle(AssetBundleAssetData assetData, Action<AssetBundleAssetData> succeeded, Action<AssetBundleAssetData> failed)
		{
			yield return SingleObject<ABRManager>.instance.StartCoroutine(SingleObject<ABRManager>.instance.CacheAssetBundle(assetData, succeeded, failed));
		}
	}
}
