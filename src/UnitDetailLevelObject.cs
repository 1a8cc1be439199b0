/*
 * Fills the current-level and max-level labels for a character. SetCurrentLevel takes the cap from
 * the Unit and the ex-limit values from the character data, and subclasses can override it.
 */
using UnityEngine;

public class UnitDetailLevelObject : MonoBehaviour
{
	private ExternalData ed { get{ return SingleObject<ExternalData>.instance; } }

	public GameObject labelObject;
	
	public UILabel currentSlashLabel;
	public UILabel currentLevel;
	public UILabel currentMaxLevel;


	void Awake()
	{
	}

	public virtual void Initialize(Net.CharaData charaData, Unit unitData)
	{
		SetCurrentLevel(charaData, unitData.GetMaxLevel(charaData), unitData.exLimitMax);
	}

	protected virtual void SetCurrentLevel(Net.CharaData _charaData, uint maxLevel, ushort exLimitMax)
	{
		bool isMaxLevel = _charaData.chara_level >= maxLevel;
		// Shows the plain number unless the level has reached the cap and no ex-limit steps
		// remain. For example, with level 80, cap 80, exLimitMax 2 and exlimit_count 1, the result
		// is 1 > 0, so "80" is shown in white.
		bool isOverrimit = (exLimitMax - _charaData.exlimit_count) > 0;
		bool showSlash = true;

		if ((!isMaxLevel) || isOverrimit)
		{
			currentLevel.text = _charaData.chara_level.ToString();
			currentLevel.color = Color.white;
		}
		else
		{
			currentLevel.text = ed.GetLanguageData("system_576");
			currentLevel.color = UnitDetailInfo.LevelMaxColor;

			// A cap of 1 or less leaves only the max-level text, so the slash and the cap number
			// are hidden.
			if (maxLevel <= 1)
			{
				showSlash = false;
			}
		}

		currentMaxLevel.text = maxLevel.ToString();

		currentMaxLevel.enabled = showSlash;
		currentSlashLabel.enabled = showSlash;

		if (_charaData.exlimit_count > 0)
		{
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit( _charaData,currentSlashLabel, true );
		    UnitDetailInfo.ColorChangeCharacStatus_ExLimit( _charaData,currentLevel );
		    UnitDetailInfo.ColorChangeCharacStatus_ExLimit( _charaData,currentMaxLevel);
		}else
		{
			currentSlashLabel.color = Color.white;
	     	currentMaxLevel.color = Color.white;
		}
	}
}
