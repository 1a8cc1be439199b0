/*
 * Shows an evolve material in a description screen. SetMaterial builds a unit icon under
 * unitIconParent, swaps in a texture, fills it from the character id and writes the unit's name
 * and rarity to unitNameLabel. GetUIWidget then exposes that texture to callers.
 */
using UnityEngine;

/// <summary>
/// Description evolve material.
/// 進化素材用の説明画面処理
/// </summary>
public class DescriptionEvolveMaterial : LanguageUtil
{
	public GameObject		unitIconBasePrefab;
	public GameObject		unitIconTextruePrefab;
	public Transform		unitIconParent;
	public UILabel			unitNameLabel;

	// Private members.
	private UnitIconBase unitIconBase;

	public void SetMaterial(uint _chara_id) {

		// ユニットアイコンを作成.
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent);

		// ユニットのアイコンを張り替え.
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase.transform);

		unitIconBase.EditUnitData(_chara_id);

		// 名前表示.
		Unit unit = ed.GetUnit(_chara_id, GameConfig.BattleMode.Normal);
		if (unit != null) {
			// "[000000]" is an NGUI colour tag that draws the text in black. For example, names
			// "A" and "B" with rare 3 give "[000000]A B ★3".
			string tagText = "[000000]" +
										ed.GetLanguageData(unit.langId) + " " +
										ed.GetLanguageData(unit.langId2) + " ★" +
										unit.rare;
			unitNameLabel.text = tagText;
		}

		return;
	}

	// Getter method.
	public UIWidget GetUIWidget() {
		// This is null until SetMaterial has run.
		if (unitIconBase == null) {
			return null;
		}
		return unitIconBase.iconTexture;
	}

}
