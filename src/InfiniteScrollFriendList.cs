/*
 * Builds a scrolling NGUI list of friend or mail rows, and creates row objects only for the part
 * of the list in view. Each Initialize overload turns server data into
 * InfiniteScrollFriendListItem.Friend or Mail entries. For friends, CreateFriendList then filters
 * and sorts the entries and puts support characters in front, before laying out the first
 * table.viewCount rows. Update calls UpdateList each frame, which adds rows for indices that
 * scroll into view and reads friends or mails according to ed.friendListType. ListSort and
 * ListFilter rebuild the friend list from friendsOrign, so a friend Initialize call must come
 * first to fill it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollFriendList : InfiniteScrollBase
{
    /// <summary>
    /// Applied in CreateFriendList when it is not null; ListFilter replaces it and rebuilds the
    /// list.
    /// </summary>
    private UnitFilter filter;
    private InfiniteScrollItemBase.SortType sortType;
    private InfiniteScrollItemBase.SortOrder sortOrder;
    /// <summary>
    /// Unfiltered, unsorted entries from the last friend Initialize; ListSort and ListFilter start
    /// again from it, so each new sort or filter works on the full set.
    /// </summary>
    private List<InfiniteScrollFriendListItem.Friend> friendsOrign;
    /// <summary>
    /// Entries in display order; after CreateFriendList, friends[i] is the row with listNo i, which
    /// UpdateList relies on when it indexes by position.
    /// </summary>
    public List<InfiniteScrollFriendListItem.Friend> friends;
    public List<InfiniteScrollFriendListItem.Mail> mails;

    #region interface
    /// <summary>
    /// _type and _order are cast straight to the sort enums, so the ints must match their values.
    /// Each entry gets listNo and index equal to its position in friendList, before any filtering
    /// or sorting.
    /// </summary>
    public void Initialize(List<Net.FriendData> friendList = null, int _type = 0, int _order = 1, UnitFilter _filter = null, ManagerPageBase _mpb = null)
    {
        mpb = _mpb;
        sortType = (InfiniteScrollItemBase.SortType)_type;
        sortOrder = (InfiniteScrollItemBase.SortOrder)_order;
        filter = _filter;

        // Without a prefab no rows can be cloned, so only the settings above are stored and no
        // list is built.
        if (null == listItemPrefab)
        {
            return;
        }

        ResetListItems(false);

        int count = 0;
        friends = new List<InfiniteScrollFriendListItem.Friend>();

        foreach (Net.FriendData data in friendList)
        {
            var unit = ed.GetUnit(data.chara_id);
            InfiniteScrollFriendListItem.Friend item = new InfiniteScrollFriendListItem.Friend(count, count, unit, data);
            friends.Add(item);
            ++count;
        }
        // Both fields refer to the same list object at this point.
        friendsOrign = friends;
        CreateFriendList();
    }
    /// <summary>
    /// Puts support characters ahead of the current friends. An entry is built for each assistant
    /// of ed.stageId whose unit exists with a positive id, but only while mpb.transitMode is one of
    /// the three support top modes. The friends are then renumbered after them, offset by the
    /// number of assistants returned: with 2 assistants and 3 friends, the friends get listNo and
    /// index 2, 3 and 4.
    /// </summary>
    public void SetManagementSupport()
    {
        if (null == mpb)
            return;

        List<InfiniteScrollFriendListItem.Friend> addFrie = new List<InfiniteScrollFriendListItem.Friend>();

        int count = 0;
        int end = 0;
        int max = 0;
        var assChara = ed.GetAssistantChara(ed.stageId);
        max = assChara.Count;
        count = 0;

        for (count = 0; count < max; count++)
        {
            uint charaId = assChara[count].chara_id;
            var unit = mpb.ed.GetUnit(charaId);
            if (unit != null && unit.id > 0)
            {
                if (mpb.transitMode == TransitMode.Friend_Top_Support
                    || mpb.transitMode == TransitMode.Friend_Top_Support_TypeSort
                    || mpb.transitMode == TransitMode.Friend_Top_Support_TypeFilter)
                {
                    AssistantCharacter friendData = assChara[count];
                    Net.FriendData sD = new Net.FriendData(friendData);
                    var addItem = new InfiniteScrollFriendListItem.Friend(count, count, unit, sD);
                    addFrie.Add(addItem);
                }
            }
        }

        end = friends.Count;
        for (count = 0; count < end; count++)
        {
            friends[count].listNo = count + max;
            friends[count].index = count + max;
            addFrie.Add(friends[count]);
        }

        friends = addFrie;
    }
    /// <summary>
    /// Passes the current mission team's vanguards as the units that each row later receives
    /// through SetFriendData.
    /// </summary>
    public void InitializeSupportList(Dictionary<string, Net.FriendData> _friendList, int _type, int _order, ManagerPageBase _mpb, UnitFilter _filter)
    {
        Unit[] _units = ed.getCurrentMissionTeamVanguards;
        Initialize(_friendList, _type, _order, _filter, _mpb, _units);
    }

    /// <summary>
    /// Uses sort type 0 and order 1, no filter and no units.
    /// </summary>
    public void Initialize(Dictionary<string, Net.FriendData> friendList, ManagerPageBase _mpb = null)
    {
        Initialize(friendList, 0, 1, null, _mpb, new Unit[0]);
    }
    /// <summary>
    /// Works like the list overload but reads the dictionary's Values, whose enumeration order sets
    /// the first listNo values, and forwards _units to each row it creates.
    /// </summary>
    public void Initialize(Dictionary<string, Net.FriendData> friendList, int _type, int _order, UnitFilter _filter, ManagerPageBase _mpb = null, params Unit[] _units)
    {
        mpb = _mpb;
        sortType = (InfiniteScrollItemBase.SortType)_type;
        sortOrder = (InfiniteScrollItemBase.SortOrder)_order;
        filter = _filter;

        if (null == listItemPrefab)
        {
            return;
        }

        ResetListItems(false);

        int count = 0;
        friends = new List<InfiniteScrollFriendListItem.Friend>();

        foreach (Net.FriendData data in friendList.Values)
        {
            var unit = ed.GetUnit(data.chara_id);
            InfiniteScrollFriendListItem.Friend item = new InfiniteScrollFriendListItem.Friend(count, count, unit, data);
            friends.Add(item);
            ++count;
        }
        friendsOrign = friends;
        CreateFriendList(_units);
    }
    /// <summary>
    /// Mail rows are neither filtered nor sorted: each mail keeps its enumeration position as
    /// listNo. Only the first table.viewCount rows are cloned here; the rest come through
    /// UpdateList. The sort, filter and mpb fields are left as they were.
    /// </summary>
    public void Initialize(Dictionary<string, Net.MailData> mailList = null)
    {
        if (null == listItemPrefab) {
            return;
        }

        ResetListItems(false);

        // max is set before the loop and bounds both this build and the indices UpdateList will
        // fill.
        max = mailList.Count;

        int count = 0;
        mails = new List<InfiniteScrollFriendListItem.Mail>();

        foreach (Net.MailData data in mailList.Values)
        {
            InfiniteScrollFriendListItem.Mail item = new InfiniteScrollFriendListItem.Mail(count, count, data);
            mails.Add(item);
            ++count;
        }

        for (int i = 0; i < max; ++i)
        {
            if (i >= this.mails.Count)
                break;
            var mail = this.mails[i];

            if (i < this.table.viewCount)
            {
                this.SetItem(mail, i);
            }
        }
        // Uses the same 50 offset and size call as CreateFriendList, so friend and mail lists
        // share one layout.
        this.offsetHeight = 50.0f;
        this.SetItemSizeParameter(max);
    }

    /// <summary>
    /// When the list is empty, max is below 1 and no rows are checked.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (max < 1)
        {
            return;
        }

        UpdateList();
    }

    /// <summary>
    /// Does nothing while the scroll position index from GetIdPos is unchanged. Otherwise it walks
    /// from one row before that position over as many rows as are visible, capped by the rows now
    /// under the table. It clones a row for each index from 0 to max-1 that no existing child
    /// already shows. For example, at position 5 with 8 visible rows it checks indices 4 through
    /// 12.
    /// </summary>
    public override void UpdateList()
    {
        int currentIdPos = this.GetIdPos();
        if (this.beforeIdPos == currentIdPos)
        {
            return;
        }

        beforeIdPos = currentIdPos;

        var all_items = this.table.GetComponentsInChildren<InfiniteScrollFriendListItem>();
        int num = this.table.viewCount >= all_items.Length ? all_items.Length : this.table.viewCount;
        var friendListType = ed.friendListType;
        var currentTeamVan = ed.getCurrentMissionTeamVanguards;
        for (var i = currentIdPos - 1; i < currentIdPos + num; ++i)
        {
            if (i < 0)
            {
                continue;
            }
            if (i > max - 1)
            {
                continue;
            }
            var found = false;
            foreach (var item in all_items)
                if (item.listNo == i)
                    found = true;
            if (found)
                continue;
            // Any list type other than MailBox indexes friends, so the list must have been built
            // for the type that is current.
            if (friendListType != ExternalData.FriendListType.MailBox)
            {
                var data = friends[i];
                SetItem(data, i, currentTeamVan);
            }
            else
            {
                var data = mails[i];
                this.SetItem(data, i);
            }
        }
        base.UpdateList();
    }
    #endregion

    #region private method
    /// <summary>
    /// フレンド一覧リストを作成します
    /// </summary>
    private void CreateFriendList(params Unit[] _units)
    {
        // Expects friends to hold the unfiltered entries. Filtering and sorting run before
        // SetManagementSupport, so support characters end up at the top, outside the sort and the
        // filter, and max counts them.
        ResetListItems(false);

        if (filter != null)
        {
            friends = InfiniteScrollFriendListItem.Friend.FilterList(friends, filter);
        }


        friends = InfiniteScrollFriendListItem.Friend.SortList(friends, sortType, sortOrder);
        SetManagementSupport();

        max = friends.Count;


        for (int i = 0; i < max; i++)
        {
            InfiniteScrollFriendListItem.Friend item = friends[i];
            if (i < table.viewCount)
            {
                SetItem(item, i, _units);
            }
        }
        offsetHeight = 50;
        SetItemSizeParameter(max);
    }

    /// <summary>
    /// 表示する要素を設定します
    /// </summary>
    private void SetItem(InfiniteScrollFriendListItem.Friend _friend, int _listNo, params Unit[] _units)
    {
        // Rows are placed downward from y -30, one step of cellHeight plus cellPadiding per index:
        // with 100 and 10, listNo 3 lands at -30 - 330 = -360. The clone is named after its
        // listNo.
        GameObject cloneObject = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        Vector3 pos = new Vector3(0, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0);
        cloneObject.transform.localPosition = pos;
        cloneObject.name = _listNo.ToString();
        InfiniteScrollFriendListItem item = cloneObject.GetComponent<InfiniteScrollFriendListItem>();

        // A prefab without the row component, or a null entry, leaves no clone behind.
        if (null == item || null == _friend)
        {
            DestroyObject(cloneObject);
            return;
        }
        item.listNo = _listNo;
        item.friend = _friend;
        item.mParentTrans = this.table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;

        // The row's fields are filled first, then the row is refreshed and given its friend data.
        item.UpdateTableItem();
        item.SetFriendData(_units);
    }

    /// <summary>
    /// 表示する要素を設定します
    /// </summary>
    private void SetItem(InfiniteScrollFriendListItem.Mail _mail, int _listNo)
    {
        // Mail version of the friend SetItem, with the same layout; it ends in SetMailData instead
        // of SetFriendData.
        GameObject cloneObject = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        Vector3 pos = new Vector3(0, -30.0f + (_listNo * -(cellHeight + cellPadiding)), 0);
        cloneObject.transform.localPosition = pos;
        cloneObject.name = _listNo.ToString();
        InfiniteScrollFriendListItem item = cloneObject.GetComponent<InfiniteScrollFriendListItem>();

        if (null == item || null == _mail)
        {
            DestroyObject(cloneObject);
            return;
        }
        item.listNo = _listNo;
        item.mail = _mail;
        item.mParentTrans = this.table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;

        item.UpdateTableItem();
        item.SetMailData();
    }
    #endregion

    #region public method

    /// <summary>
    /// リストをソートします
    /// </summary>
    /// <param name="_type">ソートの条件</param>
    public void ListSort(InfiniteScrollItemBase.SortType _type, InfiniteScrollItemBase.SortOrder _order)
    {
        // Returns when neither the sort type nor the order changes. Otherwise it rebuilds from
        // friendsOrign and passes the team vanguards as units, unless the list type is MailBox.
        if (sortType == _type && sortOrder == _order)
        {
            return;
        }

        sortType = _type;
        sortOrder = _order;

        friends.Clear();
        friends = friendsOrign;
        var type = ed.friendListType;
        if (type != ExternalData.FriendListType.MailBox)
        {
            var currentTeamVan = ed.getCurrentMissionTeamVanguards;
            CreateFriendList(currentTeamVan);
        }
        else
        {
            CreateFriendList(new Unit[0]);
        }
    }

    /// <summary>
    /// リストをフィルタリングします
    /// </summary>
    /// <param name="_filter">フィルター</param>
    public void ListFilter(UnitFilter _filter)
    {
        // Nothing is rebuilt when _filter equals the current filter. Otherwise the rebuild follows
        // the same path as ListSort, using the new filter and the current sort.
        if (filter == _filter)
        {
            return;
        }

        filter = _filter;

        friends.Clear();
        friends = friendsOrign;
        var type = ed.friendListType;
        if (type != ExternalData.FriendListType.MailBox)
        {
            var currentTeamVan = ed.getCurrentMissionTeamVanguards;
            CreateFriendList(currentTeamVan);
        }
        else
        {
            CreateFriendList(new Unit[0]);
        }
    }
    #endregion
}
