/*
 * Runs the gacha banner carousel. Initialize lays the banners side by side, builds one page dot
 * per item and centers the first banner. Update advances to the next banner after a set number of
 * frames while no manual scroll is under way. The current index is derived each frame from the
 * scroll view's x position, and ImageMove, the arrow buttons and the timer all move from that
 * index with wraparound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Math = System.Math;
using Type = System.Type;

/**
 * 自動再生ガシャスクロールビュークラス.
 */
public class GashaBannerRollListAdviser : RollListAdviser
{
	public float defaultHeight {get; private set;}
	private int moveTime;
	private int moveTimeLimit = 300;
	public float stockScrollWidth;

	public GameObject			BannerRightButton;
	public GameObject			BannerLeftButton;

	private UIScrollView uiScrollView;

	public GameObject pageSymbol;

	public List<UISprite> images;

	/** バナーリスト. */
	public List<BannerGashaBase> banners = new List<BannerGashaBase>();

	public override void Awake()
	{
		base.Awake();
		defaultHeight = scrollView.localPosition.y;
		moveTime = 0;
		// gashaBannerTime is multiplied by 60 and compared with a count of Update calls; for
		// example, 5 gives a limit of 300.
		moveTimeLimit = (int)(ed.playerParamInfo.gashaBannerTime * 60f);
	}
	
	public override void Start()
	{
		base.Start ();
	}

	/**
	 * 初期化.
	 */
	public override void Initialize(int _setIndex = 0)
	{
		base.Initialize (0);

		// スクロール位置の保持
		this.stockScrollWidth = this.scrollView.localPosition.x;

		uiScrollView = scrollView.GetComponent<UIScrollView> ();

		//ガシャ数で計算しておく
		wrapContent.SortBasedOnScrollMovement();
		wrapContent.WrapContent();

		GameObject symbolOb = pageSymbol.transform.GetChild(0).gameObject;
		images.Add(symbolOb.GetComponent<UISprite>());
		// The first child is reused as the first dot and cloned max minus one times, giving one
		// dot per item.
		for(int i = 0; i < this.max - 1; ++i)
		{
			UISprite img = UnityEngine.Object.Instantiate(symbolOb).GetComponent<UISprite>();
			Transform tra = img.transform;
			tra.parent = pageSymbol.transform;
			tra.localScale = Vector3.one;
			images.Add(img);
		}
		pageSymbol.GetComponent<UIGrid> ().Reposition ();

		for(int i = 0; i < banners.Count; ++i)
		{
			// 初期位置を配置
			banners[i].transform.localPosition = new Vector3(i * itemSize, 0);
			banners[i].transform.gameObject.SetActive(true);
		}

		scrollViewScript.InvalidateBounds();

		this.centerOnChild.CenterOn(banners[0].transform);

		// 強制スクロール通知
		if(this.panel.onClipMove != null)
		{
			panel.onClipMove(panel);
		}
		this.ResetImages(0);
	}

	public void Update()
	{
		if(banners.Count > 1)		// オートスクロールは画像リストが複数ある場合のみ有効
		{
			moveTime++;
			if(moveTime >= moveTimeLimit)
			{
				ImageMove(1);
			}
		}
		if(max < 1) return;

		if(uiScrollView != null && uiScrollView.enabled && banners.Count < 2)	// スクロールビューは画像リストが2枚未満の場合スクロールを禁止する
		{
			uiScrollView.enabled = false;
		}
		// ターゲットを求めるのに計算が必要である
		double localPosX = 0;
		localPosX = Math.Round (this.scrollView.localPosition.x / this.itemSize, 2);

		// Example with five banners and itemSize 100: x of -200 gives position -2 and target 2,
		// while x of 100 gives position 1 and target 4.
		int position = (int)localPosX % this.max;
		// 1段しかスクロールしていない場合は値が逆になるので、符号が逆になった場合、そこから適切なターゲットを取ってくるという計算が必要
		this.target = position <= 0 ? Mathf.Abs (position) : Mathf.Abs (position - banners.Count);

		if(this.springPanel.isActiveAndEnabled)
		{
			moveTime = 0;		// 手動スクロールが有効になってる場合はオートスクロールを一定時間止める
			ResetImages(target);
		}
	}
	public void ImageMove(int _dir)
	{
		int t = target;
		t += _dir;
		// Moving past the last item wraps to 0, and moving before the first wraps to max minus
		// one.
		if (t >= max)
		{
			t = 0;
		}
		else if (t < 0)
		{
			t = max - 1;
		}

		moveTime = 0;
		this.SetCenterChild (t);
	}

	public void ResetImages(int _current)
	{
		foreach(UISprite img in images)
		{
			img.spriteName = "slide_paging_02_off";
		}
		// _current must be a valid dot index; every dot is switched off first, so only this one
		// shows on.
		images [_current].spriteName = "slide_paging_02_on";
	}
	
	public bool isCenterItem(int _index)
	{
		BannerGashaBase item = centerOnChild.centeredObject.GetComponent<BannerGashaBase>();
		// Returns false when the centered object has no BannerGashaBase.
		return item != null && item.index == _index;
	}

	/**
	 * 位置調整のみ行う.
	 */
	public override void SetCenterChild(int _setIndex = 0)
	{
		// Matches on each banner's index field, not its list position; an index with no match
		// leaves the view where it is.
		BannerGashaBase banner = banners.Find((BannerGashaBase _banner) => _banner.index == _setIndex);

		// パネルを探して設定する
		if(banner != null)
		{
			centerOnChild.CenterOn(banner.transform);
		}
	}

	/**
	 * 選択されたガシャ画像の表示変更.
	 */
	public void SelectGashaBanner(int _index)
	{
		for(int i = 0; i < banners.Count; i++)
		{
			// Only the banner at list position _index gets its frame turned on.
			banners[i].SetGashaBannerFrame(_index == i);
		}
	}

	public void OnBannerRightButton()
	{
		ImageMove (1);
		this.moveTime = 0;
	}

	public void OnBannerLeftButton()
	{
		ImageMove (-1);
		this.moveTime = 0;
	}
}
