/*
 * Extends the level display with the level after a mix and the experience bar. Initialize derives
 * the cap once and passes it to the current-level, after-level and experience steps in turn.
 * afterLevelLabel must carry a TweenAlpha component, which blinks whenever the mix changes the
 * level.
 */
using UnityEngine;

public class UnitDetailMixObject : UnitDetailLevelObject
{
	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject afterLevelObject;
	public UILabel afterSlashLabel;
	public UILabel afterLevelLabel;
	public UILabel afterMaxLevelLabel;

	public GameObject expObject;
	public UILabel nextLevelNeedExpLabel;
	public UISlider needExpSlider;

	public Transform changeButtonAnchor;


	void Awake()
	{
	}

	public void Initialize(Net.CharaData charaData, Unit unitData, uint afterLevel, int afterExp)
	{
		uint maxLevel = unitData.GetMaxLevel(charaData);

		SetCurrentLevel(charaData, maxLevel, unitData.exLimitMax);

		SetAfterLevel(charaData, maxLevel, unitData.exLimitMax, afterLevel, afterExp);

		// 経験値.
		int nextExp = unitData.GetExp(charaData.chara_level);
		SetExperiencePoint(charaData, maxLevel, afterLevel, afterExp, nextExp);
	}

	public void SetAfterLevel(Net.CharaData charaData, uint maxLevel, ushort exLimitMax, uint afterLevel, int afterExp)
	{
		if (charaData.chara_level != afterLevel)
		{
			afterLevelLabel.GetComponent<TweenAlpha>().enabled = true;
		}
		else
		{
			afterLevelLabel.GetComponent<TweenAlpha>().enabled = false;
		}

		// Any remaining ex-limit steps keep the number visible even at the cap, instead of the max
		// text.
		bool isOverrimit = (exLimitMax - charaData.exlimit_count) > 0;	// オーバーリミット関係.
		bool isAfterMaxLevel = (afterLevel == maxLevel);

		if (isAfterMaxLevel && !isOverrimit)
		{
			afterLevelLabel.text = ed.GetLanguageData("system_576");
		}
		else
		{
			afterLevelLabel.text = afterLevel.ToString();
		}

		// 表示.
		afterMaxLevelLabel.text = maxLevel.ToString();

		// A gradient marks a level that will change. The flat max color is used only at a final
		// cap with no ex-limit steps left.
		if (isAfterMaxLevel)
		{
			if (isOverrimit)
			{
				if (afterLevel == charaData.chara_level)
				{
					afterLevelLabel.applyGradient = false;
				}
				else
				{
					afterLevelLabel.applyGradient = true;
				}
				afterLevelLabel.color = Color.white;
			}
			else
			{
				afterLevelLabel.applyGradient = false;
				afterLevelLabel.color = UnitDetailInfo.LevelMaxColor;
			}
		}
		else if (afterLevel == charaData.chara_level)
		{
			afterLevelLabel.applyGradient = false;
			afterLevelLabel.color = Color.white;
		}
		else
		{
			afterLevelLabel.applyGradient = true;
			afterLevelLabel.color = Color.white;
		}

		// Ex-limited characters drop the gradient and take their colors from
		// ColorChangeCharacStatus_ExLimit.
		if (charaData.exlimit_count > 0)
		{
			afterLevelLabel.applyGradient = false;
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(charaData, afterSlashLabel, true);
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(charaData, afterMaxLevelLabel);
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(charaData,afterLevelLabel);
		}else
		{
			afterSlashLabel.color = Color.white;
			afterMaxLevelLabel.color = Color.white;
		}
	}

	public virtual void SetExperiencePoint(Net.CharaData charaData, uint maxLevel, uint afterLevel, int afterExp, int nextExp)
	{
		//現在レベルがMAXの場合
		if (charaData.chara_level == maxLevel)
		{
			//次のレベルまで
			nextLevelNeedExpLabel.text = "0";
			//横ゲージ
			needExpSlider.value = 1.0f;
		}
		else
		{
			//現在使用してる経験値の量は次レベルに必要な経験値を差し引いたものになる
			int useExp = Mathf.Min(nextExp, (int)charaData.chara_exp);
			//次のレベルまでの計算
			int nextLevel = nextExp - useExp;
			//次レベルまでの経験値を表示
			nextLevelNeedExpLabel.text = nextLevel.ToString();

			// The remaining experience is the GetExp value for the current level minus the smaller
			// of that value and chara_exp; for example, 500 and 320 give 180. A level-up fills the
			// bar. Otherwise the bar shows afterExp / nextExp, so 400 / 500 gives 0.8.
			if (charaData.chara_level < afterLevel)
			{
				needExpSlider.value = 1.0f;
			}
			//横ゲージ
			else
			{
				needExpSlider.value = (float)afterExp / (float)nextExp;
			} 
		}
	}
}
