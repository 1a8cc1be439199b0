/*
 * Runs the looping horizontal roll list of league team cards. A few reused cards stand in for
 * ed.leagueTeamCount teams. Update does nothing until Initialize sets initFlag. The first pass
 * after that snaps the panel to ed.currentLeagueTeamNo and lays the cards out. After that, each
 * frame tracks whether the clip offset is moving, works out which team is centered, stores it in
 * ed as a one-based number and reassigns teams to the cards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LeagueBrigadeRollListAdviser : RollListAdviser
{
	public float rate;
	/// <summary>
	/// True while the clip offset changed since the last frame; it turns false after two
	/// consecutive frames without change. Exposed as isRollListStatic.
	/// </summary>
	private bool isPrevStatic = false;
	private float scrollPrevOffset = 0.0f;
	/// <summary>
	/// Counts unchanged frames since the last movement, capped at 2.
	/// </summary>
	private int scrollStopCount = 0;
	/// <summary>
	/// Cleared by Initialize so that the next Update runs ResetAllItems exactly once.
	/// </summary>
	private bool isResetAll = false;

	[SerializeField]
	private UICenterOnChild uiCenterOnChild;	// 中央に寄せる機能
	private Action teamChangeCallback = null;
	[NonSerialized] public ManagerPageBase mpb = null;
	public float defaultWidth { get; set; }

	public bool isRollListStatic
	{
		get { return isPrevStatic; }
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
		
		defaultWidth = scrollView.localPosition.x;
		
		rate = (float)ed.leagueTeamCount / (float)itemSize;
		max = contents.childCount;
	}
	
	public override void Initialize(int _setIndex = 0)
	{
		max = contents.childCount;
		
		isResetAll = false;
		// Only re-arms the list; the actual layout waits for the next Update.
		initFlag = true;
	}

	public void SetTeamChangeCallback(Action callback)
    {
		teamChangeCallback = callback;
    }

	public void Update()
	{
		//リスト初期設定が終わっているか
		if (!initFlag)
		{
			return;
		}

		if(!isResetAll)
		{
			ResetAllItems();
		}
		
		UpdateCurrentTeamNo();
	}

	//ここに来る時点で周回設定は終わっている。
	private void UpdateCurrentTeamNo(bool isReset = false)
	{
		//初期化が終わってない場合は処理を飛ばす。
		if (ed.leagueTeamCount == 0)
		{
			return;
		}

		//移動中
		if (Mathf.Approximately(scrollPrevOffset, panel.clipOffset.x))
		{
			if (scrollStopCount < 2)
			{
				if (++scrollStopCount >= 2)
				{
					if(isPrevStatic)
						{
							isPrevStatic = false;
					}
				}
			}
		}
		else
		{
			if (!isPrevStatic)
            {
                isPrevStatic = true;
            }
			scrollPrevOffset = panel.clipOffset.x;
			scrollStopCount = 0;
		}
		
		int teamCount = ed.leagueTeamCount;
		// Position in item widths, rounded to one decimal, e.g. clip offset 410 with itemSize 200
		// gives 2.0.
		double offset = Math.Round(panel.clipOffset.x / itemSize, 1);
		// Start of the current loop of teams, e.g. teamCount 3: offset 4.0 gives (int)5.0 / 3 * 3
		// = 3, and offset -2.0 gives (int)-3.0 / 3 * 3 = -3.
		double loopOffset = (int)(offset + (offset < 0 ? -1 : 1)) / teamCount * teamCount;
		double currentOffset = ed.currentLeagueTeamNo - 1;
		
		if (offset < 0)
		{
			// On the negative side the current team is counted backwards, e.g. team 2 of 3
			// (currentOffset 1) becomes -(2 % 3) = -2.
			currentOffset = -( ( teamCount - currentOffset ) % teamCount );
		}

		// Moved means the panel is at least one item away from where the stored team sits in this
		// loop, e.g. offset 4.0, loopOffset 3, team 2 gives |4 - 4| = 0, not moved.
		bool isMoved = Math.Abs(offset - (loopOffset + currentOffset)) >= 1;

		// Centered team from the center-on-child target, folded into 0 to teamCount - 1.
		int teamIndex = (int)Math.Round(Math.Round(uiCenterOnChild.GetTargetPos().x, 1) / itemSize) % teamCount; //内部の index
		if (teamIndex < 0)
		{
			teamIndex += teamCount;
		}
		
		// && binds tighter than ||, so isReset alone forces the update.
		if (isMoved && (!(ed.currentLeagueTeamNo - 1 == teamIndex) ) || isReset)
		{
			int teamNo = teamIndex + 1; // 表示上のnoは1base
			ed.SetCurrentLeagueTeamNo(teamNo);
			
			if(teamChangeCallback != null)
			{
				teamChangeCallback();
			}

			List<LeagueBrigadeListItem> listItems = mpb.leaguePageManager.brigadeListItems;
			if (listItems.Count > 0)
			{
				//とりあえず一番左に来ているindex
				int left = (int)Math.Round(Math.Round(uiCenterOnChild.GetTargetPos().x, 1) / itemSize) % listItems.Count;
				if (left < 0)
				{
					left += listItems.Count;
				}

				for (int i = 0; i < listItems.Count; i++)
				{
					// Each card's distance from the left card picks its team. Example with 3
					// cards, left 1, teamIndex 4 and 5 teams: card 1 gets 4, card 2 gets 0, and
					// card 0 (offset 2 = last, so wrap 3) gets (4 + 2 + 5 - 3) % 5 = 3.
					int offsetIndex = (listItems[i].itemIndex - left) % listItems.Count;

					if (offsetIndex < 0)
					{
						offsetIndex += listItems.Count;
					}

					int wrap = offsetIndex < listItems.Count - 1 ? 0 : listItems.Count;
					int itemTeamIndex = (teamIndex + offsetIndex + teamCount - wrap) % teamCount;
					listItems[i].SetItem(itemTeamIndex);
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine; if a spring or drag is in progress it waits a single frame, then reads the offset
	/// once without checking again.
	/// </summary>
	public IEnumerator SetTeamOffsetIndex(Action callback)
	{
		if (springPanel.enabled || isPrevStatic)
		{
			//drag action in progress.
			yield return null;
		}

		int teamCount = ed.leagueTeamCount;
		double offset = Math.Round(panel.clipOffset.x / itemSize, 1);

		// The cast truncates toward zero, e.g. offset -1.0 with 3 teams gives -1, corrected below
		// to 2.
		int teamIndex = (int)( offset % teamCount); //内部の index
		
		if (teamIndex < 0)
		{
			teamIndex += teamCount;
		}
		
		int teamNo = teamIndex + 1; // 表示上のnoは1base
		ed.SetCurrentLeagueTeamNo(teamNo);

		if(callback != null)
		{
			callback();
		}
	}
	
	public int GetTeamIndex()
	{
		//該当表示が一番左にきている時点でcurrentTeamは入ってる
		UpdateCurrentTeamNo();

		//チームの中央index
		int index = ed.currentLeagueTeamNo - 1;
		return index;
	}

	public override void SetCenterChild(int _setIndex = 0)
	{
		if (contents.childCount < 1)
		{
			return;
		}
		
		// Wraps any index onto an existing child, e.g. -1 with 4 children centers child 3.
		int targetIndex = _setIndex % contents.childCount;
		if (targetIndex < 0)
		{
			targetIndex += contents.childCount;
		}
		
		centerOnChild.CenterOn(contents.GetChild(targetIndex));
	}

	/// <summary>
	/// Derives the team from the current clip offset, places every card at an x of item widths
	/// around it, assigns teams, activates the cards and centers the card showing that team.
	/// </summary>
	public void SetCenterTeam(int _setTeamIndex = 0)
	{
		int teamCount = ed.leagueTeamCount;

		double offset = Math.Round(panel.clipOffset.x / itemSize, 1);

		int teamIndex = (int)( offset % teamCount ); //内部の index

		if (teamIndex < 0)
		{
			teamIndex += teamCount;
		}

		int teamNo = teamIndex + 1; // 表示上のnoは1base
		ed.SetCurrentLeagueTeamNo(teamNo);

		List<LeagueBrigadeListItem> listItems = mpb.leaguePageManager.brigadeListItems;
		if (listItems.Count > 0)
		{
			for (int i = 0; i < listItems.Count; i++)
			{
				// Unlike UpdateCurrentTeamNo, card positions here are measured from the team index
				// rather than from the left card.
				int offsetIndex = (listItems[i].itemIndex - teamIndex) % listItems.Count;
				
				if (offsetIndex < 0)
				{
					offsetIndex += listItems.Count;
				}
				
				int wrap = offsetIndex < listItems.Count - 1 ? 0 : listItems.Count;
				int itemTeamIndex = (teamIndex + offsetIndex + teamCount - wrap) % teamCount;

				Vector3 pos = listItems[i].transform.localPosition;
				// Keeps the card beside the center on the near side, e.g. 5 teams, teamIndex 0,
				// card team 4: teamDif 4 >= 4 becomes -1, so the card goes one width left.
				int teamDif = (itemTeamIndex - teamIndex) % teamCount;
				if (teamDif >= teamCount - 1)
				{
					teamDif -= teamCount;
				}
				else if (teamDif <= (teamCount - 1) * -1)
				{
					teamDif += teamCount;
				}
				pos.x = (teamIndex + teamDif) * itemSize;
				listItems[i].transform.localPosition = pos;

				listItems[i].SetItem(itemTeamIndex);
				if (!listItems[i].transform.gameObject.activeSelf)
				{
					listItems[i].transform.gameObject.SetActive(true);
				}
			}

			//中央に寄せる。
			var target = listItems.Find(data => { return data.teamIndex == teamIndex; });
			if (target != null)
			{
				centerOnChild.CenterOn(target.transform);
			}
		}
	}
	
	public int GetCenterItemIndex()
	{
		double offset = Math.Round(panel.clipOffset.x / itemSize, 1);
		// Index of the child under the panel center, wrapped into 0 to childCount - 1.
		int center = (int)offset % contents.childCount;
		
		if (center < 0)
		{
			center += contents.childCount;
		}

		return center;
	}
	
	public void ResetAllItems()
	{
		// Zero-based current team, used as a count of item widths.
		int width = ed.currentLeagueTeamNo - 1;

		Vector3 panelPosition = panel.transform.localPosition;
		Vector2 clipOffset = panel.clipOffset;
		clipOffset.x = width * itemSize;
		// The panel moves opposite to its clip offset so the content stays in view, e.g. team 3
		// with itemSize 200 gives clipOffset 400 and panel x -400.
		panelPosition.x = -clipOffset.x;
		panel.clipOffset = clipOffset;
		panel.transform.localPosition = panelPosition;

		SetCenterTeam(width);
		
		isResetAll = true;
	}

}
