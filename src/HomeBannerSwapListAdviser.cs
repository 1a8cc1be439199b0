/*
 * Drives a banner carousel on a single swapView transform. Dragging moves the view sideways, and a
 * release past ±100 local units steps one banner forward or back. FixedUpdate also steps forward
 * on its own after 300 idle fixed steps when more than one banner exists. Each change is a
 * two-stage tween: the view slides out to swapTo (or swapToRight), then ReturnBannarTweenMove
 * shows only the target banner and slides back from swapTo to swapFrom. Initialize must run first,
 * since it sets max and the tween end points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Easing;

public class HomeBannerSwapListAdviser : MonoBehaviour
{

	#region Public/Protect Members

	/// <summary>
	/// Width of one banner step in local units; Initialize derives swapTo as -itemSize and
	/// swapToRight as 2 * itemSize, so 640 gives -640 and 1280.
	/// </summary>
	public float itemSize;
	public UIPanel panel;
	public Transform swapView;
	public int current;
	/// <summary>
	/// Index of the banner to show; SetCenterChild sets it and ImageMove uses it as the base for
	/// the next step.
	/// </summary>
	public int target;

	protected UIScrollView scrollViewScript;
	protected InputManager input;
	private UIOperator uiOperator;
	private TweenPosition twnPosition;
	public List<BannerEventHomeBase> bannerHomes = new List<BannerEventHomeBase>();

	/// <summary>
	/// Counts FixedUpdate steps since the last move; ImageMove and dragging reset it to 0.
	/// </summary>
	private int moveTime;
	#endregion

	#region Private Members

	protected bool mPressed; // プレス中
	protected Vector3 swapTo;
	protected Vector3 swapToRight;
	protected Vector3 swapFrom;
	/// <summary>
	/// Holds the finished callback that SetTweenMove added, so that a later tween started without a
	/// callback can remove it again.
	/// </summary>
	protected EventDelegate evDelegate; // callBacks削除用

	#endregion


	public GameObject leftButton;
	public GameObject rightButton;

	#region Properties

	/// <summary>
	/// Set by Initialize to the child count of swapView and used as the wrap bound for target.
	/// </summary>
	public int max { get; protected set; }

	public float positionValue { get; protected set; }

	public float positionRate { get; protected set; }


	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	#endregion

	#region Unity Events

	public void Awake()
	{

		if (!InputManager.getInstance)
		{
			InputManager.Create();
		}
		input = InputManager.getInstance;
		mPressed = false;
	}

	/// <summary>
	/// Starts a slide to _setIndex after recording max and the three tween positions that every
	/// later move reads.
	/// </summary>
	public void Initialize(int _setIndex = 0)
	{

		// 最後尾の数
		max = swapView.childCount;
		swapTo = new Vector3(-1  * itemSize, 0);
		swapToRight = new Vector3(itemSize * 2, 0);
		swapFrom = Vector3.zero;

		SetCenterChild(_setIndex);

		mPressed = false;
	}

	public void SetCenterChild(int _setIndex = 0, bool rightOut = false)
	{
		// An empty swapView leaves target unchanged and starts no tween.
		if (swapView.childCount < 1)
		{
			return;
		}
		target = _setIndex;
		mPressed = false;

		// rightOut picks where the view slides out to: swapTo on the left by default, swapToRight
		// when stepping back a banner.
		if (!rightOut)
		{
			SetBannarTweenMove();
		}
		else
		{
			SetBannarTweenMoveRight();
		}
	}

	/// <summary>
	/// Hides every banner but the target and starts uiOperator's close. uiOperator is assigned only
	/// in SetBannarMove, and target must be a valid index into bannerHomes here.
	/// </summary>
	public void ReturnBannarMove()
	{
		foreach (var item in bannerHomes)
		{
			item.gameObject.SetActive(false);
		}
		bannerHomes[target].gameObject.SetActive(true);
		StartCoroutine(uiOperator.Close(null));
	}

	public void Start()
	{
		Initialize(0);
	}

	public void FixedUpdate()
	{
		if (max < 1)
		{
			return;
		}
		if (mPressed)
		{
			return;
		}

		// The idle counter only advances while the position tween is inactive, so it pauses during
		// a slide; twnPosition exists once SetCenterChild has run with at least one child.
		if (bannerHomes.Count > 1)
		{
			if (!twnPosition.isActiveAndEnabled)
			{
				moveTime++;
				// 一定時間で自動スワイプ
				if (moveTime >= 300)
				{
					ImageMove(1);
					moveTime = 0;
				}
			}
		}
	}

	/// <summary>画像を変更する</summary>
	public void ImageMove(int _dir, bool rightOut = false)
	{

		moveTime = 0;
		// Wraps one step past either end: with max 3, target 2 plus 1 becomes 0, and target 0
		// minus 1 becomes 2.
		int t = target;
		t += _dir;
		//無限ループ
		if (t >= max)
		{
			t = 0;
		}
		else if (t < 0)
		{
			t = max - 1;
		}

		SetCenterChild(t, rightOut);
	}

	// リストの items を子から検索して削除
	public void ResetListItems()
	{
		if (swapView)
		{
			foreach (Transform item in swapView.transform)
			{
				Destroy(item.gameObject);
			}
		}
	}

	// タワー戦誘導バナー 移動ハンドル
	public void SetBannarMove(Vector3 from, Vector3 to, Action _disableCallBack = null)
	{
		// Reuses a UIOperator already on swapView and adds one only when none is found, then sets
		// 0.1 s circular easing for both directions.
		if (uiOperator == null)
		{
			uiOperator = swapView.gameObject.GetComponent<UIOperator>();
		}
		if (uiOperator == null)
		{
			uiOperator = swapView.gameObject.AddComponent<UIOperator>();
		}
		uiOperator.animeTimeIn = 0.1f;
		uiOperator.animeTimeOut = 0.1f;
		uiOperator.equationsIn = Easing.Equations.CircEaseIn;
		uiOperator.equationsOut = Easing.Equations.CircEaseOut;
		uiOperator.Initialize(UIOperator.eAnime.Slide, from, to, null, _disableCallBack);
		uiOperator.Open();
	}

	public void SetBannarTweenMove()
	{
		SetTweenMove(swapView.transform.localPosition, swapTo, ReturnBannarTweenMove);
	}
	public void SetBannarTweenMoveRight()
	{
		SetTweenMove(swapView.transform.localPosition, swapToRight, ReturnBannarTweenMove);
	}

	/// <summary>
	/// Runs when the slide-out finishes: shows only the target banner, then tweens back from swapTo
	/// to the rest position. The target banner is re-enabled whenever the list holds it.
	/// </summary>
	public void ReturnBannarTweenMove()
	{
		foreach (var item in bannerHomes)
		{
			if (item != null)
			{
				item.gameObject.SetActive(false);
			}

		}
		if (bannerHomes.Count > target)
		{
			if (bannerHomes[target] != null)
			{
				bannerHomes[target].gameObject.SetActive(true);
			}	
		}
		SetTweenMove(swapTo, swapFrom);
	}

	public void SetTweenMove(Vector2 from, Vector2 to, EventDelegate.Callback finishedCallBack = null)
	{
		// TweenPosition.Begin starts the tween on swapView; from and to are then set explicitly so
		// the slide starts at the given point rather than the current one.
		twnPosition = TweenPosition.Begin(swapView.gameObject, 0.1f, to);
		twnPosition.from = new Vector3(from.x,from.y);
		twnPosition.to = new Vector3(to.x, to.y);
		twnPosition.PlayForward();
		// With a callback the finished listener is replaced and stored. Without one, the stored
		// listener is removed, so the slide back to swapFrom does not call ReturnBannarTweenMove
		// again and restart the cycle.
		if (finishedCallBack != null)
		{
			evDelegate = EventDelegate.Set(twnPosition.onFinished, finishedCallBack);
		}
		else
		{
			twnPosition.RemoveOnFinished(evDelegate);
		}
	}
	#endregion

	#region UICallbacks

	public void OnPress(bool isDown)
	{
		if (max < 1)
		{
			return;
		}
		mPressed = isDown;

		if (!mPressed)
		{
			var pos=swapView.transform.localPosition;
			// Released more than 100 units left, the view advances one banner; more than 100
			// right, it goes back one and slides out to the right; in between, it snaps back to
			// swapFrom.
			if (pos.x < -100)
			{
				this.ImageMove(1);

			}
			else if (swapView.transform.localPosition.x > 100)
			{
				this.ImageMove(-1, true);
			}
			else
			{
				SetTweenMove(swapView.transform.localPosition, swapFrom);
			}
		}
	}

	public void OnDrag(Vector2 delta)
	{
		this.Drag();
	}

	public void Drag()
	{
		// Only moves while pressed, and resets the idle counter so auto-advance cannot fire
		// mid-drag.
		if (!mPressed) return;
		this.moveTime = 0;

		// Uses the touch's total delta since the press began, added to swapFrom, so each frame
		// sets an absolute position instead of summing per-frame deltas.
		Vector3 stockPos = UICamera.currentTouch.totalDelta;
		Vector3 pos = new Vector3(this.swapFrom.x + stockPos.x, this.swapFrom.y, this.swapFrom.z);
		if (pos.x != this.swapFrom.x)
		{
			swapView.transform.localPosition = pos;
		}
	}
	#endregion
}
