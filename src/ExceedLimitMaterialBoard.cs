/*
 * Shows the materials and coin cost needed to exceed a character's level limit, and sets the
 * confirm button's text and gray-out state. Awake creates one icon under each child of grid, so
 * icon slots follow recipe positions. Initialize counts how many of each recipe unit the player
 * owns. It walks the recipe in order, giving each slot one owned copy; a slot with no copy left is
 * grayed out and marks the board as not ready. The button then reports, in priority, that the
 * level is too low, materials are missing, or coins are short; otherwise it is enabled.
 */
using Net;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 超限界素材ボード
/// 必要な素材の枚数と、保持しているユニットの数量を比較することで
/// 超限界を行うための確認を行う
/// </summary>
public class ExceedLimitMaterialBoard : MonoBehaviour
{
	// === Variables(inspecter) ==========
	/// <summary>ラージアイコンの子</summary>
	public	GameObject					unitIconPrefab;
	public	GameObject					unitIconTexturePrefab;
	/// <summary>ラージアイコンの親</summary>
	public	Transform					grid;
	/// <summary>必要な超限界コスト</summary>
	public	UILabel						PriceLabel;
	/// <summary>必要なユニットを保持していなかった場合に、変尾色するレシピユニットの数量感覚</summary>
	public	Color32						NotMoneyLabelColor = new Color32(234, 47, 47, 255);
	public	Color32						NotHaveLabelColor = new Color32(234, 47, 47, 255);
	public	List<UILabel>				UnitNumList = new List<UILabel>();
	public	CommonButtonSetting			CbsOkButton;

	/// <summary>ユニットのアイコン(必要ユニット最大数分)</summary>
	private	List<UnitIconBase>			unitIconBases = new List<UnitIconBase>();
	/// <summary>ユニットのアイコン親(必要ユニット最大数(*4)分)</summary>
	private	List<Transform>				parents = new List<Transform>();
	// ユニット数のローカライズデータ
	private	string						UnitNumString = string.Empty;

	// === Functions ==========
	public	ExternalData			ed	{ get { return SingleObject<ExternalData>.instance; } }
	public	UIManager				um	{ get { return SingleObject<UIManager>.instance; } }

	// Awake
	void Awake()
	{
		// One icon is created per grid child. UnitNumList must have at least as many entries,
		// since both lists are indexed by recipe position.
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform parent						= grid.GetChild(i);
			UnitIconBase unitIconBase				= ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, parent);
			unitIconBase.iconTexture				= ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			unitIconBases.Add(unitIconBase);
			parents.Add(parent);					// Parent
		}
	}

	/// <summary>
	/// 超限界画面の" --- 素材が足りません --- "領域の表示を初期化する
	/// </summary>
	public void Initialize(Net.CharaData _charaData)
	{
		bool	isOk			= true;
		// 素材に必要なユニットのローカライズデータ取得
		UnitNumString			= ed.GetLanguageData("common_name_437");

		Unit unit               = ed.GetUnit(_charaData.chara_id);              //キャラ限界突破

		// ■ 素材ユニットリスト（1個の素材のみ所持数を取得して、素材ユニット数 == 所持数）
		uint[] recipes = unit.GetExLimitRecipe(_charaData);

		Dictionary<uint, int>	foundUnitQuantity	= new Dictionary<uint, int>();
		Dictionary<uint, int>	needUnitQuantity	= new Dictionary<uint, int>();

		// 素材になるユニットのリストを取得
		for (int i = 0; i < recipes.Length; i++)
		{
			// A zero id is an empty recipe slot.
			if (recipes[i] == 0) { continue; }

			// ■ 素材のユニット・データを初期化
			if (foundUnitQuantity.ContainsKey(recipes[i]) == false)
			{
				// Owned quantity is read once per distinct id and shared by every slot using that
				// id.
				foundUnitQuantity.Add(recipes[i], ed.GetUnitQuantity(recipes[i]));
			}

			// ■ 必要数（同じユニットが重なる場合がある）
			if (needUnitQuantity.ContainsKey(recipes[i]) == false)
			{
				needUnitQuantity.Add(recipes[i], 1);
			}
			else
			{
				needUnitQuantity[recipes[i]]++;
			}
		}

		// ■ 上記で集計したレシピ素材を表示する
		for (int recipesIndex = 0; recipesIndex < recipes.Length; recipesIndex++)
		{
			if (recipes[recipesIndex] != 0 )
			{
				// The label shows the total owned, not the copies left after earlier slots.
				int materialNum = ed.GetUnitQuantity(recipes[recipesIndex]);
				Unit unitMaterial = ed.GetUnit(recipes[recipesIndex]);

				// 表示前に判定 : 必要枚数も、足りているか
				if (foundUnitQuantity.ContainsKey(unitMaterial.id)
					&& foundUnitQuantity[unitMaterial.id] > 0)
				{
					// ユニットデータ
					unitIconBases[recipesIndex].EditUnitDataExceedLimitTop(unitMaterial);
					// UnitNumString is a localized format string with one placeholder for the
					// owned count.
					string NumStr = string.Format(UnitNumString, materialNum.ToString());
					UnitNumList[recipesIndex].text = NumStr;
					UnitNumList[recipesIndex].color = Color.white;

					// ■ 余らせる予定の個数は表示時の引数を減算しておく
					foundUnitQuantity[unitMaterial.id]--;
				}
				else
				{
					// ユニットデータ
					unitIconBases[recipesIndex].EditUnitDataExceedLimitTop(unitMaterial);
					string NumStr = string.Format(UnitNumString, materialNum.ToString());
					UnitNumList[recipesIndex].text = NumStr;
					// Example: owning one copy of a unit the recipe lists twice colors the first
					// slot white and grays out the second.
					unitIconBases[recipesIndex].SetDisableColor(true);
					UnitNumList[recipesIndex].color = NotHaveLabelColor;

					// ■ 足りていない
					isOk = false;
				}
				UnitNumList[recipesIndex].enabled = true;
			}
			else
			{
				// 退避する
				unitIconBases[recipesIndex].SetEject(false);
				// Empty slots hide their count label and move their icon out of view.
				UnitNumList[recipesIndex].enabled = false;
			}
		}


        uint nec = ed.getExceedLimitCost; // 超限界時に必要なメダル枚数取得
        PriceLabel.text = nec.ToString();
        // Red price text signals that the player's coins fall short of the cost.
        if(ed.getPlayerCoin >= nec){
            PriceLabel.color = Color.white;
        }else{
            PriceLabel.color = NotMoneyLabelColor;
        }

		CbsOkButton.SetLabelText(ed.GetLanguageData("system_637"));

		// Too low a level is reported before missing materials, and missing materials before
		// missing coins.
		if ( _charaData.chara_level < unit.GetMaxLevel(_charaData) )
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_493"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else if (!isOk)
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_495"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else if (ed.getPlayerCoin < nec)
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_494"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("common_name_539"));
			// Only when every check passes is the button enabled.
			CbsOkButton.ChangeGrayOutMode(false);
		}
    }
}
