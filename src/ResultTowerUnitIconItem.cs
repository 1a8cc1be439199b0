/// <summary>
/// Shows one unit's icon with an experience gauge and level-up marks. InitItem creates the icon;
/// SetItem stores the before and after data and sets isLevelUp and isLevelMax; StartExpUpEffect
/// starts the gauge. The gauge calls back ContinueEffect, which either raises beforeCharaData one
/// level and starts the gauge again, or settles it on the after values. In this way the gauge walks
/// through each level gained, while SkipExpUpEffect jumps straight to the after values.
/// </summary>
public class ResultTowerUnitIconItem : LanguageUtil
{
	public UnityEngine.GameObject levelUpObject;
	public UILabel levelUpLabel;
	public UITweener[] levelUpTweens;
	public UnityEngine.GameObject levelUpFixObject;

	public UnityEngine.GameObject expObject;
	public UnitExp expGauge;

	public UnityEngine.Transform unitIconAnchor;
    public UnityEngine.GameObject unitIconBasePrefab;
    public UnityEngine.GameObject unitIconTexturePrefab;
    private UnitIconBase unitIcon;

	private Net.CharaData beforeCharaData, afterCharaData;
	private Unit charaUnit;

	[UnityEngine.HideInInspector]
	public bool isLevelUp;
	[UnityEngine.HideInInspector]
	public bool isLevelMax;
	[UnityEngine.HideInInspector]
	public bool isRunningEffect;


	public void InitItem()
	{
        this.unitIcon = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.unitIconAnchor);
        this.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab, this.unitIcon.transform);
	}

    public void SetItem(Net.CharaData beforeData, Net.CharaData afterData, float itemScale = 1f)
    {
        isRunningEffect = false;

        beforeCharaData = beforeData;
        afterCharaData = afterData;
        this.charaUnit = ed.GetUnit(beforeCharaData.chara_id, GameConfig.BattleMode.Normal);

        this.gameObject.transform.localScale = new UnityEngine.Vector3(itemScale, itemScale);
        levelUpObject.SetActive(false);
        levelUpFixObject.SetActive(false);
        expObject.SetActive(false);

        // A chara_no of 0 is an empty slot: it shows an eject icon with no gauge and no flags.
        if (beforeCharaData.chara_no == 0)
        {
            unitIcon.SetEject(true, -1);
            this.isLevelUp = false;
            this.isLevelMax = false;
        }
        else
        {
            unitIcon.EditUnitData(true, true, false, beforeCharaData, false);
            expObject.SetActive(true);
            this.isLevelUp = afterCharaData.chara_level > beforeCharaData.chara_level;
            this.isLevelMax = beforeCharaData.chara_level >= this.charaUnit.GetMaxLevel(beforeCharaData);
            // A unit at max level, or with no change in experience, shows a full gauge.
            if (this.isLevelMax || beforeCharaData.chara_exp == afterCharaData.chara_exp)
            {
                expGauge.Initialize(1, 1);
            }
        }
	}

	public bool StartExpUpEffect()
	{
		if (beforeCharaData.chara_no == 0) return false;
		// A level up still runs the gauge, even when experience is unchanged or the unit is at
		// max.
		if (beforeCharaData.chara_exp == afterCharaData.chara_exp || this.isLevelMax)
		{
			if (!this.isLevelUp) return false;
		}

		// While levels remain, the gauge fills to this level's need; otherwise it fills to the
		// after experience. From level 5 to 7 it fills level 5, then level 6 from zero, then level
		// 7 from zero up to its chara_exp.
		var maxExp = this.charaUnit.GetExp(this.beforeCharaData.chara_level);
		var terminalExp = (beforeCharaData.chara_level != afterCharaData.chara_level)
							? (int)maxExp : (int)afterCharaData.chara_exp;
		expGauge.ExpStart((int)beforeCharaData.chara_exp, terminalExp, (int)maxExp, ContinueEffect);
		isRunningEffect = true;
		return true;
	}

	public void SkipExpUpEffect()
	{
		if (beforeCharaData.chara_no == 0) return;

		expGauge.Skip();

		// The fixed level-up mark is turned on if it is not already showing.
		if (isLevelUp && !levelUpFixObject.activeSelf)
		{
			levelUpObject.SetActive(true);
			levelUpFixObject.SetActive(true);
		}

		// Later calls then see no difference between before and after.
		this.beforeCharaData.chara_level = this.afterCharaData.chara_level;
		this.beforeCharaData.chara_exp = this.afterCharaData.chara_exp;
		isRunningEffect = false;
	}

	public void ContinueEffect()
	{
		isRunningEffect = false;
		if (beforeCharaData.chara_no == 0) return;

		// beforeCharaData is changed in place here, so each step starts from the level just
		// reached.
		if (beforeCharaData.chara_level < afterCharaData.chara_level)
		{
			StartLevelUpEffect();
			beforeCharaData.chara_level++;
			beforeCharaData.chara_exp = 0;
            unitIcon.LevelUpEditUnitData(true, true, false, beforeCharaData, false, true);
			StartExpUpEffect();
		}
		else
		{
			beforeCharaData.chara_level = afterCharaData.chara_level;
			beforeCharaData.chara_exp = afterCharaData.chara_exp;
            unitIcon.LevelUpEditUnitData(true, true, false, afterCharaData, false, true);
			// Reaching max level makes the gauge full and turns the level-up flag off.
			if (beforeCharaData.chara_level >= this.charaUnit.GetMaxLevel(beforeCharaData))
			{
				this.isLevelUp = false;
				this.isLevelMax = true;
				expGauge.Initialize(1, 1);
			}
			else
			{
				expGauge.Initialize((int)afterCharaData.chara_exp, (int)this.charaUnit.GetExp(this.afterCharaData.chara_level));
			}
			levelUpObject.SetActive(false);
		}
	}

	public bool StartLevelUpEffect()
	{
		if (beforeCharaData.chara_no == 0) return false;
		if (this.beforeCharaData.chara_level == this.afterCharaData.chara_level)
		{
			return false;
		}
		levelUpFixObject.SetActive(true);
		levelUpObject.SetActive(true);
		for (int i = 0; i < levelUpTweens.Length; i++)
		{
			levelUpTweens[i].ResetToBeginning();
			levelUpTweens[i].Play();
		}

		return true;
	}

	/// <summary>
	/// レベルアップ演出終了
	/// </summary>
	/// <param name="resultTowerUnitIcon"></param>
	public void OnLevUpTweenFinished(ResultTowerUnitIconItem resultTowerUnitIcon)
	{
		// The tweens are stopped and the moving mark is hidden, while levelUpFixObject stays on.
		for (int i = 0; i < levelUpTweens.Length; i++)
		{
			levelUpTweens[i].enabled = false;
		}

		levelUpObject.SetActive(false);
	}
}
