/*
 * Every detail list row must implement Awake and SetItem, which fills the row from its data.
 */
using UnityEngine;

public abstract class BattleCharaDetailListItemBase : LanguageUtil
{
    public abstract void Awake();
    public abstract void SetItem(InfiniteScrollBattleCharaDetailListItemBase.BattleCharaDetailListItemDataBase dataBase);
}
