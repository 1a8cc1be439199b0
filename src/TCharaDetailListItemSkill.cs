/*
 * Fills a row that compares a unit's current skill with the skill it changes to, whose id is
 * carried in the entry's value. For Skill and SSkill it picks the id (from the league record on
 * league stages), fills both sides through SetSkillInfo, and colours the title background blue or
 * red. For field and buddy skills it shows one shared title with the before and after info texts,
 * and switches to the alternate title background. Entries that are not Status are ignored.
 */
using UnityEngine;

// 凸スキル情報
public class TCharaDetailListItemSkill : TCharaDetailListItemBase
{
	public UILabel		beforeTitle				= null;
	public UILabel		beforeDesc				= null;
	public UILabel		afterTitle				= null;
	public UILabel		afterDesc				= null;
	public UISprite		beforeSkillTitleBG		= null;
	public GameObject	fbSkillTitleBG			= null;

	/// <summary>
	/// Blue marks a normal skill and red marks an SSkill, in ChangeTitleBG.
	/// </summary>
	private static readonly Color32 SkillTitleBGColor	= new Color32( 31, 84, 144, 255 );		// 青
	private static readonly Color32 SSkillTitleBGColor	= new Color32( 179, 9, 5, 255 );		// 赤

	/// <summary>
	/// 起動
	/// </summary>
	public override void Awake()
	{
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="dataBase">アイテム情報</param>
	/// <param name="listNo">リストの番号</param>
	public override void SetItem( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, int listNo )
	{
		if( dataBase == null ) return;

		switch( dataBase.tokkouType )
		{
		case ExternalData.TokkouType.Status:

			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
				// スキルアイテム
				case ExternalData.StatusTokkouType.Skill:
				{
					// The id depends on the stage category. See SelectSkillId.
					uint skillId = SelectSkillId( dataBase );
					ChangeTitleBG( ExternalData.StatusTokkouType.Skill );
					SetSkillInfo( skillId, dataBase );
				}
				break;

				// SSKILL情報の設定
				case ExternalData.StatusTokkouType.SSkill:
				{
					uint sSkillId = SelectSkillId( dataBase );
					ChangeTitleBG( ExternalData.StatusTokkouType.SSkill );
					SetSkillInfo( sSkillId, dataBase );
				}
				break;

				// FIELDスキルの設定
				case ExternalData.StatusTokkouType.FSKill:
				{
					// Field skills use the same title on both sides. Only the descriptions differ.
					beforeTitle.text = afterTitle.text = ed.GetLanguageData( "common_name_169" );

					beforeDesc.text	= ed.GetFieldSkillInfoText( dataBase.unit.fieldSkillId );
					// value is read as the field skill id after the change.
					afterDesc.text	= ed.GetFieldSkillInfoText( (uint)dataBase.value );
					ChangeTitleBG( ExternalData.StatusTokkouType.FSKill );
				}
				break;

				// BUDDYスキルの設定
				case ExternalData.StatusTokkouType.BSKill:
				{
					beforeTitle.text = afterTitle.text = ed.GetLanguageData( "common_name_172" );

					beforeDesc.text	= ed.GetBuddySkillInfoText( dataBase.unit.buddySkillId );
					// value is read as the buddy skill id after the change.
					afterDesc.text	= ed.GetBuddySkillInfoText( (uint)dataBase.value );
					ChangeTitleBG( ExternalData.StatusTokkouType.BSKill );
				}
				break;
			}
			break;

		case ExternalData.TokkouType.Reward:
			break;

		case ExternalData.TokkouType.Point:
			break;
		}
	}

	/// <summary>
	/// 種類を選択し、IDを返す
	/// </summary>
	/// <param name="dataBase"></param>
	/// <returns></returns>
	uint SelectSkillId( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase )
	{
		// League stages read the ids from the unit's league record. Other stages use the unit's
		// own ids.
		if( dataBase.stageCategory == GameConfig.StageCategory.League )
		{
			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
			case ExternalData.StatusTokkouType.Skill:	return ed.GetUnitLeagueUnit(dataBase.unit.id).l_skillId;
			case ExternalData.StatusTokkouType.SSkill:	return ed.GetUnitLeagueUnit(dataBase.unit.id).l_sSkillId;
			}
		}
		else
		{
			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
			case ExternalData.StatusTokkouType.Skill:	return dataBase.unit.skillId;
			case ExternalData.StatusTokkouType.SSkill:	return dataBase.unit.sSkillId;
			}
		}

		// Keys other than Skill and SSkill give 0, which SetSkillInfo treats as no skill.
		return 0;
	}

	/// <summary>
	/// Skill IDから、Skillの文字列を取得してセットする
	/// </summary>
	/// <param name="skillId"></param>
	void SetSkillInfo( uint skillId, InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase )
	{
		// A 0 id clears all four labels, including the "after" side, whatever value holds.
		if( skillId == 0 )
		{
			beforeTitle.text = string.Empty;
			beforeDesc.text  = string.Empty;
			afterTitle.text	 = string.Empty;
			afterDesc.text	 = string.Empty;

			return;
		}

		Skill skill = ed.GetSkill( skillId );
		// value is read as the skill id after the change.
		Skill afterSkill = ed.GetSkill((uint)dataBase.value);

		beforeTitle.text = ed.GetLanguageData( skill.langNameID );
		beforeDesc.text  = ed.GetSkillInfoText( skill.id );
		afterTitle.text	 = ed.GetLanguageData( afterSkill.langNameID );
		afterDesc.text	 = ed.GetSkillInfoText( afterSkill.id );
	}

	/// <summary>
	/// タイトルバックの変更
	/// </summary>
	/// <param name="statusTokkouType">対象のスキルステータス</param>
	void ChangeTitleBG( ExternalData.StatusTokkouType statusTokkouType )
	{
		// Skill and SSkill differ only in the colour of the "before" title background. FSKill and
		// BSKill hide it and show fbSkillTitleBG instead.
		switch( statusTokkouType )
		{
		// スキルアイテム
		case ExternalData.StatusTokkouType.Skill:
			fbSkillTitleBG.SetActive( false );

			beforeSkillTitleBG.gameObject.SetActive( true );
			beforeSkillTitleBG.color = SkillTitleBGColor;
			break;

		// SSKILL情報
		case ExternalData.StatusTokkouType.SSkill:
			fbSkillTitleBG.SetActive( false );

			beforeSkillTitleBG.gameObject.SetActive( true );
			beforeSkillTitleBG.color = SSkillTitleBGColor;
			break;

		// FSKILL情報
		case ExternalData.StatusTokkouType.FSKill:
			fbSkillTitleBG.SetActive( true );

			beforeSkillTitleBG.gameObject.SetActive( false );
			break;

		// BSKILL情報
		case ExternalData.StatusTokkouType.BSKill:
			fbSkillTitleBG.SetActive( true );

			beforeSkillTitleBG.gameObject.SetActive( false );
			break;
		}
	}
}
