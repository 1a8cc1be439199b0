/*
 * Shows a unit's rarity stars. A rare of 90 or more hides the whole star row. Otherwise stars are
 * shown up to the unit's maximum evolution rarity, and the first rare of them are lit, with a
 * special sprite when IsDegMixEnabled.
 */
using UnityEngine;

public class HomeCharaInfo : LanguageUtil {


	/// <summary>レア表現の星みたいなやつの親</summary>
	public GameObject rareGrid;

	/// <summary>レア表現の星みたいなやつuispr (動的に追加削除する場合はRefresh必須)</summary>
	public System.Collections.Generic.List<UISprite> rareStar = new System.Collections.Generic.List<UISprite>();
	
	public void SetData(Unit _unit)
	{
		string spriteNameOn = _unit.IsDegMixEnabled ? GameConfig.RareIconNameBlazing : GameConfig.RareIconNameEnable;

		if (_unit.rare >= 90)
		{
			this.rareGrid.SetActive(false);
		}
		else
		{
			this.rareGrid.SetActive(true);
			// With a maximum evolution of 5 and rare 3, stars 0–2 are lit, stars 3–4 are unlit,
			// and any star from index 5 on is hidden.
			for (var i=0; i < this.rareStar.Count; i++)
			{
				// 開放可能数（進化数）を超えていなかったら見えるように
				if (i < ed.GetMaxEvoRareValue(_unit.id))
				{
					this.rareStar[i].enabled = true;
					if ( i < _unit.rare)
					{
						this.rareStar[i].spriteName = spriteNameOn;
					}
					// レア度以上は消灯用画像を指定
					else
					{
						this.rareStar[i].spriteName = GameConfig.RareIconNameDisable;
					}
				}
				else
				{
					this.rareStar[i].enabled = false;
				}
			}
		}
	}
}
