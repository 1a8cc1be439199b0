/*
 * Drives a looping, horizontally scrolled list of mission-team items. The panel's clip offset
 * divided by itemSize gives a slot index, which is wrapped modulo the team count to pick the
 * current team. Initialize and ResetAllItems lay out the panel and children around the current
 * team and flag a full refresh. Update then, each frame, reports scroll start and stop through the
 * item callback, switches the current team when the view settles on another team, and reassigns
 * each item's team. ResetPosition and SetScrollViewY only store values consumed later by Update or
 * ResetAllItems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LocationRollListAdviser : RollListAdviser {

    public float defaultWidth { get; private set; }
    /// <summary>
    /// ロールしているか取得
    /// </summary>
    public bool isRollListStatic {
        // isPrevStatic turns true as soon as the clip offset changes and false after it stays
        // unchanged for two frames, so true here means the list is moving.
        get { return this.isPrevStatic; }
    }

    [HideInInspector]
    public float rate;          //10の何倍か

    [HideInInspector]
    public bool isInit;

    /// <summary>
    /// Set by ResetPosition; the next Update resets the drag amount once and clears it.
    /// </summary>
    private bool isReset;
    /// <summary>
    /// Forces the next Update to reassign every item's team once, even if the team did not change.
    /// </summary>
    private bool isAllItemsReset;   //全項目更新
    /// <summary>
    /// The panel y that ResetAllItems applies when it repositions the panel.
    /// </summary>
    private float scrollViewY;

    public override void Awake()
    {
        base.Awake();

        // Holds the scroll view's starting local x position.
        this.defaultWidth = this.scrollView.localPosition.x;

        this.rate = (float)this.ed.getPvPTeamCount / this.itemSize;
    }
    private void OnEnable()
    {
        this.isInit = false;
    }

    #region ロール終了コールバック用

    private bool isPrevStatic;  //ロール移動状態確認
    /// <summary>
    /// Clip-offset x from the last frame in which the list moved.
    /// </summary>
    private float scrollPrevOffset;

    /// <summary>
    /// Consecutive unchanged frames, counted up to 2; reaching 2 reports the stop.
    /// </summary>
    private int scrollStopCount;

    #endregion

    /// <summary>
    /// ロールリスト初期化
    /// </summary>
    public override void Initialize(int _setIndex = 0)
    {
        this.max = this.contents.childCount;

        // Layout runs before initFlag is set, so Update never sees children in their old
        // positions.
        ResetAllItems();

        this.initFlag = true;
    }

    public void SetPanelWidgetsAreStatic(bool _static)
    {
        this.panel.widgetsAreStatic = _static;
    }

    /// <summary>
    /// スクロールビューの位置を設定
    /// </summary>
    /// <param name="_setIndex"></param>
    public override void SetCenterChild(int _setIndex = 0)
    {
        if (this.contents.childCount < 1)
        {
            return;
        }

        // Wraps negative indices, e.g. -1 with 5 children gives -1, then 4.
        int index = _setIndex % this.contents.childCount;
        if (index < 0) index += this.contents.childCount;

        this.centerOnChild.CenterOn(this.contents.GetChild(index));
    }

    /// <summary>
    /// スクロールビュー中央のアイテムインデックスを取得
    /// </summary>
    public int GetCenterItemIndex()
    {
        Vector2 offset = this.panel.clipOffset;
        // Rounded to one decimal, then truncated toward zero by the int cast: offset -250 with
        // itemSize 100 gives -2.5, then -2, which with 5 children wraps to 3.
        double offsetIndex = System.Math.Round(offset.x / this.itemSize, 1);

        int index = (int)offsetIndex % this.contents.childCount;
        if (index < 0) index += this.contents.childCount;
        return index;
    }

    private System.Action<bool> setItemCallback;

    /// <summary>
    /// アイテム再設定返却関数
    /// </summary>
    public void SetItemCallback(System.Action<bool> callback)
    {
        this.setItemCallback = callback;
    }

    public void ExecuteItemCallback(bool isStatic)
    {
        if (this.setItemCallback != null)
        {
            this.setItemCallback(isStatic);
        }
    }

    public int GetDeckIndex()
    {
        int deckCount = this.ed.userInfo.playerData.u_chara_team_mission.Count;

        Vector2 offset = this.panel.clipOffset;
        double offsetIndex = System.Math.Round(offset.x / this.itemSize, 1);

        double currentOffset = this.ed.getCurrentMissionTeamNo - 1;
        if (offsetIndex < 0)
        {
            currentOffset = -((deckCount - currentOffset) % deckCount);
        }

        // Wraps by team count rather than child count: offsetIndex 4.0 with 3 teams gives team
        // index 1.
        int deckIndex = (int)offsetIndex % deckCount;
        if (deckIndex < 0) deckIndex += deckCount;

        return deckIndex;
    }

    // Update is called once per frame
    public void Update ()
    {
        if (!this.initFlag)
        {
            return;
        }

        // Nothing runs without a SceneManager or during a scene transition.
        if (SingleObject<SceneManager>.isInstance)
        {
            if (SingleObject<SceneManager>.instance.isTransiting)
            {
                return;
            }
        }
        else
        {
            return;
        }

        List<LocationListItem> itemList = new List<LocationListItem>();
        for(int i=0; i<this.contents.childCount; i++)
        {
            LocationListItem item = this.contents.GetChild(i).GetComponent<LocationListItem>();
            if (item != null)
            {
                itemList.Add(item);
            }
        }

        if (Mathf.Approximately(this.scrollPrevOffset, panel.clipOffset.x))
        {
            // The stop callback fires once per stop; further unchanged frames do nothing until
            // movement resets the count.
            if (this.scrollStopCount < 2)
            {
                if ((++this.scrollStopCount) >= 2)
                {
                    if (this.isPrevStatic)
                    {
                        this.isPrevStatic = false;
                        ExecuteItemCallback(false);
                    }
                }
            }
        }
        else
        {
            // The move callback fires only on the first changed frame of a scroll.
            if (!this.isPrevStatic)
            {
                this.isPrevStatic = true;
                ExecuteItemCallback(true);
            }

            this.scrollPrevOffset = panel.clipOffset.x;
            this.scrollStopCount = 0;
        }

        //実際に表示しているItemの順番を把握しておく
        int deckCount = this.ed.userInfo.playerData.u_chara_team_mission.Count;

        Vector2 offset = this.panel.clipOffset;
        double offsetIndex = System.Math.Round(offset.x / this.itemSize, 1);
        // The int division snaps to a multiple of deckCount. With deckCount 3, offsetIndex 5.0
        // gives (int)6 / 3 * 3 = 6.
        double baseIndex = (int)(offsetIndex + (offsetIndex < 0 ? -1 : 1)) / deckCount * deckCount;

        double currentOffset = this.ed.getCurrentMissionTeamNo - 1;
        if (offsetIndex < 0)
        {
            currentOffset = -((deckCount - currentOffset) % deckCount);
        }

        // Continuing with team 2 current (currentOffset 1), 6 + 1 = 7, and |5 - 7| = 2, so the
        // view is on another team.
        bool isChangeDeck = System.Math.Abs(offsetIndex - (baseIndex + currentOffset)) >= 1;

        int deckIndex = (int)offsetIndex % deckCount;
        if (deckIndex < 0) deckIndex += deckCount;

        bool isCurrentDeck = ((this.ed.getCurrentMissionTeamNo - 1) == deckIndex);

        // Reads as (isChangeDeck && !isCurrentDeck) || isAllItemsReset. In the example, deckIndex
        // 5 % 3 = 2 differs from 1, so team 3 becomes current.
        if (isChangeDeck && !isCurrentDeck || isAllItemsReset)
        {
            int deckNo = deckIndex + 1;
            this.ed.SetCurrentMissionTeam(deckNo);

            // Only host setting rebuilds the multiplayer list; the other listed modes only change
            // the team.
            switch ((TransitMode)(int)this.ed.transitParam.to)
            {
                case TransitMode.Location_Top_mission_Host_Setting:         //プレイヤー準備
                    this.ed.InitializeMultiPlayerList();
                    break;
                case TransitMode.Location_Top_mission_Solo_Setting:         //親子マルチ
                case TransitMode.Location_Top_mission_Guest_Setting:        //プレイヤー準備
                case TransitMode.Location_Top_mission_Guest_mode_Setting:   //プレイヤー準備
                    break;
            }

            if (itemList.Count > 0)
            {
                // The item slot at the view centre, wrapped by item count instead of team count.
                int localOffsetIndex = (int)offsetIndex % itemList.Count;
                if (localOffsetIndex < 0) localOffsetIndex += itemList.Count;

                //実際に表示しているItemの順番を把握しておく

                for (int i = 0; i < itemList.Count; i++)
                {
                    int idx = (itemList[i].itemIndex - localOffsetIndex) % itemList.Count;
                    if (idx < 0) idx += itemList.Count;

                    // The last relative slot stands for the item just left of centre, so it is
                    // shifted back by one full item count.
                    int next = idx < itemList.Count - 1 ? 0 : itemList.Count;
                    // With 3 items, 4 teams and deckIndex 2, slots 0, 1, 2 get teams 2, 3 and
                    // (2+2+4-3)%4 = 1.
                    int itemToDeckIndex = (deckIndex + idx + deckCount - next) % deckCount;

                    // Repeated for each item, so the move callback fires once per item and a new
                    // stop needs two more still frames.
                    this.isPrevStatic = true;
                    this.scrollStopCount = 0;
                    ExecuteItemCallback(true);

                    itemList[i].SetItem(itemToDeckIndex);
                }
            }

            this.isAllItemsReset = false;
        }

        if (this.isReset)
        {
            scrollViewScript.SetDragAmount(0, 0, false);
            this.isReset = false;
        }

        // While any item is not yet rendered, the move callback is sent every frame.
        bool rendered = true;
        foreach (LocationListItem item in itemList)
        {
            if (!item.isRendered)
            {
                rendered = false;
                break;
            }
        }

        if (!rendered)
        {
            this.ExecuteItemCallback(true);
        }
    }
    public IEnumerator SetTeamOffsetIndex(System.Action callback)
    {
        // isRollListStatic is true while scrolling, so the team is committed only after the list
        // has stopped.
        while (this.isRollListStatic)
        {
            yield return null;
        }

        int deckCount = this.ed.userInfo.playerData.u_chara_team_mission.Count;

        Vector2 offset = this.panel.clipOffset;
        double offsetIndex = System.Math.Round(offset.x / this.itemSize, 1);

        double currentOffset = this.ed.getCurrentMissionTeamNo - 1;
        if (offsetIndex < 0)
        {
            currentOffset = -((deckCount - currentOffset) % deckCount);
        }

        int deckIndex = (int)offsetIndex % deckCount;
        if (deckIndex < 0) deckIndex += deckCount;

        int teamNo = deckIndex + 1;
        // Team numbers are one-based, so the wrapped index is incremented.
        this.ed.SetCurrentMissionTeam(teamNo);

        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// ロールリストの位置をリセットする
    /// </summary>
    public void ResetPosition()
    {
        this.isReset = true;
    }

    /// <summary>
    /// ロールリストのy座標を設定
    /// </summary>
    public void SetScrollViewY(float y)
    {
        this.scrollViewY = y;
    }

    public void ResetAllItems()
    {
        this.isAllItemsReset = true;

        // Current team as a zero-based slot; the clip offset x becomes slot times itemSize, and
        // the panel x is its negation so content stays aligned.
        int offsetIndex = this.ed.getCurrentMissionTeamNo - 1;

        Vector3 panelPos = this.panel.transform.localPosition;
        Vector2 panelOffset = this.panel.clipOffset;
        panelOffset.x = offsetIndex * this.itemSize;
        panelPos.x = -panelOffset.x;
        panelPos.y = this.scrollViewY;
        this.panel.clipOffset = panelOffset;
        this.panel.transform.localPosition = panelPos;

        int baseIndex = offsetIndex % this.contents.childCount;
        for (int i = 0; i < this.contents.childCount; i++)
        {
            Transform item = this.contents.GetChild(i);
            if (!item.gameObject.activeSelf)
            {
                // Every child is activated so that each one takes part in the layout.
                item.gameObject.SetActive(true);
            }

            int index = (i - baseIndex) % this.contents.childCount;
            if (index < 0) index += this.contents.childCount;

            Vector3 itemPos = item.localPosition;
            // With 4 children and slot 2, children 0 to 3 get relative indices 2, -1, 0 and 1. The
            // last index becomes -1, placing one item left of centre.
            index -= index < this.contents.childCount - 1 ? 0 : this.contents.childCount;
            itemPos.x = panelOffset.x + index * this.itemSize;
            item.localPosition = itemPos;
        }
    }
}
