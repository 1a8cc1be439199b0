/*
 * Holds one scroll list and forwards Initialize to it; each typed accessor returns null when the
 * list is of another kind.
 */
using UnityEngine;

public class InfiniteScrollCommonList : MonoBehaviour
{

    public InfiniteScrollCommonListBase scrollList;

    public InfiniteScrollCommonTeamConnectSkillList infiniteScrollCommonTeamConnectSkillList { get { return scrollList as InfiniteScrollCommonTeamConnectSkillList; } }
    public InfiniteScrollCommonConnectSkillList infiniteScrollCommonConnectSkillList { get { return scrollList as InfiniteScrollCommonConnectSkillList; } }
    public InfiniteScrollCommonUnitList infiniteScrollCommonUnitList { get { return scrollList as InfiniteScrollCommonUnitList; } }

    public void Initialize()
	{
		scrollList.Initialize();
	}
}
