/*
 * Runs the gacha detail carousel through a small state machine. Playing advances to the next page
 * on a timer, Reset reinitializes the list and drops to Stop on the next Update, and Stop leaves
 * the view alone. Presses and drags pause the timer, and a mostly vertical drag is handed to the
 * outer scroller so the page can still scroll. Page dots are built in Start and follow the index
 * computed from the x position.
 */
using UnityEngine;

/**
 * ガシャ詳細画面スクロールビュークラス.
 */
public class GashaDetailRollListAdviser : RollListAdviser
{
	public float defaultHeight {get; private set;}
	public GameObject			pageSymbol;
	public System.Collections.Generic.List<UISprite> images;
	public GameObject			leftArrow;
	public GameObject			rightArrow;
	public UIScrollView scroller;
	
	public enum RollState {
		None,
		Stop,
		Playing, 
		Reset
	}

	private bool scrollFlagV;
	private bool scrollFlagH;
	private int moveTime;
	private float moveTimeF;

	private bool isHold;
	private RollState rollState;

	public override void Awake()
	{
		base.Awake();
		defaultHeight = scrollView.localPosition.y;
		if(!InputManager.getInstance)
		{
			InputManager.Create();
		}
	}
	
	public void ResetImages(int _current)
	{
		foreach(UISprite img in images)
		{
			img.spriteName = "slide_paging_02_off";
		}
		images [_current].spriteName = "slide_paging_02_on";
	}

	public override void Start ()
	{
		base.Start();
		
		Initialize (0);

		GameObject symbolOb = pageSymbol.transform.GetChild(0).gameObject;
		images.Add(symbolOb.GetComponent<UISprite>());
		for(int i = 0; i < this.max - 1; ++i)
		{
			UISprite img = UnityEngine.Object.Instantiate(symbolOb).GetComponent<UISprite>();
			Transform tra = img.transform;
			tra.parent = pageSymbol.transform;
			tra.localScale = Vector3.one;
			images.Add(img);
		}
		pageSymbol.GetComponent<UIGrid> ().Reposition ();

		// With one item or none, the horizontal scroll and both arrows are turned off.
		if(max <= 1)
		{
			scrollViewScript.enabled = false;
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		}

		// リセットしておく
		ResetMoveTime();
		ResetImages(0);

		// 再生状態に
		SetRollState(RollState.Playing);
	}

	public void SetRollState(RollState _state)
	{
		switch(_state)
		{
		case RollState.Stop:
			break;
		case RollState.Playing:
			break;
		case RollState.Reset:
			// Reset calls Initialize(0) again to return to the first item, and it restarts the
			// timer.
			Initialize(0);
			ResetMoveTime();
			break;
		}
		this.rollState = _state;
	}

	public void Update()
	{
		// During a tutorial the state machine is paused, but the page dots below still follow
		// manual scrolling.
		if(!ed.isNowTutorialPlay)
		{
			switch(rollState)
			{
			case RollState.Playing:
				this.PlayUpdate();
				break;
			case RollState.Reset:
				SetRollState(RollState.Stop);
				break;
			}
		}
		if(this.springPanel.isActiveAndEnabled)
		{
			// ターゲットを求めるのに計算が必要である
			double localPosX = 0;
			localPosX = System.Math.Round (this.scrollView.localPosition.x / this.itemSize, 1);
			
			// Rounded to one decimal here. For example, with three items and itemSize 200, x of
			// -400 gives target 2, and x of 200 gives position 1 and also target 2.
			int position = (int)localPosX % this.max;
			// 1段しかスクロールしていない場合は値が逆になるので、符号が逆になった場合、そこから適切なターゲットを取ってくるという計算が必要
			this.target = position <= 0 ? Mathf.Abs (position) : Mathf.Abs (position - this.max);

			ResetImages(target);
		}
	}
	public void PlayUpdate()
	{
		if(max > 1)		// オートスクロールは画像リストが複数ある場合のみ有効
		{
			// Auto-roll pauses while a drag direction is locked or a finger is down.
			if(!scrollFlagV && !scrollFlagH && !isHold)
			{
				moveTime++;
				moveTimeF += Time.deltaTime;
				// Either the frame count or the elapsed time can trigger the move. At a target
				// frame rate of 60 the time limit is 8 seconds, so the roll still advances on
				// schedule if frames drop.
				if(moveTime >= 480 || moveTimeF >= 480f / Application.targetFrameRate)
				{
					ImageMove(1);
					ResetMoveTime();
				}
			}
		}
	}

	public void SetPlay(bool isPlay)
	{
		if(isPlay)
		{
			SetRollState(RollState.Playing);
		}
		else
		{
			// Stopping goes through Reset, which jumps back to the first item.
			SetRollState(RollState.Reset);
		}
	}

	public void ImageMove(int _dir)
	{
		int t = target;
		t += _dir;
		if (t >= max)
		{
			t = 0;
		}
		else if (t < 0)
		{
			t = max - 1;
		}
		
		this.SetCenterChild (t);
	}

	public void OnDrag(Vector2 delta)
	{
		if(scroller != null)
		{
			if(!scrollFlagH)
			{
				// Once total vertical movement exceeds 32, the horizontal scroll view is switched
				// off and further drags go to the outer scroller.
				if(Mathf.Abs (UICamera.currentTouch.totalDelta.y) > 32)
				{
					scrollFlagV = true;
					scrollViewScript.enabled = false;
					springPanel.enabled = true;
				}
				if(scrollFlagV)	scroller.Drag();
			}
			// A horizontal lock set first keeps the vertical check above from taking over for the
			// rest of that touch.
			if(!scrollFlagV && Mathf.Abs (UICamera.currentTouch.totalDelta.x) > 32)
			{
				scrollFlagH = true;
			}
		}
	}

	private void SetHold(bool isHold)
	{
		this.isHold = isHold;
		ResetMoveTime();
	}

	public void ResetMoveTime()
	{
		moveTime = 0;
		moveTimeF = 0;
	}
	
	public void OnPress(bool isDown)
	{
		if(max > 1)
		{
			// Each press or release clears both direction locks and re-enables horizontal
			// scrolling, so a lock lasts for one touch.
			SetHold(isDown);
			this.scrollFlagV = false;
			this.scrollFlagH = false;
			scrollViewScript.enabled = true;
			if(scroller != null) scroller.Press(isDown);
		}
	}
}
