/*
 * Defines one row of the friend or mail scroll list, together with the data entries it shows. On
 * Awake the row clones friendPrefab beneath itself and keeps the FriendListItem found there, which
 * then receives friend or mail data through SetFriendData or SetMailData. The nested Friend class
 * holds the position fields the scroll list uses, comparison methods that each order by one stat
 * and settle ties through a shared fallback, and FilterList. A click records the selected friend,
 * then opens a detail page, the mail detail scene or the solo setup scene, depending on the play
 * mode and list type.
 */
using UnityEngine;

/// <summary>
/// 無限リストのアイテムサンプル
/// </summary>
public partial class InfiniteScrollFriendListItem : InfiniteScrollItemBase {

    #region variable

    /// <summary>
    /// Set by InfiniteScrollFriendList.SetItem when the row is cloned.
    /// </summary>
    [SerializeField]
    public InfiniteScrollFriendList scrollList;
    /// <summary>
    /// アイテム１個の表示
    /// </summary>
    [SerializeField]
    public GameObject friendPrefab;
	/// <summary>
	/// Only one of friend and mail is filled for a row, by the SetItem overload that created it.
	/// </summary>
	[SerializeField]
	public Friend friend;
    [SerializeField]
    public Mail mail;

    /// <summary>
    /// Found in Awake; SetFriendData and SetMailData pass their data to it.
    /// </summary>
    FriendListItem item;
    Transform m_transform;

    #region class
    [System.Serializable]
    public partial class Friend
    {
        /// <summary>
        /// Position in the displayed list; the scroll list matches existing rows to indices by this
        /// value.
        /// </summary>
        public int listNo;
        public int index;
        public uint albumId;
        public Net.FriendData friendData;
        /// <summary>
        /// When no unit is given, albumId falls back to the list position, so an entry built at
        /// position 4 without a unit gets albumId 4.
        /// </summary>
        public Friend(int _listNo, int _index, Unit _unit, Net.FriendData _friendData)
        {
            listNo = _listNo;
            index = _index;
            albumId = _unit == null ? (uint)_listNo : _unit.albumId;
            friendData = _friendData;
        }

        /// <summary>
        /// 比較メソッド
        /// 基本ソートキー指定がないときはこのメソッドを使用
        /// </summary>
        /// <param name="a">InfiniteScrollFriendListItemの内容</param>
        /// <param name="b">比較対象データ</param>
        /// <returns>1=下 -1=上 0=同じ</returns>
        private static int CompareSortUnitLv(Friend a, Friend b)
        {
            // Shared tie-break. Entries with the same albumId go higher level first, then higher
            // ability_count; otherwise they sort by ascending albumId. With albumIds 5 and 3 the
            // result is 2, so the entry with 3 comes first.
            if (a.albumId == b.albumId)
            {
                return a.friendData.chara_level != b.friendData.chara_level ? (int)(b.friendData.chara_level - a.friendData.chara_level)
                                                                            : (int)(b.friendData.ability_count - a.friendData.ability_count);
            }
            else
            {
                return (int)(a.albumId - b.albumId);
            }
        }

        /// <summary>
        /// Ascending listNo, which restores the order in which the entries were built.
        /// </summary>
        public static int CompareById(Friend a, Friend b)
        {
            return (int)(a.listNo - b.listNo);
        }

