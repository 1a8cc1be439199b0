/*
 * Runs the on-demand scene by downloading a set of asset bundles and showing progress. Start waits
 * for common scene setup, registers a common page and a top page, fades in, and then moves to the
 * top page. On its first update, the top page passes OnDemandManager's bundle list and callback
 * through the manager to the common page. The common page moves through CheckCache, Download,
 * Wait, Complete and Transit, and it redraws the progress bar every frame while it is not Idle.
 * Transit calls the callback and clears the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;

public class OnDemandPageManager : ManagerPageBase
{
	[SerializeField]
	public Transform rootPageOnDemandCommon = null;

	[Serializable]
	public class DataPageOnDemandCommon
	{
		[SerializeField]
		public UISlider progressBar;
		[SerializeField]
		public UILabel downloadLabel;
		[SerializeField]
		public UILabel progressLabel;
		[SerializeField]
		public Transform labelTransform;
	}

	private PageOnDemandCommon pageOnDemandCommon = null;

	PageOnDemandTop pageOnDemandTop = null;
	
	public DataPageOnDemandCommon dataPageOnDemandCommon = null;

	public override void Awake()
	{
		base.Awake();

		SetParam(SceneList.SceneOnDemand);
	}

	// Use this for initialization
	private IEnumerator Start ()
	{
		// Pages are created only after SceneManager.isInitializeCommon turns true.
		while(!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		pages.AddPage(pageOnDemandCommon = new PageOnDemandCommon(this, rootPageOnDemandCommon));

		pages.AddPage(pageOnDemandTop = new PageOnDemandTop(this, null));

		cm.SceneFadeOut( // 画面表示してOK
			() => {
				TransitPage (CheckStartTransitMode(TransitMode.OnDemand_Top, ed.transitParam));			      
				// isReady is set only after the page transition inside the fade callback.
				isReady = true;
			
				return;
			}
		);

		yield break;
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
	}
	
	public void DownloadAssetBundle(List<AssetBundleAssetData> assetBundleDatas, Action callback)
	{
		// Calls made before Start has created the common page are dropped.
		if (null != pageOnDemandCommon)
		{
			pageOnDemandCommon.DownloadAssetBundle(assetBundleDatas, callback);
		}
	}

	class PageOnDemandCommon : PageBase
	{
		enum Phase : int
		{
			Idle = 0,
			CheckCache,
			Download,
			NetworkError,
			Wait,
			Complete,
			Transit,
		}

		/// <summary>
		/// AssetBundleリストの参照.
		/// </summary>
		private List<AssetBundleAssetData> assetBundleDatas = new List<AssetBundleAssetData>();

		/// <summary>
		/// 移行時に呼ぶコールバック.
		/// </summary>
		private Action transitCallback = null;

		//フェイズ情報.
		private Phase phase = Phase.Idle;

		/// <summary>
		/// キャッシュ情報.
		/// </summary>
		readonly ABRCache cache = new ABRCache();

		/// <summary>
		/// ReturnPhase goes back to this phase once the network error dialog closes; Idle means
		/// there is nothing to go back to.
		/// </summary>
		private Phase returnPhase = Phase.Idle;	//ダイアログ表示後に戻るフェーズ

		/// <summary>
		/// ダウンロードしたファイルの読み込み時間.
		/// </summary>
		private const float MIN_DOWNLOAD_TIME = 1.0f;

		//進行度.
		private float fromProgress = 0.0f;
		private float toProgress = 0.0f;	//fromからtoに向かってProgressBarを進める；

		private float downloadTime = 0.0f;

		/// <summary>
		/// ダイアログ表示後にフェーズを戻す.
		/// </summary>
		void ReturnPhase()
		{
			if(returnPhase == Phase.Idle)
			{
				return;
			}

			var nextPhase = returnPhase;
			// Reset before switching, so a second call does nothing.
			returnPhase = Phase.Idle;
			
			ChangePhase(nextPhase);
		}

		/// <summary>
		/// フェーズの更新.
		/// </summary>
		void UpdatePhase()
		{
			switch(phase)
			{
			case Phase.Idle:
				break;

			case Phase.CheckCache:
				break;

			case Phase.Download:
				// A true result from cache.Update moves the page on to Wait.
				if(cache.Update())
				{
					ChangePhase(Phase.Wait);
				}
				break;

			case Phase.NetworkError:
				if(!ABRBase.IsOpenedNetworkError())
				{
					ReturnPhase();
				}
				break;

			case Phase.Wait:
				// Counts from the start of the download; for example, if it started at 10.0 and
				// ended at 10.4, Complete comes only after 11.0.
				if((Time.realtimeSinceStartup - downloadTime) > MIN_DOWNLOAD_TIME)
				{
					ChangePhase(Phase.Complete);
				}
				break;

			case Phase.Complete:
				break;

			case Phase.Transit:
				break;
			}
		}


		/// <summary>
		/// フェーズ変更.
		/// </summary>
		/// <param name="phase">Phase.</param>
		void ChangePhase(Phase phase)
		{
			// Setting the same phase again does nothing, so each entry action runs once per
			// change.
			if(this.phase == phase) { return; }			
			this.phase = phase;

			switch(phase)
			{
			case Phase.Idle:
				break;

			case Phase.CheckCache:
				CheckCache();
				break;

			case Phase.Download:
				CacheAssetBundle();
				break;

			case Phase.NetworkError:
				ABRBase.OpenNetworkError();
				break;

			case Phase.Wait:
				break;

			case Phase.Complete:
				Complete();
				break;

			case Phase.Transit:
				Transit();
				break;
			}
		}

		public PageOnDemandCommon(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}
		
		public override void Start()
		{
			base.Start();
			ResetPage();
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
			if(phase != Phase.Idle)
			{
				// The current count is the total minus the remaining bundles; for example, 10
				// bundles with 3 left shows 7 of 10.
				var max = cache.assetBundleMax;
				var cur = max - cache.GetAssetBundleRemains();
				SetProgress(cur, max);
			}
			UpdatePhase();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The common page stays active for both on-demand modes, unlike the top page.
			return transitMode == TransitMode.OnDemand_Common || transitMode == TransitMode.OnDemand_Top;
		}
		
		private OnDemandPageManager.DataPageOnDemandCommon dataPageOnDemandCommon {get{return odpm.dataPageOnDemandCommon;}}

		/// <summary>
		/// 表示をリセット.
		/// </summary>
		public void ResetPage()
		{
			SetProgress(0, 0);
		}
		
		/// <summary>
		/// AssetBundleをダウンロード
		/// </summary>
		public void DownloadAssetBundle(List<AssetBundleAssetData> assetBundleDatas, Action callback)
		{
			this.assetBundleDatas = assetBundleDatas;
			transitCallback = callback;
			
			ChangePhase(Phase.CheckCache);
		}

		/// <summary>
		/// サーバーにリスト取りに行く必要があるかを先にチェック.
		/// </summary>
		void CheckCache()
		{
			// ConnectOpen is matched by ConnectClose in the result callback below.
			cm.ConnectOpen (null);
			
			mpb.StartCoroutine
			(
				ABRCache.IsAllCachedCoroutine
				(
					ABRManager.TrimAssetBundle(assetBundleDatas, mpb.ed.language.ToString(), mpb.ed.isFinishedTutorial, ABRParams.onDemandParams),
					
					(result)=>
					{					
						cm.ConnectClose ();
						
						if(result)
						{
							//キャッシュ済みならばダイアログを出す前に移行.
							ChangePhase(Phase.Transit);
						}
						else
						{
							ChangePhase(Phase.Download);
						}
					}
				)
			);
		}

		/// <summary>
		/// アセットバンドルのキャッシュ開始.
		/// </summary>
		void CacheAssetBundle()
		{
			downloadTime = Time.realtimeSinceStartup;
			
			cache.Cache(ABRManager.TrimAssetBundle(assetBundleDatas, mpb.ed.language.ToString(), mpb.ed.isFinishedTutorial, ABRParams.onDemandParams), 
			            (result)=>
		            	{
					        //次はダウンロード完了待ち.
					        if(!result)
					        {
                                // Only a false result moves to Wait here; after a true result the
                                // page stays in Download until cache.Update in UpdatePhase returns
                                // true.
                                ChangePhase(Phase.Wait);
					        }
		        		});
		}

		/// <summary>
		/// ダウンロードしたアセットバンドル集.
		/// </summary>
		void Complete()
		{
			// キャッシュ一覧を更新するのでバックグラウンドでリスト保存
			UserCaching.AssetBundleCaching.SaveCacheList(true);

            //次は移行.
            ChangePhase(Phase.Transit);
		}

		/// <summary>
		/// 移行.
		/// </summary>
		void Transit()
		{
			if(transitCallback != null)
			{
				transitCallback();
			}

			// assetBundleDatas refers to the caller's list, so Clear also empties the list the
			// caller passed in.
			assetBundleDatas.Clear();
			transitCallback = null;
		}
	
		/// <summary>
		/// ProgressBarを進める.
		/// </summary>
		public void SetProgress(int current, int max)
		{
			float value;
			bool isEmpty = (max <= 0);
			if(isEmpty)
			{
				// With no total, the bar jumps straight to the clamped current value; ResetPage
				// passes 0, 0 and gets an empty bar.
				value = fromProgress = toProgress = Mathf.Clamp01(current);
			}
			else
			{
				toProgress = Mathf.Clamp01(((float)current / (float)max));
				// The bar moves 10% of the remaining gap on each call; for example, from 0.2
				// toward 0.3 it shows 0.21.
				value = fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f);
				
				if(current >= max)
				{
					value = fromProgress = toProgress;
				}
				
				bool isComplete = (current == max);
				// The bar stays between 0.001 and 0.999 until current equals max, so it reaches
				// full only at completion.
				value = Mathf.Clamp(value, 0.001f, isComplete ? 1.0f : 0.999f);
			}

			dataPageOnDemandCommon.progressBar.value = value;
			dataPageOnDemandCommon.progressLabel.text = string.Format("{0} {1} {2}", Mathf.Clamp(current, 0, max), mpb.ed.GetLanguageData("comnon_name_464"), Mathf.Max(max, 0));

			//ラベルの位置を調整
			
			float width1 = dataPageOnDemandCommon.downloadLabel.width;
			float width2 = dataPageOnDemandCommon.progressLabel.width;
			float space = (width1 + width2) * 0.5f;
			
			// The label is placed at x = (width1 - width2) / 2; for example, widths 200 and 100
			// put it at 50.
			dataPageOnDemandCommon.labelTransform.localPosition = 
				dataPageOnDemandCommon.labelTransform.localPosition.SetX(space - width2);
		}
	}


	class PageOnDemandTop : PageBase
	{
		enum Phase : int
		{
			Idle = 0,
			Start,
			Download,
			Complete,
		}
		
		/// <summary>
		/// フェーズ管理.
		/// </summary>
		private Phase phase = Phase.Idle;
		
		public PageOnDemandTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			
		}
		
		public override void Start()
		{
			base.Start();
			
			// Entering Start does nothing by itself; the download begins on the next UpdatePhase.
			ChangePhase(Phase.Start);
		}
		
		public override void End()
		{
			base.End();
		}
		
		public override void Update()
		{
			base.Update();
			UpdatePhase();
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.OnDemand_Top == transitMode);
		}		
		
		/// <summary>
		/// フェーズ変更.
		/// </summary>
		void ChangePhase(Phase phase)
		{
			if(this.phase == phase) { return; }
			this.phase = phase;
			
			switch(phase)
			{
			case Phase.Idle:
				break;
				
			case Phase.Start:
				break;
				
			case Phase.Download:
				break;

			case Phase.Complete:
				break;
			}
		}
		
		/// <summary>
		/// フェーズの更新.
		/// </summary>
		void UpdatePhase()
		{
			switch(phase)
			{
			case Phase.Idle:
				break;
				
			case Phase.Start:
				odpm.DownloadAssetBundle(OnDemandManager.GetAssetBundleDatas(), OnDemandManager.GetPostCallback());
			
				// Leaving Start right away makes sure the download is requested only once.
				ChangePhase(Phase.Download);
				break;
				
			case Phase.Download:
				break;

			case Phase.Complete:
				break;
			}
		}
	}	
}
