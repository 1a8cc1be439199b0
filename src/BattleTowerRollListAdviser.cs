/*
 * Wrapping scroll list of team entries that works out the centered item from panel.clipOffset.x
 * measured in units of itemSize. After Initialize sets initFlag, Update keeps btm.currentTeamNo
 * matched to the centered item and relabels the items so their neighbours show the adjacent teams.
 * ResetAllItems snaps the panel to the current team and lays the children out around it.
 * FixAllItems hides every item except the centered one.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleTowerRollListAdviser : RollListAdviser
{
    public float rate;
    [NonSerialized]
    public BattleTowerManager btm;

    public float defaultWidth { get; set; }

    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();
        // Keeps the starting x position of the scroll view.
        defaultWidth = scrollView.localPosition.x;
        rate = 3f / itemSize;
        max = contents.childCount;
    }

    public override void Initialize(int _setIndex = 0)
    {
        // max sets the loop bounds in ResetAllItems and FixAllItems. FixAllItems reads
        // btm.battleTowerListItems across the same range.
        max = contents.childCount;
        ResetAllItems();
        initFlag = true;
    }

    public void Update()
    {
        if (initFlag == false) return;

        UpdateCurrentTeamNo();
    }

    //誰も選択されていないときはisResetをtrueにして呼び出す
    private void UpdateCurrentTeamNo(bool isReset = false)
    {
        int        length = 3;
        double     offsetX;

        // Offset in items, rounded to one decimal. For example, 4.04 * itemSize becomes 4.0.
        offsetX = Math.Round(panel.clipOffset.x / itemSize, 1);
        // The ±1 shift is applied and the result truncated. Integer division then rounds toward
        // zero to a multiple of 3. Example: 4.0 gives 5, then 3. An offset of -1.0 gives -2, then
        // 0.
        double basePosX = ((int)(offsetX + (offsetX < 0 ? -1 : 1)) / length * length);
        double target = (double)(btm.currentTeamNo - 1);
        // For negative offsets the team is mirrored: team index 1 becomes -2 and index 2 becomes
        // -1.
        if (offsetX < 0) target = -((length - target) % length);
        // Example: team 1 with offsetX 4.0 gives basePosX 3 and target 0. The distance is 1, so
        // change is true.
        bool change = Math.Abs(offsetX - (basePosX + target)) >= 1d;

        int index = (int)offsetX % length;
        // Wraps into 0 to 2. For example, -1 becomes 2.
        if (index < 0) index += length;
        // True when the centered index differs from currentTeamNo - 1. With the example above,
        // index 1 differs from 0, so team 2 gets selected.
        bool isSelected = ((btm.currentTeamNo - 1) == index) == false;

        // isReset forces relabelling even when nothing moved.
        if ((change && isSelected) || isReset)
        {
            //表示中心アイテムのitemIndexを計算
            int r = index;
            int selectIndex = r + 1;

            btm.currentTeamNo = (uint)(selectIndex);
            btm.ChangeTeam((uint)selectIndex);

            var items = btm.battleTowerListItems;
            if (items.Count > 0)
            {
                int index2 = (int)offsetX % items.Count;
                if (index2 < 0) index2 += items.Count;

                for (int i = 0; i < items.Count; ++i)
                {
                    // t is the item's slot counted rightward from the centered item. The last slot
                    // (t = Count - 1) is then treated as the left neighbour.
                    int t = (items[i].itemIndex - index2) % items.Count;
                    if (t < 0) t += items.Count;

                    int x = t < items.Count - 1 ? 0 : items.Count;
                    // Example: with r = 1 the labels are 1 at the center, 2 on the right and 0 on
                    // the left.
                    items[i].SetItem(((r + t + length) - x) % length);
                }
            }
        }
    }

    public int GetTeamIndex()
    {
        // Syncs from the current scroll position first, then returns the 0-based team.
        UpdateCurrentTeamNo();
        int selectIndex = (int)btm.currentTeamNo - 1;
        return selectIndex;
    }

    public override void SetCenterChild(int _setIndex = 0)
    {
        if (contents.childCount < 1)
        {
            //リストが存在しない場合
            return;
        }

        //表示中心アイテムのitemIndexを計算
        int r = _setIndex % contents.childCount;
        // Example: with 3 children, -1 centers child 2.
        if (r < 0) r += contents.childCount;
        centerOnChild.CenterOn(contents.GetChild(r));
    }

    public int GetCenterItemIndex()
    {
        double pointer;
        pointer = Math.Round(panel.clipOffset.x / itemSize, 1);
        // Truncates toward zero before wrapping, so 1.9 maps to 1 and -1.0 maps to 2.
        int b = (int)pointer % contents.childCount;
        if (b < 0) b += contents.childCount;
        return b;
    }

    public void ResetAllItems()
    {
        int current = (int)btm.currentTeamNo - 1;

        Vector3 tran = panel.transform.localPosition;
        Vector2 offset = panel.clipOffset;
        // The panel's clip offset and its local position move in opposite directions, which keeps
        // the contents in place on screen while centering the current team.
        offset.x = current * itemSize;
        tran.x = -offset.x;
        panel.clipOffset = offset;
        panel.transform.localPosition = tran;
        int target = current % max;

        //基準点をリロール
        for (int i = 0; i < max; ++i)
        {
            Transform child = contents.GetChild(i);
            if (child.gameObject.activeSelf == false) child.gameObject.SetActive(true);
            int x = (i - target) % max;
            if (x < 0) x += max;
            tran = child.localPosition;
            // Example: with current 0 and max 3, children land at 0, itemSize and -itemSize.
            x -= x < max - 1 ? 0 : max;
            tran.x = offset.x + (x * itemSize);
            child.localPosition = tran;
        }
        // Forces btm and the item labels to match the new layout.
        UpdateCurrentTeamNo(true);
    }

    public void FixAllItems(bool isFix)
    {
        int index = GetCenterItemIndex();//基準点
        for (int i = 0; i < max; ++i)
        {
            BattleTowerListItem child = btm.battleTowerListItems[i];
            if (child.root != null)
            {
                //isFixがfalseならすべて表示、isFixがtrueなら中央オブジェクトのみ表示
                child.root.gameObject.SetActive(isFix == false || child.itemIndex == index);
            }
        }
        // Clears leftover momentum while fixing, so the list does not drift after selection.
        if (isFix && scrollViewScript) scrollViewScript.currentMomentum = Vector3.zero;
    }
}
