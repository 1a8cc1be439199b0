/*
 * Scrolls the home banners automatically. Update counts frames and calls ImageMove(1) every 300
 * frames when there is more than one banner. It also works out the current target index from the
 * scroll view's x position. Scrolling by the user is turned off when there are fewer than two
 * banners. ImageMove wraps the index into the range 0 to max-1 and centres that child.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Roll list adviser.
/// </summary>
public class HomeBannerRollListAdviser : RollListAdviser
{
    /// <summary>
    /// The counter is based on frames, so the real interval depends on the frame rate.
    /// </summary>
    private int moveTime = 0;
    public float stockScrollWidth;
    public float defaultHeight { get; private set; }
    UIScrollView uiScrollView;

    public List<BannerHomeBase> bannerHomes = new	List<BannerHomeBase>();

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Records the scroll view's starting y position.
        defaultHeight = scrollView.localPosition.y;
        moveTime = 0;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public override void Start()
    {
        base.Start();

        Initialize(0);

        stockScrollWidth = scrollView.localPosition.x;
        uiScrollView = scrollView.GetComponent<UIScrollView>();
    }

    public void Update()
    {
        if (bannerHomes.Count > 1)
        {
            moveTime += 1;

            // 300 frames is about 5 seconds at 60 frames per second.
            if (moveTime >= 300)
            {
                ImageMove(1);
                moveTime = 0;
            }
        }

        if (max < 1)
        {
            return;
        }
        else
        {
            if (uiScrollView != null && uiScrollView.enabled == true && bannerHomes.Count < 2)
            {
                uiScrollView.enabled = false;
            }

            List<Net.BannerData> banners = ed.GetDivisionBannsers(GameConfig.BannerType.Home);
            double shard;

            {
                var curPos = scrollView.localPosition;
                // The scroll position is turned into an item count rounded to two decimals. For
                // example, x -250 with itemSize 100 gives -2.5.
                shard = System.Math.Round(curPos.x / itemSize, 2);
            }
            int count = (int)shard % max;
            // An integer count of zero or below is made positive directly. A positive count is
            // reduced by the number of banners first; for example, 1 with 4 banners gives 3.
            target = Mathf.Abs(count <= 0 ? count : count - banners.Count);
        }
    }

    /// <summary>
    /// Images the move.
    /// </summary>
    /// <param name="_dir">_dir.</param>
    public void ImageMove(int _dir)
    {
        int count = target;
        count += _dir;

        // Wraps around at both ends. For example, with max 4, a target of 3 plus 1 becomes 0, and
        // 0 minus 1 becomes 3.
        if (count >= max)
        {
            count = 0;
        }
        else if (count < 0)
        {
            count = max - 1;
        }

        SetCenterChild(count);
    }
}
