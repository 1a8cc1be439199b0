/*
 * Drives a scroll bar and knob for an EndlessScroller. Initalize must run first, because Update
 * does nothing until isInit is set. Initalize sizes the bar to the window, scales the knob to the
 * visible fraction of the content, adds a BoxCollider and starts the fades. Each frame, Update
 * turns the table's local y into a ratio and places the knob from it, restarting the fade tweens
 * while the position changes. OnPress and OnDrag go the other way: they turn the touch into a knob
 * position and pass the resulting ratio back to the table. SetPosition keeps the knob between
 * local y 0 and -(window height - knob height).
 */
using UnityEngine;

public class InfiniteScrollBar : MonoBehaviour
{ 
	public UISprite bar;
	public UISprite knob;
	/// <summary>
	/// Index 0 holds the bar's fade tween and index 1 the knob's; both are filled in Initalize, and
	/// either stays null if that component is absent.
	/// </summary>
	TweenAlpha[] mTweenAlphas = new TweenAlpha[2];

	EndlessScroller mTable;

	Vector3 mKnobOffset;
	int mKnobMotionRange;
	float mWindowHeight;

	float mTotalHeight;
	float mAdjustY;
	float mPrevPosY;

	/// <summary>
	/// Set once the fades have been played after movement stops, so Play runs once per rest;
	/// cleared whenever the position changes.
	/// </summary>
	bool mStartedTween = false;
	Vector3 mDragStartPosition;

	int mBarWidth;
	int mKnobWidth;

	bool isInit = false;

	/// <summary>Start.</summary>
	void Start()
	{
		ResetScrollBar();
	}

	public void ResetScrollBar()
	{
		mStartedTween = false;
		foreach (TweenAlpha tweenAlpha in mTweenAlphas)
		{
			if (tweenAlpha != null)
			{
				tweenAlpha.ResetToBeginning();
			}
		}
	}

	public void Initalize(EndlessScroller table, float windowHeight)
	{
		mTable = table;
		mWindowHeight = windowHeight;
		mTotalHeight = table.totalHeight;
		mPrevPosY = 0;

		var ti = this.transform.gameObject.GetComponent<BoxCollider>();
		if (ti == null)
		{
			ti = this.transform.gameObject.AddComponent<BoxCollider>();
		}
		// Four bar widths wide and centred half a window below the origin, the collider spans
		// local y from 0 down to -windowHeight, the same range the knob moves in.
		ti.size = new Vector3(bar.width * 4, mWindowHeight, 1.0f);
		ti.center = new Vector3(0, mWindowHeight / 2 * -1, -100); // DragScrollView の上にあるので Z 値を下げる.

		mTweenAlphas[0] = bar.GetComponent<TweenAlpha>();
		mTweenAlphas[1] = knob.GetComponent<TweenAlpha>();

		// Start fade.
		foreach (TweenAlpha tweenAlpha in mTweenAlphas)
		{
			if (tweenAlpha != null)
			{
				tweenAlpha.Play();
			}
		}
		mStartedTween = false;

		float fHitRatio = 0;
		if (mWindowHeight < mTotalHeight)
		{
			try
			{
				fHitRatio = mWindowHeight / mTotalHeight;
			}
			catch(System.ArithmeticException e) // ArithmeticException(0 除算対策).
			{ 
				fHitRatio = 1.0f;
			}
		}
		else
		{
			fHitRatio = 1.0f;
		}
		
		bar.height = (int)mWindowHeight;
		// The knob scales with the visible fraction: a 400 window over 1600 of content gives a
		// ratio of 0.25 and a 100-high knob, and content no taller than the window gives a
		// full-height knob.
		int knob_height_add = (int)(mWindowHeight * fHitRatio);
		knob_height_add = (knob_height_add >= 10) ? knob_height_add : 10; // knobの高さは10以下にしない.
		knob.height = knob_height_add;

		mKnobOffset = new Vector3( knob.transform.localPosition.x, 1);
		mKnobOffset.y -= 1;
		mBarWidth = bar.width;
		mKnobWidth = knob.width;
		// The knob starts from offset y 0, and Update subtracts ratio × (this range - knob height)
		// from that.
		mKnobMotionRange = (int)mWindowHeight - 2;
		mAdjustY = 0;
		// mAdjustY is the absolute difference between the table's window height and this one, and
		// Update takes it off the scrollable distance.
		if (table.windowHeight < mWindowHeight)
		{
			mAdjustY = mWindowHeight - table.windowHeight;
		}
		else if (table.windowHeight > mWindowHeight)
		{
			mAdjustY = table.windowHeight - mWindowHeight;
		}
		isInit = true;
	}

