/*
 * Binds one team connect-skill row. Awake creates three unit icons under the grid once, and
 * SetItem fills them from the row data, then shows the skill's number, name and formatted effect.
 * When the skill does not match the collected units, icons after the first are greyed out and the
 * mask sprite is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CommonTeamConnectSkillListItem : CommonListItemBase
{
	public GameObject locationConnectSkillIconPrefab;

	public UILabel numberLabel;
	public UILabel titleLabel;
	public UILabel detailLabel;
	public UIGrid grid;
	public UISprite maskSprite;

	private List<LocationConnectSkillIcon> icons;

	private uint connectSkillId;

	const int MAX_UNITS = 3;

	public override void Awake()
	{
		icons = new List<LocationConnectSkillIcon> ();

		for (int i = 0; i < MAX_UNITS; i++)
		{
            LocationConnectSkillIcon icon = ResourceManager.CreateObject<LocationConnectSkillIcon> (locationConnectSkillIconPrefab, grid.transform);
			icons.Add (icon);
		}

		grid.Reposition();
	}

	public override void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase dataBase)
	{
		// The base entry point passes chara number 0, which makes every icon use the row's own
		// per-slot chara data.
		SetItem(dataBase, 0);
	}

    public void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase dataBase, ulong _charaNo)
	{
        InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData data = dataBase as InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData;
	    if (data == null)
	    {
	        return;
	    }

		for (int i = 0; i < MAX_UNITS; i++)
		{
			if (i < data.units.Count)
			{
                // A nonzero _charaNo makes every filled slot use that one player chara record
                // instead of the row's per-slot data.
                if (_charaNo < 1)
                {
                    icons[i].Initialize(data.unitIndices[i], data.units[i], data.charas[i]);
                }
                else 
                {
                    icons[i].Initialize(data.unitIndices[i], data.units[i], ed.GetPlayerCharaData(_charaNo));
                }
            } else
			{
				// Slots beyond the unit list are initialized without unit or chara.
				icons[i].Initialize(data.unitIndices[i], null, null);
			}
		}

		connectSkillId = data.connectSkillId;

		ConnectSkill connectSkill = ed.GetConnectSkillData (connectSkillId);
		if (connectSkill != null)
		{
			List<Unit> unitList = new List<Unit>();
			// Collects the units at indices 1 up to at most 2, last first, skipping nulls; the
			// unit at index 0 is not part of the match.
			for (int i = Mathf.Min (MAX_UNITS, data.units.Count) - 1; 0 < i; i--)
			{
				if (data.units [i] != null)
				{
					unitList.Add (data.units [i]);
				}
			}

			// ダミーキャストを含めた編成に連携スキル効果があるか
			bool isEnable = ed.ConnectSkillMatch (connectSkillId, unitList.ToArray()).Length > 0;
			// Greying starts at icon 1, so the first icon is not greyed here.
			for(int i = 1; i < icons.Count; i++)
			{
				var item = icons[i];
				if(!isEnable)
				{
					item.Grayout();
				}
			}

			maskSprite.enabled = !isEnable;


			numberLabel.text = data.connectSkillNo.ToString();
			titleLabel.text = ed.GetLanguageData (connectSkill.nameLangId);

			string effect = ed.GetLanguageData (connectSkill.effectLangId);
			string[] scriptParams = ed.GetScriptParams (connectSkill.secondScript);
			// On a format error the raw effect text is shown instead.
			try
			{
				detailLabel.text = string.Format (effect, scriptParams);
			}
			catch
			{
				int repCount = ed.GetReplaceTagCount (effect);
				if (scriptParams.Length != repCount)
				{
				}

				detailLabel.text = effect;
			}
		}
	}
}
