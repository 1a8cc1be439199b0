/*
 * Shows the material slots an evolution needs and reports whether the player can cover all of
 * them. Awake builds one icon under each child of grid, so slot i of the recipe is drawn by
 * unitIconBases[i] and labelled by UnitNumList[i]. Initialize first counts the owned quantity of
 * each distinct material id, then walks the recipe in slot order and uses up that count one slot
 * at a time. Slots it cannot cover are greyed out and clear the returned flag. The price label is
 * coloured by coin balance but does not affect the return value.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolveMaterialBoard : MonoBehaviour {
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;
	public Transform grid;
	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
	private List<Transform> parents = new List<Transform>();
	public UILabel PriceLabel;
	public Color32 NotMoneyLabelColor = new Color32(234, 47, 47, 255);
	public Color32 NotHaveLabelColor = new Color32 (234, 47, 47, 255);
	public List<UILabel> UnitNumList = new List<UILabel>(); 
	
	private string UnitNumString = string.Empty;

	public ExternalData ed { get { return SingleObject<ExternalData> .instance;}}
	public UIManager um { get { return SingleObject<UIManager> .instance;}}
	
	//Material用配置をしておいて使い回す

		void Awake () {
		// Icons are made once here and reused by every Initialize call, so recipeIdList passed
		// later must not be longer than grid's child count or UnitNumList.
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform parent = grid.GetChild (i);
			UnitIconBase unitIconbase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, parent);
			unitIconbase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconbase.transform);
			unitIconBases.Add (unitIconbase);
			parents.Add (parent);
		}
	}

	/// <summary>
	/// 必要消費コスト、必要ID設定、
	/// </summary>
	/// <param name="needCost">Need cost.</param>
	/// <param name="recipeIdList">Recipe identifier list.</param>
	public bool Initialize (Net.CharaData _charaData, uint needCost, uint[] recipeIdList) {

		bool eligible = true;

		// The loaded text is used as a format string whose {0} receives the owned count.
		UnitNumString = ed.GetLanguageData("common_name_437");

		Dictionary<uint, int> UnitNumDictionary = new Dictionary<uint, int>();
		Dictionary<uint, int> recipeDictionary = new Dictionary<uint, int>();
		
		for (int i = 0; i < recipeIdList.Length; i++) {   
			uint unitId = recipeIdList[i];
			if (unitId == 0)
				continue;
			if (!UnitNumDictionary.ContainsKey(unitId)) {
				UnitNumDictionary.Add(unitId, ed.GetUnitQuantity(unitId, false));
			}

			if (!recipeDictionary.ContainsKey(unitId)) {
				recipeDictionary.Add(unitId, 1);
			} else {
				recipeDictionary[unitId]++;
			}
		}

		// One owned copy is held back when the base chara is also listed as a material. For
		// example, with recipe [A, A], base A and 2 owned, A drops to 1: slot 0 is covered, slot 1
		// is greyed and eligible becomes false.
		if (UnitNumDictionary.ContainsKey(_charaData.chara_id) && UnitNumDictionary[_charaData.chara_id] > 0) {
			UnitNumDictionary[_charaData.chara_id]--;
		}

		for (int i = 0; i < recipeIdList.Length; i++) {   
			if (recipeIdList[i] != 0) {
				int unitNum = ed.GetUnitQuantity(recipeIdList[i], false);
				Unit unit = ed.GetUnit(recipeIdList[i], GameConfig.BattleMode.Normal);

				// A covered slot uses up one copy, so repeated ids are matched against the owned
				// count in slot order.
				if (UnitNumDictionary.ContainsKey(unit.id) && UnitNumDictionary[unit.id] > 0) {
					unitIconBases[i].EditUnitDataEvolveTop(unit);
					// Counts above 999 are shown as "999+" only in this branch; the uncovered
					// branch prints the raw number.
					string unitNumText = unitNum <= 999 ? unitNum.ToString() : "999+";
					string textLanguage = string.Format(UnitNumString, unitNumText);
					UnitNumList[i].text = textLanguage;
					UnitNumList[i].color = Color.white;
					UnitNumDictionary[unit.id]--;
				} else {
					unitIconBases[i].EditUnitDataEvolveTop(unit);
					string textLanguage = string.Format(UnitNumString, unitNum.ToString());
					UnitNumList[i].text = textLanguage;
                    unitIconBases[i].SetDisableColor(true);
					UnitNumList[i].color = NotHaveLabelColor;
					eligible = false;
				}
				UnitNumList[i].enabled = true;
			} else {
				// An id of 0 marks an empty slot, which hides its count label and never affects
				// eligibility.
				unitIconBases[i].SetEject(false, -1);
				UnitNumList[i].enabled = false;
			}
		}
	
		PriceLabel.text = needCost.ToString();
		// A coin shortfall only recolours the label; the caller checks coins separately.
		if (ed.getPlayerCoin >= needCost) {
			PriceLabel.color = Color.white;
		}
		else	{
			PriceLabel.color = NotMoneyLabelColor;
		}
		return eligible;
	}
}
