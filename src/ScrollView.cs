/*
 * Holds scroll state for a vertical list, with offset y kept between 0 and height, the scrollable
 * extent. Drags move y directly and flicks set a velocity that decays in Update. A touch on the
 * right side instead starts bar mode, where y follows the touch along the scrollbar track. Update
 * writes y to every target's localPosition, counts travelled distance for sound ticks and counts
 * down the bar-mode delay. StartTouch must open each gesture, because it chooses between drag and
 * bar mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollView
{
	private const float 	DISTANCE_SOUND	= 25;
	private const float 	BAR_ENABLE_RANGE= 40;
	private const float 	BAR_BASE_POS_Y	= 260;

    public float			viewTop;
	public float			viewHeight;
	public float 			height;
	public float 			prevY;
	public float 			y;
	public float 			vy;
	public float 			barOffset;
	public float 			barHeightOffset;

	public bool 			isLoop;
	public int 				loopTop;
	public int 				loopHeight;

	public bool dragEnable;

	public List<Transform> 	targetList = new List<Transform>();
    public Transform        target { get { return targetList[0]; } }
	public float 			ticky;
	public float 			delay;
	public bool				BarActive {get;set;}
	private bool			isBarDelay = false;
	private int				waitFrame = 0;
	private Vector3			cacheStartMousePos = Vector3.zero;
	private const int		DELAY_FRAME =10;
	
	/// <summary>
	/// A negative height is stored as 0, so isEnable is false and Move and Scroll do nothing.
	/// </summary>
	public ScrollView(Transform target, float viewTop, float viewHeight, float height, float y, float barOffset = 0)
	{
		targetList.Add(target);
		this.viewTop = viewTop;
		this.viewHeight = viewHeight;
		this.height = Mathf.Max(height, 0);
		this.y = this.prevY = y;
		this.barOffset = barOffset;

		ticky = y;
		vy = 0;
		isLoop = false;
		BarActive = false;
		this.isBarDelay = false;
		this.waitFrame = 0;
	}

	public void BarDisable()
	{
		BarActive = false;
		this.isBarDelay = false;
		this.waitFrame = 0;
	}

	public void AddFollow(params Transform[] targets)
	{
		foreach(Transform transform in targets)
		{
			if(transform != null)
			{
				targetList.Add(transform);
			}
		}
	}

	public void Update()
	{
		y += vy;
		// Velocity keeps 80 percent per frame: vy 10 gives steps of 10, 8, 6.4 and so on.
		vy *= 0.8f;

		height = Mathf.Max(0, height);
		y = Mathf.Clamp(y, 0, height);

		if (isLoop)
		{
            foreach (Transform transform in targetList)
            {
                // Loop mode wraps the offset: loopTop 0, loopHeight 100 and y 250 place targets at
                // 50.
                transform.localPosition = new Vector3(0, loopTop + ((Mathf.FloorToInt(y) - loopTop) % loopHeight), 0);
            }
        }
		else
		{
            foreach (Transform transform in targetList)
            {
                transform.localPosition = new Vector3(0, y, 0);
            }
        }

        UpdateSe();

		this.prevY			= this.y;

		// After DELAY_FRAME updates, bar mode switches on and y jumps to the touch point cached in
		// StartTouch.
		if(this.isBarDelay)
		{
			this.waitFrame --;
			if(this.waitFrame <= 0)
			{
				this.isBarDelay	= false;
				this.BarActive	= true;
				this.BarMove(cacheStartMousePos, 0f);
			}
		}
	}
	
	public void StartTouch(IVirtualResolution vr, Vector2 mousePosition)
	{
		this.BarDisable();

		Vector3	pos	= ((Vector3)vr.TransformToVirtual(this.target.transform.parent.position)).FlipY();
		// The touch counts only if it lies between the parent's flipped virtual y and that y plus
		// viewHeight.
		bool	viewRange		= (pos.y + this.viewHeight >= mousePosition.y) && (pos.y < mousePosition.y);
		// SP: 左スワイプでメニューが出るため、ここで右側かチェックを行う。
		bool	hitFlag	= viewRange && mousePosition.x > 600f;


		this.dragEnable= viewRange && !hitFlag;
		// A touch in range and left of x 600 drags, and one to the right waits for bar mode.
		this.isBarDelay = (viewRange)?  hitFlag : false ;
		if(this.isBarDelay)
		{
			this.waitFrame = DELAY_FRAME;
			if(vr is VirtualResolution)
			{
				VirtualResolution res = vr as VirtualResolution;
				if(this.cacheVr != res) this.cacheVr = res;
			}
			this.cacheStartMousePos = mousePosition;
		}

		this.ResetDelay();
	}

	public void Move(Vector3 mousePosition, float dy)
	{
		if(!this.isEnable) return;

		if(!this.BarActive && !this.isBarDelay)
		{
			this.Move(dy);
			return;
		}

		this.BarMove(mousePosition, dy);
	}

	private void Move(float dy)
	{
		y -= dy;
	}

	VirtualResolution cacheVr = null;
	private void BarMove(Vector3 mousePosition, float dy)
	{
		// ドラッグによるゴミ挿入を防ぐ
		if(this.isBarDelay)
		{
			// During the delay a zero move is ignored, while a real move zeroes waitFrame so the
			// next Update turns bar mode on.
			if(0f == dy) return;
			if(this.waitFrame > 0) this.waitFrame = 0;
		}

		// マウスがバーと同じ高さを指している前提
		float g	= mousePosition.y - (BAR_BASE_POS_Y - this.top);

		// The thumb length is the track size times the visible fraction.
		float	size		= this.size * (this.end - this.start);
		// Centers the thumb on the touch, as a fraction from 0 to 1: size 400, thumb 200, g 250
		// gives 0.75. A thumb filling size gives 0.
		float	range		= this.size - size;
		float	origPos 	= (range > 0f) ? Mathf.Clamp(g - size * 0.5f, 0f, range) / range : 0f;
		
		// The fraction maps onto the scroll extent, so 0.75 with height 600 gives y 450.
		y	= this.height * origPos;
	}
	
	public void Scroll(float dy)
	{
		if(!this.isEnable) return;
		if(!this.dragEnable && !this.BarActive && !this.isBarDelay) return;

		// A flick during bar mode or its delay ends bar mode instead of adding velocity.
		if(this.BarActive || this.isBarDelay)
		{
			this.BarDisable();
			return;
		}

		vy = dy;
	}

    private void UpdateSe()
    {
        // Moves under 0.2 per frame are ignored, and a sound plays once 25 units accumulate and
        // the delay has elapsed.
        float distance	= Mathf.Abs(y - prevY);
		if (distance < 0.2f) return;

        ticky += distance;
		delay -= Time.deltaTime;
		if (delay > 0) return;
		if (ticky < DISTANCE_SOUND) return;

        PlaySe();
    }

    private void ResetSe()
    {
        ResetTicky();
        SetSeDelay();
    }

    private void ResetTicky()
    {
        ticky = 0;
    }

    private void ResetDelay()
    {
        delay = 0;
    }

    private void SetSeDelay()
    {
    }

    private void PlaySe()
    {
        // Playing resets the accumulated distance so the next tick needs another 25 units.
        ResetSe();
    }

    public bool isEnable
	{
		get { return height > 0; }
	}

	public int repeatCount
	{
		// The count is whole loops past loopTop: y 250, loopTop 0 and loopHeight 100 give 2.
		get { return (Mathf.FloorToInt(y) - loopTop) / loopHeight; }
	}
	
	public float start
	{
		// Fractions are of content plus view: y 0, height 600 and view 400 give start 0 and end
		// 0.4.
		get { return y / (height + viewHeight); }
	}
	
	public float end
	{
		get { return (y + viewHeight) / (height + viewHeight); }
	}

	public float top
	{
		get { return this.viewTop + this.barOffset; }
	}

	public float size
	{
		// Track length for the bar: view height plus barHeightOffset.
		get { return this.viewHeight + this.barHeightOffset; }
	}
}
