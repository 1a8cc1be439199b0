/*
 * Loads a list of asset bundles and hands each loaded object to the callback in its LoadParam.
 * Load queues every param without a cache check, registers the error hooks and moves through Start
 * straight to Download; the owner then calls Update each frame. UpdateLoadTask starts tasks up to
 * the concurrency cap and steps one of them per call in round-robin order. The runner reaches
 * Finished only after every receiver has called the finished action it was given.
 */
namespace AssetBundleResource
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using UserCaching;

	/// <summary>
	/// Pairs an asset with the callback that receives its loaded object.
	/// </summary>
	public class LoadParam
	{
		public AssetBundleAssetData data;
		public LoadCallback callback;

		public LoadParam(AssetBundleAssetData data, LoadCallback callback)
		{
			this.data = data;
			this.callback = callback;
		}
	}

	public class ABRLoad : ABRBase
	{
		protected readonly Queue<LoadParam> downloadAssets = new Queue<LoadParam>();
		protected readonly List<IEnumerator> downloadTasks = new List<IEnumerator>();
		/// <summary>
		/// asset_path of each asset whose load has started but whose receiver has not yet signalled
		/// finished.
		/// </summary>
		protected readonly List<string> callbackAssets = new List<string>();

		/// <summary>
		/// Round-robin cursor into downloadTasks.
		/// </summary>
		private int downloadTaskIndex;

		public ABRLoad()
		{
		}


		protected override bool IsFinished()
		{
			return phase == Phase.Finished;
		}

		protected override void ChangePhase(Phase phase)
		{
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
				// Start only resets the cap, then passes straight to Download.
				ChangePhase(Phase.Download);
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

			case Phase.Download:
				UpdateLoadTask();
				break;

			case Phase.NetworkError:
				UpdateLoadTask();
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
			return downloadAssets.Count + downloadTasks.Count + ABRManager.downloadingWWWs.Count + callbackAssets.Count;
		}

		public void Load(List<LoadParam> loadParams)
		{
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
			callbackAssets.Clear();

			foreach (var param in loadParams)
			{
				downloadAssets.Enqueue(param);
			}

			// assetBundleMax counts every param, whether its bundle is cached or not.
			assetBundleMax = downloadAssets.Count;
			ChangePhase(Phase.Start);
		}

		private void UpdateLoadTask()
		{
			if (phase != Phase.NetworkError)
			{
				// dequeue a asset data from downloadAssets when downloadingWWWs + downloadTasks < limit
				// dequeue a task from downloadTasks and do it
				while (ABRManager.downloadingWWWs.Count + downloadTasks.Count < multiDownloadMax)
				{
					if (downloadAssets.Count > 0)
					{
						var param = downloadAssets.Dequeue();
						// Wraps the receiver's callback so that it gets the loaded object and the
						// finished action that releases its callbackAssets entry.
						var task = LoadAssetBundle(param, delegate (UnityEngine.Object o, Action finished)
						{
							if (param.callback != null)
							{
								param.callback(SingleObject<ExternalData>.instance, o, finished, null);
							}
						},
						delegate (LoadParam x)
						{
							// Uses the same retry rule as the cache runner: auto_retry is spent
							// first, then the runner enters NetworkError, and the param is
							// requeued in both cases.
							if (x.data.auto_retry <= 0)
							{
								ChangePhase(Phase.NetworkError);
							}
							else
							{
								x.data.auto_retry = Mathf.Max(0, x.data.auto_retry - 1);
							}
							DecrementMultiDownloadMax();
							downloadAssets.Enqueue(x);
						});

						if (task != null)
						{
							downloadTasks.Add(task);
						}
						else
						{
							DecrementMultiDownloadMax();
							downloadAssets.Enqueue(param);
							break;
						}

					}
					else
					{
						break;
					}
				}

				if (downloadTasks.Count > 0)
				{
					// Only one task is stepped per call. Example with tasks A, B and C: with the
					// index at 0, A is stepped. If A ends it is removed and index 0 now points at
					// B; otherwise the index moves to 1. Past the end, the index wraps to 0.
					if (downloadTaskIndex >= downloadTasks.Count)
					{
						downloadTaskIndex = 0;
					}
					if (downloadTasks[downloadTaskIndex].MoveNext() == false)
					{
						downloadTasks.RemoveAt(downloadTaskIndex);
					}
					else
					{
						downloadTaskIndex++;
					}
				}
			}

			if (downloadAssets.Count == 0)
			{
				if (ABRManager.IsDownloading() == false)
				{
					if (downloadTasks.Count == 0)
					{
						// Waiting on callbackAssets keeps the runner unfinished until every
						// receiver has called finished.
						if (callbackAssets.Count == 0)
						{
							ChangePhase(Phase.Finished);
						}
					}
				}
			}
		}

		private IEnumerator LoadAssetBundle(LoadParam loadParam, Action<UnityEngine.Object, Action> succeeded, Action<LoadParam> failed)
		{
			if (succeeded != null)
			{
				// Added before the load starts and removed when the receiver calls finished or the
				// load fails. If the receiver never calls it, loading never finishes.
				callbackAssets.Add(loadParam.data.asset_path);
			}

			yield return SingleObject<ABRManager>.instance.StartCoroutine(SingleObject<ABRManager>.instance.LoadAssetBundleCoroutine(loadParam.data, true, false, false, delegate (UnityEngine.Object asset)
			{
				if (succeeded != null)
				{
					succeeded(asset, delegate ()
					{
						callbackAssets.Remove(loadParam.data.asset_path);
					});
				}
			}, delegate (string name)
			{
				// The entry is freed on failure so that the retried load can add it again.
				if (succeeded != null)
				{
					callbackAssets.Remove(loadParam.data.asset_path);
				}
				if (failed != null)
				{
					failed(loadParam);
				}
			}));
		}
	}
}
