/*
 * Sorts a friend list in place by the chosen key and returns the same list. Each SortType selects
 * one comparer passed to List.Sort, and types without a case fall back to CompareById. A
 * descending order is made by reversing the ascending result afterwards.
 */
using System.Collections.Generic;

public partial class InfiniteScrollFriendListItem
{
    public partial class Friend
    {
        /// <summary>
        /// リストを指定条件でソートします (InfiniteScrollItemUnitList.UnitListData.SortList と同じ形)
        /// </summary>
        public static List<Friend> SortList(List<Friend> _friends, SortType _type, SortOrder _order)
        {
            if (_friends == null)
            {
                // A null list is returned as it came, with no sort and no reverse.
                return _friends;
            }

            switch (_type)
            {
                case SortType.Attribute:    _friends.Sort(CompareByAttr1); break;
                case SortType.SubAttribute: _friends.Sort(CompareByAttr2); break;
                case SortType.Level:        _friends.Sort(CompareByLevel); break;
                case SortType.Hp:           _friends.Sort(CompareByHp); break;
                case SortType.Attack:       _friends.Sort(CompareByAtk); break;
                case SortType.Reach:        _friends.Sort(CompareByReach); break;
                case SortType.Rare:         _friends.Sort(CompareByRare); break;
                case SortType.Cost:         _friends.Sort(CompareByCost); break;
                case SortType.Luck:         _friends.Sort(CompareByLuck); break;
                case SortType.Plus:         _friends.Sort(CompareByPlus); break;
                case SortType.Favorite:     _friends.Sort(CompareByFavorite); break;
                case SortType.LastPlay:
                // LastPlay and TAG_UNIQUE share the last-play comparer.
                case SortType.TAG_UNIQUE:   _friends.Sort(CompareByLastPlay); break;
                case SortType.ExLimit:      _friends.Sort(CompareByExLimit); break;
                case SortType.Affiliation:  _friends.Sort(CompareByAffiliation); break;
                case SortType.L_Hp:         _friends.Sort(CompareByLeagueHp); break;
                case SortType.L_Attack:     _friends.Sort(CompareByLeagueAtk); break;
                case SortType.L_Speed:      _friends.Sort(CompareByLeagueSpeed); break;
                case SortType.L_Reach:      _friends.Sort(CompareByLeagueReach); break;
                case SortType.L_Plus:       _friends.Sort(CompareByLeaguePlus); break;
                // それ以外は受け取った順
                default:                    _friends.Sort(CompareById); break;
            }

            //降順なら逆順に
            if (_order == SortOrder.down)
            {
                // Descending is the ascending result reversed, so the order among equal keys is
                // reversed too.
                _friends.Reverse();
            }

            // The caller's list itself is modified, and the return value is that same instance.
            return _friends;
        }
    }
}
