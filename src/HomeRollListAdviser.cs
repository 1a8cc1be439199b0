/*
 * Home roll list that tracks which tile is centered and keeps the scroll snapped to it. Awake
 * records the scroll view's starting height, and Start centers on item 0. SetIListItem gives each
 * tile its index and this adviser, then recenters on the reel index stored by UIManager. Each
 * LateUpdate works out target from the scroll position, snaps back when nothing is dragging or
 * springing, and tells the tutorial cursor whether the target tile is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeRollListAdviser : RollListAdviser
{
	// ===================================================
	public List<HomeListItem> homeListItems = new List<HomeListItem>();

	public float angle = 60;

	public float defaultHeight { get; private set;}

	public bool isInitialize { get; private set; }

	public Transform homeScroll;
    public float stockScrollWidth;

	public Transform[] homeRings;
    public GameObject sceneHome;
	public const float range = 450f;

	public override void Awake ()
	{
		base.Awake ();
		defaultHeight = scrollView.localPosition.y;
        homeScroll = transform;
    }

    // Use this for initialization
    public override void Start ()
	{
        base.Start();
        Initialize(0);
        stockScrollWidth = scrollView.localPosition.x;
    }

	bool isSet;
	public void SetIListItem ()
	{
		for (int i = 0; i < homeListItems.Count; i++)
		{
			var index = i % homeListItems.Count;
			var childObj = homeListItems [i];
			childObj.index = index;
            childObj.rollListAdviser = this;
        }

        Initialize(SingleObject<UIManager>.instance.getHomeReelButtonIndex);
        stockScrollWidth = scrollView.localPosition.x;

        isInitialize = true;
	}
    
    public void ResetPosition()
    {
        if (springPanel != null)
        {
            springPanel.enabled = false;
        }

        Vector3 position = panel.transform.localPosition;
        Vector2 clip = panel.clipOffset;
        
        clip.x = 0 * itemSize;
        
        position.x = -clip.x;
        
        panel.clipOffset = clip;
        
        panel.transform.localPosition = position;
        
        for (int i = 0; i < homeListItems.Count; i++)
        {
            homeListItems[i].transform.localPosition = new Vector3(i * itemSize, 0);
            
            homeListItems[i].transform.gameObject.SetActive(true);
        }
        if (scrollViewScript != null)
        {
            scrollViewScript.InvalidateBounds();
        }
        centerOnChild.CenterOn(homeListItems[0].transform);
        
        if (panel.onClipMove != null)
        {
            panel.onClipMove(panel);
        }

        target = 0;
    }
    
    public void LateUpdate ()
	{
		if (!isSet)
		{
			// Wired once, on the first LateUpdate. A drag sets isScrollDrag and the end of
			// centering clears it, so snapping waits until a drag has settled.
			scrollViewScript.onDragStarted = () => { isScrollDrag = true; };
			scrollViewScript.centerOnChild.onFinished = () => { isScrollDrag = false; };
			SetCenterChild (0);
			isSet = true;
		}

		float z;
		var pos = scrollView.localPosition;
		z = Mathf.Round (pos.x / itemSize);
		int itemNo = ((int)z) % max;
		// Example with itemSize 450 and five items (max 5): x = -900 gives z = -2 and target 2,
		// while x = 900 gives itemNo 2 and target |2 - 5| = 3, so both directions map into 0 to 4.
		target = Mathf.Abs (itemNo <= 0 ? itemNo : itemNo - homeListItems.Count);

		if (!scrollViewScript.isDragging && !(springPanel.isActiveAndEnabled) && !isScrollDrag)
		{
			if (scrollView.localPosition.x != springPanel.target.x)
			{
				SetCenterChild (target);
			}
		}

        if (SingleObject<ExternalData>.instance.isNowTutorialPlay)
        {
			SingleObject<TutorialManager>.instance.ChangeCursorHome(homeListItems[target].isOn);
        }
	}

	bool isScrollDrag;

	public void ImageMove (int _dir)
	{
		int value = target;

		value += _dir;

		// Wraps at both ends: stepping +1 from the last item goes to 0, and stepping -1 from 0
		// goes to max - 1.
		if (value >= max)
		{
			value = 0;

		}
		else if (value < 0)
		{
			value = max - 1;
		}

		SetCenterChild (value);
	}
}
