/*
 * Builds a unit icon under unitIconParent from two prefabs. A freshly created texture is attached
 * as the icon's image before EditUnitData fills it for the given character id, and that texture is
 * exposed as the tag's widget.
 */
using UnityEngine;
using System;

public class DescriptionCharaIcon : LanguageUtil {

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTextruePrefab;

	public Transform unitIconParent;

	//Base生成
	UnitIconBase unitIconBase;

	/*生成*/
	public void SetCharaIconData(UInt32 _chara_id)
	{

		//アイコンだけ生成。
		//UnitIconの本体は小細工してるのでここでは取得しないようにする。(BaseにTextureイベント実装してないので取れないｗ

		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab,unitIconParent);

		//こっちはKeyの動的生成だね。
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab,unitIconBase.transform);

		unitIconBase.EditUnitData(_chara_id);

	}

	//取得
	public UIWidget GetUIWidget()
	{
		// Null until SetCharaIconData has run.
		if(unitIconBase == null)
		{
			return null;
		}
		else
		{
			return unitIconBase.iconTexture;
		}
	}
}
