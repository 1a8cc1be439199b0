/// <summary>
/// Fills one row of six unit items for the tower result. InitUnitItems must come first to create
/// the items, then InitIconInUnitItems gives each item its icon. SetUnitIconItems pairs before and
/// after data for one team and returns whether any slot holds a unit. StartEffects,
/// IsRunningEffects and SkipEffects pass on to all six items and do nothing while this object is
/// inactive.
/// </summary>
public class ResultTowerTeamItem : LanguageUtil
{
	public UILabel teamName;

	public UnityEngine.GameObject teamUnitPrefab;
	public UnityEngine.Transform unitGridAnchor;
	public UIGrid unitGrid;

	[UnityEngine.HideInInspector]
	public bool isLevelMaxAll;

	private ResultTowerUnitIconItem[] unitItems;
	private const float unitItemScale = 0.85f;

	public ResultTowerTeamItem()
	{
		unitItems = new ResultTowerUnitIconItem[6];
	}

	public void InitUnitItems()
	{
		for (int i = 0; i < unitItems.Length; i++)
		{
			unitItems[i] = GameObjectExtension.Instantiate<ResultTowerUnitIconItem>(this.teamUnitPrefab, unitGridAnchor);
		}
		unitGrid.Reposition();
	}

	public void InitIconInUnitItems()
	{
		for (int i = 0; i < unitItems.Length; i++)
		{
			unitItems[i].InitItem();		
		}
	}

	public bool SetUnitIconItems(int teamNo)
	{
		Net.CharaData[] oldCharaDatas = new Net.CharaData[6];
		Net.CharaData[] newCharaDatas = new Net.CharaData[6];

        // Team slots lie six in a row in beforeCharas, so team 2 reads entries 12 to 17; an empty
        // entry becomes a blank CharaData.
        for (int i = 0, n = teamNo * 6; i < 6; ++i, ++n)
		{
            oldCharaDatas[i] = (ed.sroadResultData.beforeCharas[n] == null) ? new Net.CharaData() : ed.sroadResultData.beforeCharas[n];
            // The after data is matched by chara_no, and the last match wins; with no match the
            // before data is reused, so no change shows.
            foreach (var newCharaItem in ed.sroadResultData.afterCharas)
            {
                if (newCharaItem.chara_no == oldCharaDatas[i].chara_no)
                {
                    newCharaDatas[i] = newCharaItem;
                }
            }
            if (newCharaDatas[i] == null)
            {
                newCharaDatas[i] = oldCharaDatas[i];
            }

		}

        isLevelMaxAll = true;
        int unitNum = 0;
        for (int i = 0; i < oldCharaDatas.Length; i++)
        {
            unitItems[i].SetItem(oldCharaDatas[i], newCharaDatas[i], unitItemScale);
            // Only slots with a positive id and number count. isLevelMaxAll stays true when every
            // counted unit is at max level, and also when no unit is counted.
            if (oldCharaDatas[i].chara_id > 0 && oldCharaDatas[i].chara_no > 0)
            {
                unitNum++;
                if(!unitItems[i].isLevelMax)
                {
                    isLevelMaxAll = false;
                }
            }
        }
        if (unitNum > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
	}

	public bool StartEffects()
	{
		if (!this.gameObject.activeSelf) return false;

		bool hasExpUp = false;
		foreach (var unitItem in unitItems)
		{
			if (unitItem.StartExpUpEffect()) hasExpUp = true;
		}
		return hasExpUp;
	}

	public bool IsRunningEffects()
	{
		if (!this.gameObject.activeSelf) return false;

		bool isRunning = false;
		foreach (var unitItem in unitItems)
		{
			if (unitItem.isRunningEffect) isRunning = true;;
		}
		return isRunning;
	}

	public void SkipEffects()
	{
		if (!this.gameObject.activeSelf) return;

		foreach (var unitItem in unitItems)
		{
			unitItem.SkipExpUpEffect();
		}
	}
}
