/*
 * Shows a progress panel while missing asset bundles or banners download, then calls back.
 * DownloadAssetBundle or DownloadBanner records the kind, the data and the callback, then enters
 * CheckCache. ChangePhase runs a per-kind entry action once per phase change, and Update refreshes
 * the bar and polls the current phase every frame. Content that is already cached goes straight to
 * Finished without showing the panel. Finished hides the panel on one frame and invokes the
 * callback on the next; a network error holds the flow until its dialog closes, then resumes at
 * the stored return phase.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AssetBundleResource;
using UnityEngine;

public class SystemOnDemand : SingleObject<SystemOnDemand>
{
	private enum Type
	{
		AssetBundle = 0,
		Banner = 1
	}

	private enum Phase
	{
		Idle = 0,
		CheckCache = 1,
		Downloading = 2,
		NetworkError = 3,
		Wait = 4,
		Downloaded = 5,
		Finished = 6,
		Completed = 7
	}

	private enum PhaseFinished
	{
		Progress = 0,
		Callback = 1,
		Finished = 2
	}

	public GameObject root;

	public UISlider progressBar;

	public UILabel downloadLabel;

	public UILabel progressLabel;

	public Transform labelTransform;

	private Action finishedCallback;

	private Type type;

	private Phase phase;

	/// <summary>
	/// Phase to resume once the network error dialog closes; Idle means none is stored.
	/// </summary>
	private Phase returnPhase;

	private PhaseFinished phaseFinished;

	private readonly ABRCache cache = new ABRCache();

	private List<AssetBundleAssetData> assetBundleDatas = new List<AssetBundleAssetData>();

	private List<GameConfig.BannerType> bannerTypes = new List<GameConfig.BannerType>();

	private float fromProgress;

	private float toProgress;

	private float downloadTime;

	private const float MIN_DOWNLOAD_TIME = 1f;

	private ExternalData ed => SingleObject<ExternalData>.instance;

	private CommonManager cm => SingleObject<CommonManager>.instance;

	private NetworkManager nm => SingleObject<NetworkManager>.instance;

	private BannerDownloader bd => SingleObject<BannerDownloader>.instance;

	private void Awake()
	{
		root.SetActive(value: false);
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Progress is refreshed in every phase except Idle, and current counts finished items: 10
		// bundles with 4 remaining gives 6 of 10.
		if (phase != 0)
		{
			int num = 0;
			int current = 0;
			switch (type)
			{
			case Type.AssetBundle:
				num = cache.assetBundleMax;
				current = num - cache.GetAssetBundleRemains();
				break;
			case Type.Banner:
				num = SingleObject<BannerDownloader>.instance.maxCount;
				current = num - SingleObject<BannerDownloader>.instance.remainCount;
				break;
			}
			SetProgress(current, num);
		}
		UpdatePhase();
	}

	public void DownloadAssetBundle(List<AssetBundleAssetData> assetBundleDatas, Action callback)
	{
		type = Type.AssetBundle;
		this.assetBundleDatas = assetBundleDatas;
		finishedCallback = callback;
		ChangePhase(Phase.CheckCache);
	}

	public void DownloadBanner(Action callback, params GameConfig.BannerType[] bannerTypes)
	{
		type = Type.Banner;
		this.bannerTypes = bannerTypes.ToList();
		finishedCallback = callback;
		ChangePhase(Phase.CheckCache);
	}

	/// <summary>
	/// Entering the phase already held does nothing, so each entry action runs once per change.
	/// </summary>
	private void ChangePhase(Phase phase)
	{
		if (this.phase != phase)
		{
			this.phase = phase;
			switch (type)
			{
			case Type.AssetBundle:
				ChangePhaseAssetBundle(phase);
				break;
			case Type.Banner:
				ChangePhaseBanner(phase);
				break;
			}
		}
	}

	/// <summary>
	/// The return phase is stored only when the phase actually changes.
	/// </summary>
	private void ChangePhase(Phase phase, Phase returnPhase)
	{
		if (this.phase != phase)
		{
			this.returnPhase = returnPhase;
			ChangePhase(phase);
		}
	}

	private void ChangePhaseAssetBundle(Phase phase)
	{
		switch (phase)
		{
		case Phase.CheckCache:
			CheckCache();
			break;
		case Phase.Downloading:
			CacheAssetBundle();
			break;
		case Phase.NetworkError:
			ABRBase.OpenNetworkError();
			break;
		case Phase.Downloaded:
			Downloaded();
			break;
		case Phase.Finished:
			ChangeFinished();
			break;
		}
	}

	private void ChangePhaseBanner(Phase phase)
	{
		switch (phase)
		{
		case Phase.CheckCache:
			CheckBannerCache();
			break;
		case Phase.Downloading:
			DownloadBanner();
			break;
		case Phase.NetworkError:
			ABRBase.OpenNetworkError();
			break;
		case Phase.Finished:
			ChangeFinished();
			break;
		}
	}

	private void ReturnPhase()
	{
		// The stored phase is cleared before switching, so it is used at most once.
		if (returnPhase != 0)
		{
			Phase phase = returnPhase;
			returnPhase = Phase.Idle;
			ChangePhase(phase);
		}
	}

	private void UpdatePhase()
	{
		switch (type)
		{
		case Type.AssetBundle:
			UpdatePhaseAssetBundle();
			break;
		case Type.Banner:
			UpdatePhaseBanner();
			break;
		}
	}

	private void UpdatePhaseAssetBundle()
	{
		switch (phase)
		{
		case Phase.Downloading:
			if (cache.Update())
			{
				ChangePhase(Phase.Wait);
			}
			break;
		case Phase.NetworkError:
			if (!ABRBase.IsOpenedNetworkError())
			{
				ReturnPhase();
			}
			break;
		case Phase.Wait:
			// Holds the panel until at least 1 s has passed since the download began. A download
			// that finishes after 0.3 s waits about 0.7 s more.
			if (Time.realtimeSinceStartup - downloadTime > 1f)
			{
				ChangePhase(Phase.Downloaded);
			}
			break;
		case Phase.Finished:
			UpdateFinished();
			break;
		}
	}

	private void UpdatePhaseBanner()
	{
		switch (phase)
		{
		case Phase.NetworkError:
			if (!ABRBase.IsOpenedNetworkError())
			{
				ReturnPhase();
			}
			break;
		case Phase.Finished:
			UpdateFinished();
			break;
		}
	}

	/// <summary>
	/// The bar eases toward current / max by a tenth of the remaining gap on each call. At 3 of 10,
	/// starting from 0, it shows 0.03 and then 0.057, and it stays between 0.001 and 0.999 until
	/// current equals max, when it reaches 1. With max at 0 or below, the bar is set straight to
	/// current clamped to 0..1, and SetProgress(0, 0) uses this to reset it.
	/// </summary>
	public void SetProgress(int current, int max)
	{
		float num;
		if (max <= 0)
		{
			num = (fromProgress = (toProgress = Mathf.Clamp01(current)));
		}
		else
		{
			toProgress = Mathf.Clamp01((float)current / (float)max);
			num = (fromProgress = Mathf.Lerp(fromProgress, toProgress, 0.1f));
			if (current >= max)
			{
				num = (fromProgress = toProgress);
			}
			bool num2 = current == max;
			num = Mathf.Clamp(num, 0.001f, (!num2) ? 0.999f : 1f);
		}
		progressBar.value = num;
		progressLabel.text = string.Format("{0} {1} {2}", Mathf.Clamp(current, 0, max), ed.GetLanguageData("comnon_name_464"), Mathf.Max(max, 0));
		// Centres the label pair at x = (download width - progress width) / 2, so widths of 200
		// and 100 give 50.
		float width = downloadLabel.width;
		float width2 = progressLabel.width;
		float d = (width + width2) * 0.5f;
		labelTransform.localPosition = Vector3Extensions.SetX(labelTransform.localPosition, d - width2);
	}

	private void ChangeFinished()
	{
		phaseFinished = PhaseFinished.Progress;
	}

	/// <summary>
	/// Runs over two frames: the first hides the panel, and the next clears the request lists and
	/// invokes the callback. Later frames do nothing.
	/// </summary>
	private void UpdateFinished()
	{
		switch (phaseFinished)
		{
		case PhaseFinished.Progress:
			phaseFinished = PhaseFinished.Callback;
			root.SetActive(value: false);
			break;
		case PhaseFinished.Callback:
		{
			phaseFinished = PhaseFinished.Finished;
			assetBundleDatas.Clear();
			bannerTypes.Clear();
			// The callback is taken and cleared before it is invoked, so a callback that starts a
			// new download keeps its own.
			Action action2 = finishedCallback;
			finishedCallback = null;
			action2?.Invoke();
			break;
		}
		}
	}

	/// <summary>
	/// Finishes in one step: hides the panel, clears the lists and invokes the callback once.
	/// </summary>
	private void Completed()
	{
		root.SetActive(value: false);
		assetBundleDatas.Clear();
		bannerTypes.Clear();
		Action action = finishedCallback;
		finishedCallback = null;
		action?.Invoke();
	}

	private void CheckCache()
	{
		cm.ConnectOpen();
		// Checks the list, trimmed by language, tutorial state and on-demand params, on a
		// coroutine while the connection indicator is up. A fully cached list goes to Finished;
		// otherwise the flow goes to Downloading.
		StartCoroutine(ABRCache.IsAllCachedCoroutine(ABRManager.TrimAssetBundle(assetBundleDatas, ed.language.ToString(), ed.isFinishedTutorial, ABRParams.onDemandParams), delegate(bool result)
		{
			cm.ConnectClose();
			ChangePhase((!result) ? Phase.Downloading : Phase.Finished);
		}));
	}

	private void CacheAssetBundle()
	{
		root.SetActive(value: true);
		SetProgress(0, 0);
		downloadTime = Time.realtimeSinceStartup;
		cache.Cache(ABRManager.TrimAssetBundle(assetBundleDatas, ed.language.ToString(), ed.isFinishedTutorial, ABRParams.onDemandParams), delegate(bool result)
		{
			if (!result)
			{
				// A false result moves straight to Wait; a success is detected by cache.Update in
				// UpdatePhaseAssetBundle.
				ChangePhase(Phase.Wait);
			}
		});
	}

	private void Downloaded()
	{
		UserCaching.AssetBundleCaching.SaveCacheList(true);
		ChangePhase(Phase.Finished);
	}

	private void CheckBannerCache()
	{
		// Keeps only the requested types that still have an uncached banner of their division in
		// the startup data. Some types key their cache by popup and others by banner_id, and
		// HomeBg checks every background regardless of division.
		List<GameConfig.BannerType> list = new List<GameConfig.BannerType>();
		// Inside this loop, the loop variable type hides the field of the same name.
		foreach (GameConfig.BannerType type in bannerTypes)
		{
			switch (type)
			{
			case GameConfig.BannerType.Title:
			case GameConfig.BannerType.Home:
			case GameConfig.BannerType.GashaBanner:
			case GameConfig.BannerType.GashaTopBanner:
				if (nm.startUpData.m_banner.Where((KeyValuePair<string, Net.BannerData> x) => x.Value.banner_division == (int)type && !ed.banners.IsCache(x.Value.banner_id)).Any())
				{
					list.Add(type);
				}
				break;
			case GameConfig.BannerType.EventMission:
				if (nm.startUpData.m_banner.Where((KeyValuePair<string, Net.BannerData> x) => x.Value.banner_division == (int)type && !ed.eventMissionBanners.IsCache(x.Value.popup)).Any())
				{
					list.Add(type);
				}
				break;
			case GameConfig.BannerType.NekoBaaLimited:
				if (nm.startUpData.m_banner.Where((KeyValuePair<string, Net.BannerData> x) => x.Value.banner_division == (int)type && !ed.nekoBaaLimitedBanners.IsCache(x.Value.banner_id)).Any())
				{
					list.Add(type);
				}
				break;
			case GameConfig.BannerType.TowerMission:
				if (nm.startUpData.m_banner.Where((KeyValuePair<string, Net.BannerData> x) => x.Value.banner_division == (int)type && !ed.towerMissionBanners.IsCache(x.Value.popup)).Any())
				{
					list.Add(type);
				}
				break;
			case GameConfig.BannerType.League:
			case GameConfig.BannerType.RtPvPChamp:
				if (nm.startUpData.m_banner.Where((KeyValuePair<string, Net.BannerData> x) => x.Value.banner_division == (int)type && !ed.leagueBanners.IsCache(x.Value.popup)).Any())
				{
					list.Add(type);
				}
				break;
			case GameConfig.BannerType.HomeBg:
				if (nm.startUpData.m_background.Where((KeyValuePair<string, Net.BackgroundData> x) => !ed.homeBgs.IsCache(x.Value.background_id)).Any())
				{
					list.Add(type);
				}
				break;
			}
		}
		// Replacing the list means only missing types are downloaded; if none are missing, the
		// panel is never shown.
		bannerTypes = list;
		if (bannerTypes.Count == 0)
		{
			ChangePhase(Phase.Finished);
		}
		else
		{
			ChangePhase(Phase.Downloading);
		}
	}

	private void DownloadBanner()
	{
		root.SetActive(value: true);
		SetProgress(0, 0);
		bd.LoadHomeBanners(delegate
		{
			ChangePhase(Phase.Finished);
		}, delegate
		{
			// On failure the error dialog opens, and once it closes CheckCache runs again to work
			// out which banners are still missing.
			ChangePhase(Phase.NetworkError, Phase.CheckCache);
		}, bannerTypes.ToArray());
	}
}
