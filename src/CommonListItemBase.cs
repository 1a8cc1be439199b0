/*
 * Abstract base for list rows, each filling itself from a data record in SetItem.
 */
using UnityEngine;

public abstract class CommonListItemBase : LanguageUtil
{
	public abstract void Awake();
	public abstract void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase dataBase);
}
