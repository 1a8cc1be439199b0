/*
 * Fills a character detail panel for one Unit. It instantiates the card and background prefabs
 * under textrueBaseParent and loads the card texture through a coroutine. It then writes the name,
 * stats at max level, attributes, range, rarity and skill info. The skill section is handed to
 * GashaCharaDetailSkillInfo. Units that cannot battle keep their name and rarity but hide the five
 * stat and skill sections.
 */
using UnityEngine;
using System.Collections.Generic;

public class GashaCharaDetail : LanguageUtil {

	public GameObject unitCardBasePrefab;
	public GameObject unitGashaBgBasePrefab;
	public GameObject unitChakuraGaugePrefab;

	public Transform textrueBaseParent;
	public Transform gaugeParent;

	private Unit unit;
	private UnitCardBase unitCardBase;
	private UnitGashaBgBase unitGashaBgBase;

	public UISprite attribute1;
	public UISprite attribute2;
	public UILabel charaName;
	public UILabel charaName2;
	public GameObject fieldHeader;
	public UILabel fieldInfo;
	public UILabel hp;
	public UILabel attack;
	public UILabel range;
	public List<UISprite> rares;
	public List<UISprite> abilitys;
	public GameObject hpObject;
	public GameObject attackObject;
	public GameObject rangeObject;
	public GameObject skillObject;
	public GameObject fieldSkillObject;
	[SerializeField] UITexture is_exlimitTexture;
	public GashaCharaDetailSkillInfo gashaCharaSkillDetail;

	public void Initialize(Unit _unit,DataCardTrimming trimming) {

		unit = _unit;

		GameObject prehab = null;
		Transform prehabTransform = null;
		prehab = Instantiate(unitCardBasePrefab);
		unitCardBase = prehab.GetComponent<UnitCardBase>();
		// The trimming structure returned by the card base is what gets parented and placed, not
		// the instantiated prefab itself.
		prehab = unitCardBase.CreateTrimmingStructure();
		prehabTransform = prehab.transform;
		prehabTransform.parent = textrueBaseParent;
		prehabTransform.localPosition = Vector3.zero;
		prehabTransform.localScale = Vector3.one;
		// The texture is delivered through a coroutine callback. The card is initialized, trimmed
		// and set to depth 10 only inside that callback.
		StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId, texture => {
			unitCardBase.Initialize(texture);
			unitCardBase.ReflectTrimming(trimming);
			unitCardBase.cardTexture.depth = 10;
		}));

		prehab = Instantiate(unitGashaBgBasePrefab);
		prehabTransform = prehab.transform;
		prehabTransform.parent = textrueBaseParent;
		prehabTransform.localScale = Vector3.one;
		prehabTransform.localPosition = new Vector3(0,80.0f);
		unitGashaBgBase = prehab.GetComponent<UnitGashaBgBase>();
		unitGashaBgBase.Initialize(unit.gashaBgImageId);
	
		// Stats are shown at the unit's maximum level, not its current one.
		uint lv = (uint)unit.GetMaxLevel();
		charaName.text = ed.GetLanguageData(unit.langId);
		charaName2.text = ed.GetLanguageData(unit.langId2);
		is_exlimitTexture.enabled = ed.IsExLimitTarget(unit);
		hp.text = unit.GetHp(lv).ToString();
		attack.text = unit.GetAtk(lv).ToString();
		
		// An attribute of 0 means none and hides the icon; positive values index the large icon
		// name list.
		if(unit.attr > 0) {
			attribute1.enabled = true;
			attribute1.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr];
		}else{
			attribute1.enabled = false;
		}
		if(unit.attr2 > 0) {
			attribute2.enabled = true;
			attribute2.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr2];
		} else {
			attribute2.enabled = false;
		}

		fieldInfo.text = ed.GetFieldSkillInfoText(unit.fieldSkillId);

		gashaCharaSkillDetail.Initialize(unit);
		
		// 攻撃範囲は別テーブルの値
		CircleData circleData = ed.GetCircleData(unit.circleNormalId);
		
		// 何かしら問題あり対処
		if(circleData != null && circleData.id > 0) {
			// Range text is left empty when the circle record is missing or has id 0.
			range.text = ed.GetLanguageData( circleData.langId );
		} else {
			range.text = string.Empty;
		}
		
		// レアリティ
		foreach(UISprite sprite in rares) sprite.enabled = false;
		// Shows as many stars as the maximum evolved rarity, filled up to unit.rare. For example,
		// max 5 with rare 3 gives three enabled and two disabled stars, and rares needs at least
		// that many entries.
		for(int i = 0; i < ed.GetMaxEvoRareValue(unit.id); i++) {
			rares[i].enabled = true;
			if(i < unit.rare) {
				rares[i].spriteName = GameConfig.RareIconNameEnable;
			} else {
				rares[i].spriteName = GameConfig.RareIconNameDisable;
			}
		}

		hpObject.SetActive(unit.CanBattle);
		attackObject.SetActive(unit.CanBattle);
		rangeObject.SetActive(unit.CanBattle);
		skillObject.SetActive(unit.CanBattle);
		fieldSkillObject.SetActive(unit.CanBattle);
	}
}