        /// <summary>
        /// Ascending unit attr; equal attrs fall back to CompareSortUnitLv. The comparers that look
        /// up units get them from the ExternalData singleton rather than from a field.
        /// </summary>
        public static int CompareByAttr1(Friend a, Friend b)
        {
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.attr - unitB.attr;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// Positive when a has the higher level, so lower levels come first; an equal level defers
        /// to CompareSortUnitLv.
        /// </summary>
        public static int CompareByLevel(Friend a, Friend b)
        {
            var result = a.friendData.chara_level - b.friendData.GetCharaData().chara_level;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return (int)result;
        }

        /// <summary>
        /// hp
        /// </summary>
        public static int CompareByHp(Friend a, Friend b)
        {
            // Both stats are taken at each friend's own chara_level, so the same unit at two
            // levels compares by its levelled HP.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetHp(a.friendData.chara_level) - unitB.GetHp(b.friendData.chara_level);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 攻撃力
        /// </summary>
        public static int CompareByAtk(Friend a, Friend b)
        {
            // Ascending attack, taken at each friend's chara_level.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetAtk(a.friendData.chara_level) - unitB.GetAtk(b.friendData.chara_level);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 射程
        /// </summary>
        public static int CompareByReach(Friend a, Friend b)
        {
            // Range takes no level here, so two copies of the same unit always tie and fall to
            // CompareSortUnitLv.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetRange() - unitB.GetRange();
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }
        
        /// <summary>
        /// レアリティ
        /// </summary>
        public static int CompareByRare(Friend a, Friend b)
        {
            // Ascending rarity of the unit.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.rare - unitB.rare;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// コスト
        /// </summary>
        public static int CompareByCost(Friend a, Friend b)
        {
            // Cost comes from GetCostWithAbility with the whole friend data, not from the unit
            // alone.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetCostWithAbility(a.friendData) - unitB.GetCostWithAbility(b.friendData);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// ラック数
        /// </summary>
        public static int CompareByLuck(Friend a, Friend b)
        {
            // Ascending luck, read from the friend data without a unit lookup.
            var result = a.friendData.luck - b.friendData.luck;
            if (result == 0)
            {
                return CompareSortUnitLv(a, b);
            }

            return (int)result;
        }

        /// <summary>
        /// プラス値
        /// </summary>
        public static int CompareByPlus(Friend a, Friend b)
        {
            // Sums plus_a, plus_d and plus_s. The unsigned difference wraps when a's sum is
            // smaller, and the int cast turns it back into a negative: 10 - 12 gives 4294967294,
            // which casts to -2.
            uint aPlusPow = a.friendData.plus_a + a.friendData.plus_d + a.friendData.plus_s;
            uint bPlusPow = b.friendData.plus_a + b.friendData.plus_d + b.friendData.plus_s;

            var result = aPlusPow - bPlusPow;
            if (result == 0)
            {
                return CompareSortUnitLv(a, b);
            }
            return (int)result;
        }

        /// <summary>
        /// お気に入り順
        /// </summary>
        public static int CompareByFavorite(Friend a, Friend b)
        {
            // Ascending favorite_flag; equal flags use the shared tie-break.
            var result = (int)(a.friendData.favorite_flag - b.friendData.favorite_flag);
            if (result == 0)
            {
                return CompareSortUnitLv(a, b);
            }
            return result;
        }


        /// <summary>
        /// 最終ログイン順
        /// </summary>
        public static int CompareByLastPlay(Friend a, Friend b)
        {
            // Subtracts a's access time from b's, so the more recent login comes first: a at 2000
            // and b at 1000 give -1000, and a sorts ahead.
            int result = TimeUtility.GetUnixTime(b.friendData.last_access_date) - TimeUtility.GetUnixTime(a.friendData.last_access_date);
            if (result == 0)
            {
                return CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// Ascending exlimit_count. Unlike the others, a tie goes to last-access order rather than
        /// to CompareSortUnitLv.
        /// </summary>
        public static int CompareByExLimit(Friend a, Friend b)
        {
            if ((int)(a.friendData.exlimit_count - b.friendData.exlimit_count) == 0)
            {
                return CompareByLastPlay(a, b);
            }
            return (int)(a.friendData.exlimit_count - b.friendData.exlimit_count);
        }

        /// <summary>
        /// 所属順
        /// </summary>
        public static int CompareByAffiliation(Friend a, Friend b)
        {
            // Descending by primary chara type, since a's type is subtracted from b's: types 2 and
            // 5 give 3, so the unit with 5 comes first. On a tie it walks the later types from
            // index 1 up to unitA's charaTypeCount and returns the first difference, or 0.
            var gm = SingleObject<ExternalData>.instance;
            // 所属順
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = (int)(unitB.charaTypes[0] - unitA.charaTypes[0]);
            // When both primary types are 0, a unit that is not a battle unit goes last. This
            // check comes before the result, so it wins even when the types tie. If neither is a
            // battle unit, the later types decide.
            if (unitA.charaTypes[0] == 0u &&
                unitB.charaTypes[0] == 0u)
            {
                if (!unitA.IsBattleUnit() && unitB.IsBattleUnit())
                    return 1;
                if (!unitB.IsBattleUnit() && unitA.IsBattleUnit())
                    return -1;
            }
            if (result == 0)
            {
                for (int i = 1; i < unitA.charaTypeCount; ++i)
                {
                    result = (int)(unitB.charaTypes[i] - unitA.charaTypes[i]);
                    if (result != 0) break;
                }
            }
            return result;
        }


        /// <summary>
        /// 限界突破ごとのHP
        /// </summary>
        public static int CompareByLeagueHp(Friend a, Friend b)
        {
            // Same as CompareByHp, but uses GetLeagueHp at each friend's level.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetLeagueHp(a.friendData.chara_level) - unitB.GetLeagueHp(b.friendData.chara_level);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 限界突破ごとの攻撃力
        /// </summary>
        public static int CompareByLeagueAtk(Friend a, Friend b)
        {
            // Same as CompareByAtk, but uses GetLeagueAtk at each friend's level.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetLeagueAtk(a.friendData.chara_level) - unitB.GetLeagueAtk(b.friendData.chara_level);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 限界突破ごとの射程
        /// </summary>
        public static int CompareByLeagueReach(Friend a, Friend b)
        {
            // Range comes from GetLeagueRange, which takes no level.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetLeagueRange() - unitB.GetLeagueRange();
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 移動速度
        /// </summary>
        public static int CompareByLeagueSpeed(Friend a, Friend b)
        {
            // Ascending speed, taken at each friend's level.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.GetSpeed(a.friendData.chara_level) - unitB.GetSpeed(b.friendData.chara_level);
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// 限界突破ごとのプラス値
        /// </summary>
        public static int CompareByLeaguePlus(Friend a, Friend b)
        {
            // Like CompareByPlus but also adds plus_sp; the same wrap and cast applies, so sums 7
            // and 9 give -2.
            uint aPlusPow = a.friendData.plus_a + a.friendData.plus_d + a.friendData.plus_s + a.friendData.plus_sp;
            uint bPlusPow = b.friendData.plus_a + b.friendData.plus_d + b.friendData.plus_s + b.friendData.plus_sp;

            var result = aPlusPow - bPlusPow;
            if (result == 0)
            {
                return CompareSortUnitLv(a, b);
            }
            return (int)result;
        }

        /// <summary>
        /// 属性2
        /// </summary>
        public static int CompareByAttr2(Friend a, Friend b)
        {
            // Ascending secondary attribute.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.attr2 - unitB.attr2;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// タイプ
        /// </summary>
        public static int CompareByType(Friend a, Friend b)
        {
            // Ascending unit type.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.type - unitB.type;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// タイプ2
        /// </summary>
        public static int CompareByType2(Friend a, Friend b)
        {
            // Ascending secondary type.
            var gm = SingleObject<ExternalData>.instance;
            Unit unitA = gm.GetUnit(a.friendData.chara_id);
            Unit unitB = gm.GetUnit(b.friendData.chara_id);
            int result = unitA.type2 - unitB.type2;
            if (result == 0)
            {
                return InfiniteScrollFriendListItem.Friend.CompareSortUnitLv(a, b);
            }
            return result;
        }

        /// <summary>
        /// リストを指定条件でフィルタリングします
        /// </summary>
        public static System.Collections.Generic.List<Friend> FilterList(System.Collections.Generic.List<Friend> _friends, 
            UnitFilter _filter)
        {
            // A null list or null filter returns the input list itself, unchanged. Otherwise a new
            // list keeps, in their original order, the entries for which IsMeets holds; an empty
            // input gives an empty new list.
            if (_friends == null || _filter == null)
                return _friends;

            System.Collections.Generic.List<Friend> filterList = new System.Collections.Generic.List<Friend>();

            foreach (var d in _friends)
            {
                if (_filter.IsMeets(d))
                {
                    filterList.Add(d);
                }
            }

            return filterList;
        }
    }
    /// <summary>
    /// Mail entry; listNo and index are its position in the mail dictionary's enumeration when it
    /// was built.
    /// </summary>
    [System.Serializable]
    public class Mail
    {
        public int listNo;
        public int index;
        public Net.MailData mailData;
        public Mail(int _listNo, int _index, Net.MailData _mailData)
        {
            listNo = _listNo;
            index = _index;
            mailData = _mailData;
        }
    }
    #endregion

    #endregion
    #region variable method
    /// <summary>
    /// The clone is parented here and then given unit scale and zero local position, so it sits
    /// exactly on the row. GetComponentInChildren searches this object before its children, so the
    /// FriendListItem comes from the new clone unless this object carries one itself.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_transform = transform;
        var go = GameObject.Instantiate(friendPrefab) as GameObject;
        var tra = go.transform;
        tra.parent = m_transform;
        tra.localScale = Vector3.one;
        tra.localPosition = Vector3.zero;
        item = GetComponentInChildren<FriendListItem>();
    }

    /// <summary>
    /// Needs Awake to have run and friend to be set, as SetItem does before calling it; _units go
    /// straight to SetFriendState.
    /// </summary>
    public void SetFriendData(params Unit[] _units)
    {
        item.SetFriendState(friend.friendData, _units);
    }
    /// <summary>
    /// Mail counterpart of SetFriendData; needs mail to be set.
    /// </summary>
    public void SetMailData()
    {
        item.SetMailState(mail.mailData);
    }
    
    public const float LIST_ITEM_MARGIN = 140.0f;
    public override void Update()
    {
        base.Update();
    }

#region button event
    /// <summary>
    /// Stores the selection in ExternalData, records the player through AddNewFriend and plays the
    /// select sound before branching. Outside solo mode, the friend list type chooses which detail
    /// page opens and the CommonTips.TipsStringType value set with it; a type not listed does
    /// nothing more. In solo mode the friend is stored as the user's friend data and the solo
    /// setting scene loads.
    /// </summary>
    public void OnClickSelectFriend()
    {
        ed.selectPlayerId = friend.friendData.player_id;
        ed.selectFriendData = friend.friendData;

        ed.userInfo.AddNewFriend(ed.selectPlayerId);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        ExternalData.MissionPlayMode missionPlayMode = ed.GetMissionPlayMode();
        if (missionPlayMode != ExternalData.MissionPlayMode.Solo){
            var mpb = sm.GetNowSceneCache();

            switch(ed.friendListType)
            {
                case ExternalData.FriendListType.Accept:
                    mpb.friendPageManager.OpenFriendDetail(friend.friendData, FriendPageManager.PageFriendDetail.From.AcceptList);
                    CommonTips.TipsStringType = 1;
                    break;

                case ExternalData.FriendListType.List:
                case ExternalData.FriendListType.FriendInviteMailList:
                    mpb.friendPageManager.OpenFriendDetail(friend.friendData, FriendPageManager.PageFriendDetail.From.FriendList);
                    CommonTips.TipsStringType = 0;
                    break;

                case ExternalData.FriendListType.Request:
				case ExternalData.FriendListType.ResultFriendRequest:
                    mpb.friendPageManager.OpenFriendDetail(friend.friendData, FriendPageManager.PageFriendDetail.From.RequestList);
                    CommonTips.TipsStringType = 3;
                    break;
				// Mail rows store their mail as the selection and load the mail detail scene
				// instead of opening a friend page.
				case ExternalData.FriendListType.MailBox:
                    ed.SetSelectMailData(this.mail.mailData);
					sm.LoadScene(SceneList.SceneMailBox, TransitMode.MailBox_MailDetail);
					break;
            }
        }
        else
        {
            ed.userInfo.friendData = friend.friendData;
            ed.isMemberChangeConnectSkillAnimFlag = true;
            sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting);
        }
    }
#endregion
#endregion
}
