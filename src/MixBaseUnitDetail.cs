/*
 * Shows a mix base unit's status as it would be after absorbing the material experience held in
 * ExternalData. It first projects the resulting level by spending experience level by level,
 * stopping at the unit's max level. The base class then writes the common labels. Next come the
 * after-level text, the experience-to-next label and slider, and the awakening colors. Finally the
 * gauge is set so that clicking it returns to the mix selection scene.
 */
using UnityEngine;

/// <summary>
/// unit unit info detail class.
/// </summary>
public class MixBaseUnitDetail : BaseUnitDetail
{
	public UILabel NextLevelNeedExpLabel;
	public UISlider NeedExpSlider;
	public UILabel AfterSlashLabel;
	public UILabel AfterMaxLavelLabel;

	/// <summary>Sets the charactor status.</summary>
	/// <param name="_charaData">_chara data.</param>
	protected override void SetCharactorStatus(Net.CharaData _charaData)
	{
		//素材で加算される経験値を含めた経験値
		int mergeExp = (int)(_charaData.chara_exp + SingleObject<ExternalData>.instance.getMixAddExp);

		//MLVは元のcharaを参照して欲しい
		Unit beforUnit = ed.GetUnit(_charaData.chara_id);

		//Mix合成後のレベル計算用に計算する
		uint calcLevel = _charaData.chara_level;

		// Each pass spends one level's requirement. For example, at level 5 with GetExp(5)=100,
		// GetExp(6)=150 and mergeExp=300, the loop reaches level 6 with 200 left and level 7 with
		// 50 left, then stops. When the max level is reached, calcLevel is clamped and the
		// leftover is kept.
		while (true)
		{
			if (mergeExp >= beforUnit.GetExp(calcLevel))
			{
				mergeExp = mergeExp - beforUnit.GetExp(calcLevel);
				calcLevel++;
				if (calcLevel >= beforUnit.GetMaxLevel(_charaData))
				{
					calcLevel = beforUnit.GetMaxLevel(_charaData);
					break;
				}
			}
			else
			{
				break;
			}
		}

		//テキストビューへの値セット
		base.SetCharactorStatusData(_charaData, calcLevel, beforUnit);

		//レベルMAXかどうかを判定
		bool isMaxLevel = (calcLevel >= beforUnit.GetMaxLevel(_charaData));
		//覚醒するかどうか
		bool exLimit = beforUnit.exLimitMax - _charaData.exlimit_count > 0;

		//覚醒出来ないMAXならMAXのテキストを表示する
		if (isMaxLevel == true && exLimit == false)
		{
			AfterLevelLabel.text = ed.GetLanguageData("system_576");
		}
		else
		{
			AfterLevelLabel.text = calcLevel.ToString();
		}
		AfterMaxLavelLabel.text = beforUnit.GetMaxLevel(_charaData).ToString();

		//レベル最大じゃない場合、ゲージに数値やゲージを表示する
		if (_charaData.chara_level == beforUnit.GetMaxLevel(_charaData))
		{
			NextLevelNeedExpLabel.text = "0";
			NeedExpSlider.value = 1f;
		}
		else
		{
			//次のレベルまでの値を入れる
			int needExp = beforUnit.GetExp(_charaData.chara_level);
			//今ある経験値
			int nowExp	= (int)_charaData.chara_exp;
			// The min clamps nowExp so getExp cannot go below 0.
			nowExp = Mathf.Min(needExp, nowExp); // このレベルで必要な経験値 > 持っている経験値 なら、持っている経験値を使う

			//必要経験値から今の経験値を引く
			int getExp = needExp - nowExp;
			NextLevelNeedExpLabel.text = getExp.ToString();

			//元のレベルが変わるレベルならゲージは100% , 変わらないなら経緯値を見て判断
			if (_charaData.chara_level < calcLevel) 
			{
				NeedExpSlider.value = 1f;
			}
			else
			{
				// If the level does not change, mergeExp is still the full current-plus-material
				// experience, so the ratio is the filled share of this level's requirement.
				NeedExpSlider.value =  (float)mergeExp / needExp;
			}
		}

		//覚醒クラスだったらレベル表示に色を付ける
		if (_charaData.exlimit_count > 0) 
		{
			BaseUnitDetail.ColorChangeCharacStatus_ExLimit(_charaData, AfterSlashLabel, true); 
			BaseUnitDetail.ColorChangeCharacStatus_ExLimit(_charaData, AfterMaxLavelLabel, false); 
			BaseUnitDetail.ColorChangeCharacStatus_ExLimit(_charaData, AfterLevelLabel, false); 
		}
		else
		{
			AfterSlashLabel.color = Color.white;
			AfterMaxLavelLabel.color = Color.white;
		}

		//クリックするとキャラ一覧画面へ
		unitChakuraGauge.isClick = true;
		unitChakuraGauge.isLongPress = true;
		unitChakuraGauge.callback = OnClickChangeMixBaseChara; 
	}

	//--------------------------
	public void OnClickChangeMixBaseChara()
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect, false, false);
	}

}
