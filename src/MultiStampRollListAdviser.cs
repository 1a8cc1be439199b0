/*
 * Adds three things to a rolling page list for the multi-stamp view: a page counter label, arrow
 * navigation that wraps around, and a drag filter that passes vertical drags to an outer scroll
 * view. Initialize runs the base setup once. After that, Update keeps the current page index and
 * the "n/max" label in step with the scroll position while the spring panel is moving or isUpdate
 * is set. OnPress clears the direction locks at each touch, and OnDrag sets one of them once the
 * drag passes 32 units.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class MultiStampRollListAdviser : RollListAdviser
{
    public UILabel pageLabel;
    public List<UISprite> images;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public UIScrollView scroller;

    private bool scrollFlagV;
    private bool scrollFlagH;
    private bool isInit;
    public bool isUpdate;

    public float defaultHeight{get; private set;}

    public override void Awake()
    {
        base.Awake();
        // Stores the scroll view's starting y, exposed through defaultHeight.
        defaultHeight = scrollView.localPosition.y;

        if(!InputManager.getInstance)
        {
            InputManager.Create();
        }
    }

    public void ResetLabel(int _current = 0)
    {
        var xpos = scrollView.localPosition.x;
        // stampListPageスクロールバー用ラベル
        double page = System.Math.Round(xpos / itemSize, 1);

        // C# remainder keeps the sign of the position, so a negative remainder maps directly and a
        // positive one is shifted back by max. E.g. itemSize 640, max 5: x -1280 gives index 2
        // ("3/5"), while x 1280 gives rem 2, then 2-5=-3, so index 3 ("4/5").
        int rem = (int)page % max;
        _current = Mathf.Abs(rem <= 0 ? rem : rem - max);

        StringBuilder text = CYSAREX.Utility.getBuilderInstance();
        text.Append(_current + 1);
        text.Append("/");
        text.Append(max);
        pageLabel.text = text.ToString();
    }

    public override void Initialize(int _setIndex = 0)
    {
        if (!isInit)
        {
            // The base Start is called here explicitly and only on the first call, so later
            // Initialize calls leave the list and the label as they are.
            base.Start();
            base.Initialize(0);
            ResetLabel(0);
            isInit = true;
        }
    }

    public void Update()
    {
        if (!isInit) return;

        if (springPanel.isActiveAndEnabled || isUpdate)
        {
            var xpos = scrollView.localPosition.x;
            // stampListPageスクロールバー用ラベル
            double page = System.Math.Round(xpos / itemSize,1);

            int rem = (int)page % max;
            target = Mathf.Abs(rem <= 0 ? rem : rem - max);

            ResetLabel(target);
        }
    }

    public void ImageMove(int _dir)
    {
        int center;
        center = target;

        center += _dir;

        // Wraps in both directions; e.g. max 5, target 4, dir +1 becomes 0, and target 0, dir -1
        // becomes 4.
        if (center >= max)
        {
            center = 0;
        }
        else if (center < 0)
        {
            center = max - 1;
        }

        SetCenterChild(center);
    }

    public void OnDrag(Vector2 delta)
    {
        if (scroller != null)
        {
            if (!scrollFlagH)
            {
                // A vertical movement over 32 units, before any horizontal lock, hands the gesture
                // to the outer scroller: the paging scroll view is disabled and the spring panel
                // enabled.
                if (Mathf.Abs(UICamera.currentTouch.totalDelta.y) > 32f)
                {
                    scrollFlagV = true;
                    scrollViewScript.enabled = false;
                    springPanel.enabled = true;
                }
                if (scrollFlagV)
                {
                    scroller.Drag();
                }
            }
            // A horizontal movement over 32 units first keeps the gesture on the paging list by
            // blocking the vertical branch until the next press.
            if (!scrollFlagV && Mathf.Abs(UICamera.currentTouch.totalDelta.x) > 32f)
            {
                scrollFlagH = true;
            }
        }
    }

    public void OnPress(bool isDown)
    {
        // With max at 1 or less, presses leave the flags, the paging scroll view and the outer
        // scroller untouched.
        if (max > 1)
        {
            scrollFlagV = false;
            scrollFlagH = false;
            scrollViewScript.enabled = true;

            if (scroller != null)
            {
                scroller.Press(isDown);
            }
        }
    }
}
