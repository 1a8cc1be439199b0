/*
 * Forwards Initialize to its scroll list and exposes that list as a connect-skill list, or as null
 * when it is another type.
 */
using UnityEngine;

public class InfiniteScrollBattleCharaDetailList : MonoBehaviour
{
	public InfiniteScrollBattleCharaDetailListBase scrollList;

	public InfiniteScrollBattleCharaDetailConnectSkillList infiniteScrollCommonConnectSkillList {
		get {
			return this.scrollList as InfiniteScrollBattleCharaDetailConnectSkillList;
		}
	}
	public void Initialize()
	{
		this.scrollList.Initialize();
	}
}
