/*
 * Binds one connect-skill row of a scrolling list. SetItem takes the row's data, keeps its skill
 * id, and fills the title, the effect text with the skill's script parameters substituted, and the
 * row number. The click handler later uses that stored id for the nested window chain it starts.
 */
using System;
using UnityEngine;

public class CommonConnectSkillListItem : CommonListItemBase
{
	public UILabel titleLabel;
	public UILabel detailLabel;
	public UILabel numberLabel;

	private uint connectSkillId;

    public override void Awake()
    {

    }

	public override void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase dataBase)
	{
	    InfiniteScrollCommonConnectSkillListItem.CommonConnectSkillListItemData data = dataBase as InfiniteScrollCommonConnectSkillListItem.CommonConnectSkillListItemData;
	    if (data == null)
	    {
	        return;
	    }

		// Kept so OnClickConnectSkillDetail acts on the skill this row was last bound to.
		connectSkillId = data.connectSkillId;

		ConnectSkill connectSkill = ed.GetConnectSkillData (connectSkillId);
		if (connectSkill != null)
		{
			titleLabel.text = ed.GetLanguageData (connectSkill.nameLangId);

			string effect = ed.GetLanguageData (connectSkill.effectLangId);
			string[] scriptParams = ed.GetScriptParams (connectSkill.secondScript);
			// string.Format throws when effect has a placeholder index beyond scriptParams or
			// malformed braces. The catch then shows the unformatted effect, and numberLabel,
			// written after the throwing line, keeps its earlier text.
			try
			{
				detailLabel.text = string.Format (effect, scriptParams);
				numberLabel.text = data.connectSkillNo.ToString ();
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

	public void OnClickConnectSkillDetail()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// connectSkillId goes to OpenNested2Window; its callback first calls the close action it
		// is given, then calls OpenNested1Window with a callback that only closes.
		cm.OpenNested2Window (CommonManager.CommonNestedWindowType.ConnectSkillTabUnitList,
			(Action closeDialog2) =>
			{
					closeDialog2();
					cm.OpenNested1Window(CommonManager.CommonNestedWindowType.UnitConnectSkillDetail,
						(Action closeDialog1) =>
						{
							closeDialog1();
						}, ed.getDetailUnitData, ed.getDatailCharaData);
			}, connectSkillId);
	}
}
