/*
 * Fills an enhancement-material panel from ExternalData. It shows the cost and the experience to
 * be gained, and tints the cost when the player's coins fall short. It greys out and disables the
 * button when nothing is selected, and shows up to ten selected materials in icon slots.
 * Initialize builds the ten icons only on its first call, then on every call rewrites them from
 * ed.selectCharaList by index, so it can be called again whenever the selection changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

//強化資料カード保持するクラス
public class MixMaterialBoard : MonoBehaviour
{

	public UILabel PriceLabel;
    public UILabel ExpLabel;
	public CommonButtonSetting ButtonSetting;
	public BoxCollider ButtonCollider;

	/// <summary>
	/// Applied to the cost label only when getPlayerCoin is below getMixCost; an exact match counts
	/// as affordable and stays white.
	/// </summary>
	public Color32 NotMoneyLabelColor = new Color32(234, 47, 47, 255);

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTextruePrefab;
	/// <summary>
	/// Filled once by Initialize with ten icons; icon i is parented to materialParentList[i], so
	/// that list needs at least ten entries.
	/// </summary>
	public List<UnitIconBase> materialList = new List<UnitIconBase>();
	public List<Transform> materialParentList = new List<Transform>();


    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	//初期化
	public void Initialize()
	{
		//コスト
		PriceLabel.text = ed.getMixCost.ToString();

		//コストが足りない時は赤くする
		if (ed.getPlayerCoin >= ed.getMixCost)
		{
			PriceLabel.color = Color.white;
		}
		else
		{
			PriceLabel.color = NotMoneyLabelColor;
		}
		if (ed.selectCharaList.Count == 0)
		{
			ButtonCollider.enabled = false;
			ButtonSetting.ChangeGrayOutMode(true);
		}
		else
		{
			ButtonCollider.enabled = true;
			ButtonSetting.ChangeGrayOutMode(false);
		}

		/// Instanceを生成していないなら生成する
		if (materialList.Count < 1)
		{
			for (int i = 0; i < 10; i++)
			{
				UnitIconBase obj = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, materialParentList[i]);
				obj.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, obj.transform);
				obj.transform.localScale = new Vector3(0.9f, 0.9f);
				materialList.Add(obj);
			}
		}

		// Slots beyond the selection count are emptied with SetEject; for example, 3 selected
		// entries fill slots 0 to 2 and clear slots 3 to 9.
		for (int i = 0; i < 10; i++)
		{
			if (ed.selectCharaList.Count > i)
			{
				// A positive chara_no refers to an owned character looked up by number; otherwise
				// the entry is a stackable material, built from its chara_id alone and shown with
				// its count num.
				if (ed.selectCharaList[i].chara_no > 0)
				{
					materialList[i].EditUnitData(true, true, false, ed.GetPlayerCharaData(ed.selectCharaList[i].chara_no), false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1, false, true, -1);
				}
				else
				{
					CharaData charaData = new CharaData();
					charaData.chara_id = ed.GetPlayerMaterialCharaData( ed.selectCharaList[i].chara_id ).chara_id;
					materialList[i].EditUnitData(true, true, false, charaData, false, false, InfiniteScrollItemBase.SortType.Attribute, null, null, ed.selectCharaList[i].num, false, true, -1);
				}
			}
			else
			{
				materialList[i].SetEject(false);
			}
		}

        //強化後経験値表示
        ExpLabel.text = ed.getMixAddExp.ToString();
	}
}