	void Update()
	{
		if (knob && knob.isValid && (isInit == true) )
		{
			float posCurrent;
			Vector3 pos = mTable.transform.localPosition;
			posCurrent = pos.y;
			// Scrollable distance: with 1600 of content, a 400 window and no adjustment, a table y
			// of 600 gives a ratio of 0.5, and a 100-high knob then goes to -(398 - 100) × 0.5 =
			// -149.
			float totalHeight = mTotalHeight - mWindowHeight - mAdjustY;

			// When both are zero, the ratio would be 0/0, so this frame is skipped.
			if (posCurrent == 0 && totalHeight == 0)
			{
			}
			else
			{
				float posCurrentRatio = posCurrent / totalHeight;
				// 位置が更新されていたらTweenを再生して、位置調整.
				if (mPrevPosY != posCurrentRatio)
				{
					// ここを通ると高速でタッチしてもAlpha値がフェードアウトの 0.0f にならない.
					mStartedTween = false;
					foreach (TweenAlpha tweenAlpha in mTweenAlphas)
					{
						if (tweenAlpha != null)
						{
							tweenAlpha.ResetToBeginning();
						}
					}
					mPrevPosY = posCurrentRatio;

					{
						Vector3 tmp = mKnobOffset;
						int move_range = mKnobMotionRange - knob.height;

						// If the knob already fills the whole motion range, there is nowhere to
						// move it, so its position is left as it is.
						if (move_range != 0)
						{
							tmp.y -= ((mKnobMotionRange - knob.height) * posCurrentRatio);
							knob.transform.localPosition = SetPosition(tmp.x, tmp.y, tmp.z);
						}
					}
				}
				// 位置が更新されていなくて、Alpha が0だったら、フェードイン実行（離せば knob が消えて、触ったら knob 表示）.
				else if (!mStartedTween)
				{
					// Runs once after movement stops: the knob is placed for the final ratio and
					// both fade tweens are played from the start.
					Vector3 tmp = mKnobOffset;
					int move_range = mKnobMotionRange - knob.height;

					if (move_range != 0)
					{
						tmp.y -= ((mKnobMotionRange - knob.height) * posCurrentRatio);
						knob.transform.localPosition = SetPosition(tmp.x, tmp.y, tmp.z);
					}

					foreach (TweenAlpha tweenAlpha in mTweenAlphas)
					{
						if (tweenAlpha != null)
						{
							tweenAlpha.Play();
						}
					}
					mStartedTween = true;
				}
			}
		}
	}

	/** ナブの位置調整.*/
	public void NobPosReset()
	{
		// Runs the same placement logic as the per-frame Update immediately, without waiting for
		// the next frame.
		Update();
	}

	/** ドラッグしたらページスクロール.*/
	public void OnDrag(Vector2 delta)
	{
		// Touch input is ignored unless the table reports isMoving.
		if(mTable.isMoving == false){ return; }

		var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float hit = 0.0f;

		// A distance of 0 returns the ray's origin, and only its world y is used to place the
		// knob.
		Vector3 dragPos = ray.GetPoint(hit);

		knob.transform.position = new Vector3(knob.transform.position.x, dragPos.y, knob.transform.position.z);
		// The knob's local y is shifted by half its height, and SetPosition then clamps it into
		// the track.
		knob.transform.localPosition = SetPosition(knob.transform.localPosition.x,
													knob.transform.localPosition.y + (knob.height / 2), 
													knob.transform.localPosition.z);

		float KnobMaxPosY = (mWindowHeight - knob.height) * -1;
		// For example, a 400 window and a 100 knob give a limit of -300, so a local y of -150
		// sends a ratio of 0.5 to the table.
		float posCurrentRatio = knob.transform.localPosition.y / KnobMaxPosY; // 0 〜 1 の値になる.
		mTable.MovePosition(posCurrentRatio);
	}

	/** @param isDown バーを選択した状態. */
	public void OnPress(bool isDown)
	{
		if (mTable.isMoving == false) { return; }

		if (isDown == true)
		{
			var ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float hitDistance = 0.0f; // 空間位置 プレーンの z が 0 のため.

			mDragStartPosition = ray.GetPoint(hitDistance);
			knob.transform.position = new Vector3(knob.transform.position.x, mDragStartPosition.y, knob.transform.position.z);
			knob.transform.localPosition = SetPosition(knob.transform.localPosition.x,
												knob.transform.localPosition.y + (knob.height / 2), 
												knob.transform.localPosition.z);

			// バーとノブのサイズ変更.
			bar.width = (int)(mBarWidth * 1.25f);
			// While pressed, both widths grow by 1.25×, and on release they go back to the widths
			// saved in Initalize.
			knob.width = (int)(mKnobWidth * 1.25f);

			float KnobMaxPosY = (mWindowHeight - knob.height) * -1;
			float posCurrentRatio = knob.transform.localPosition.y / KnobMaxPosY; // 0 〜 1 の値になる.

			mTable.MovePositionPress(posCurrentRatio, 0.1f);
		}
		else
		{
			// バーとノブのサイズ変更.
			bar.width = mBarWidth;
			knob.width = mKnobWidth;
		}
	}

	/** 座標制限つきのセット */
	private Vector3 SetPosition(float x, float y, float z)
	{
		// This is the lowest allowed local y, for example -300 for a 400 window with a 100 knob; y
		// is clamped into the range from this value to 0.
		float ZMin = (mWindowHeight - knob.height) * -1;

		if (y > 0)
		{
			y = 0;
		}
		if (y < ZMin)
		{
			y = ZMin;
		}

		return new Vector3(x, y, z);
	}
}
