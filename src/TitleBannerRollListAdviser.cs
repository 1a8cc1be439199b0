/*
 * Title-screen banner carousel built on RollListAdviser. It records the scroll view's start
 * position and shows the arrow buttons only when there are two or more banners. It advances one
 * banner every 300 Update frames. Each Update also turns scrolling off for a single banner and
 * recomputes target from the scroll x, so ImageMove steps from the banner in view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TitleBannerRollListAdviser : RollListAdviser
{
	#region Public/Protect Members

	private int moveTime;
	public float stockScrollWidth;
	public GameObject BannerRightButton;
	public GameObject BannerLeftButton;

	private UIScrollView uiScrollView;

	public List<BannerTitleBase> banners = new List<BannerTitleBase>();
	#endregion

	#region Properties

	public float defaultHeight
	{
		get;
		private set;
	}

	#endregion

	#region Unity Events

	public override void Awake()
	{
		base.Awake();
		defaultHeight = scrollView.localPosition.y;
		moveTime = 0;
	}

	public override void Start()
	{
		base.Start();
		this.Initialize(0);
		this.stockScrollWidth = scrollView.localPosition.x;
		this.uiScrollView = scrollView.GetComponent<UIScrollView>();

		BannerRightButton.SetActive(banners.Count > 1);
		BannerLeftButton.SetActive(banners.Count > 1);
	}

	public void Update()
	{
		if (banners.Count > 1)
		{
			// 5秒ごとに移動
			this.moveTime++;
			if (this.moveTime >= 300)
			{
				this.ImageMove(1);
				this.moveTime = 0;
			}
		}

		if (max < 1)
		{
			return;
		}

		if (uiScrollView != null && uiScrollView.enabled)
		{
			if (banners.Count < 2)
			{
				uiScrollView.enabled = false;
			}
		}

		// With itemSize 500, scroll x -1000 and max 3, result is -2, num is -2, and target is 2.
		// At x -1500, num is 0 and target is 0.
		double result = Math.Round(scrollView.localPosition.x / itemSize, 2);
		int num = (int) result % max;
		target = Mathf.Abs(num <= 0 ? num : num - banners.Count);

	}
	#endregion

	#region Public/Protect Methods

	/// <summary>画像を変更する</summary>
	public void ImageMove(int _dir)
	{
		// Wraps past either end the same way as the home carousel: with max 3, index 2 plus 1
		// becomes 0.
		int t = this.target;
		t += _dir;
		//無限ループ
		if (t >= this.max)
		{
			t = 0;
		}
		else if (t < 0)
		{
			t = this.max - 1;
		}

		this.SetCenterChild(t);
	}
	#endregion

	public void OnBannerRightButton()
	{
		// Arrow presses also restart the auto-advance count, so an automatic move does not follow
		// right after.
		ImageMove(1);
		moveTime = 0;
	}

	public void OnBannerLeftButton()
	{
		ImageMove(-1);
		moveTime = 0;
	}
}
