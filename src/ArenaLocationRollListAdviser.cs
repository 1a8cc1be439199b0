/*
 * Turns the horizontal scroll position of the arena team roller into a team number and makes it
 * the current PvP team, invoking the registered callback on each change. Nothing runs during scene
 * transitions or without a SceneManager, and the first Update after enabling only sets isInit.
 */
using UnityEngine;

public class ArenaLocationRollListAdviser : RollListAdviser
{
	public float rate;
	public bool isInit;

	// アイテム１つの移動幅を取る
	public float defaultWidth { get; private set; }

	public override void Awake()
	{
		base.Awake();
		defaultWidth = scrollView.localPosition.x;
		rate = (ed.getPvPTeamCount) / itemSize;
		max = ed.getPvPTeamCount;
	}

	System.Action fihished;

	public void SettingTeamNoFinished(System.Action _callback)
	{
		fihished = _callback;
	}
	
	void OnEnable()
	{
		isInit = false;
	}

    public void Update()
    {
		if (SingleObject<SceneManager>.isInstance == true) {
			if (SingleObject<SceneManager>.instance.isTransiting == true) {
				return;
			}
		}else{
			return;
		}

		if (springPanel.isActiveAndEnabled && isInit) {
			// Example with itemSize 100 and 5 teams: x = -200 gives -2 and team 3; x = 100 gives
			// 1, then 1 - 5 = -4, so team 5.
			double numb = System.Math.Round((double)(scrollView.localPosition.x / itemSize), 1);
            int numbA = (int)numb % max;
            this.target = Mathf.Abs(numbA <= 0 ? numbA : numbA - ed.getPvPTeamCount);
			int getTeamNo = (ed.getCurrentPvPTeamNo - 1);
			if(getTeamNo != this.target){
				int teamNo = this.target + 1;
				ed.SetCurrentPvPTeam(teamNo);
				if(fihished != null){
					fihished();
				}
			}
		}else{
			isInit = true;
		}
	}

	/// <summary>
	/// Returns the zero-based index of the current PvP team; target is refreshed from the scroll
	/// position as a side effect.
	/// </summary>
	public int GetDeckIndex()
	{
			double numb = System.Math.Round((double)(scrollView.localPosition.x / itemSize), 1);
            int numbA = (int)numb % max;
			this.target = Mathf.Abs(numbA <= 0 ? numbA : numbA - ed.getPvPTeamCount);
			int getTeamNo = (ed.getCurrentPvPTeamNo - 1);
			return getTeamNo;
	}
}
