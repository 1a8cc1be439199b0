/*
 * Fills a row that compares a unit's connect skill in one slot with the skill id carried in the
 * entry's value. The keys CSkill1 to CSkill5 map to slots 0 to 4. Reward and Point entries leave
 * the row unchanged.
 */
using UnityEngine;

// 凸CSKILL情報
public class TCharaDetailListItemCSkill : TCharaDetailListItemBase
{
	public UILabel beforeTitle	= null;
	public UILabel beforeDesc	= null;
	public UILabel afterTitle	= null;
	public UILabel afterDesc	= null;
	public UILabel number		= null;

	/// <summary>
	/// 起動
	/// </summary>
	public override void Awake()
	{
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="dataBase"> アイテム情報 </param>
	/// <param name="listNo"> リストの番号 </param>
	public override void SetItem( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, int listNo )
	{
		if( dataBase == null ) return;

		switch( dataBase.tokkouType )
		{
		case ExternalData.TokkouType.Status:
			switch( ( ExternalData.StatusTokkouType )dataBase.key )
			{
			case ExternalData.StatusTokkouType.CSkill1:
				SetConnectSkillInfo( 0u, dataBase );
				break;
			case ExternalData.StatusTokkouType.CSkill2:
				SetConnectSkillInfo( 1u, dataBase );
				break;
			case ExternalData.StatusTokkouType.CSkill3:
				SetConnectSkillInfo( 2u, dataBase );
				break;
			case ExternalData.StatusTokkouType.CSkill4:
				SetConnectSkillInfo( 3u, dataBase );
				break;
			case ExternalData.StatusTokkouType.CSkill5:
				SetConnectSkillInfo( 4u, dataBase );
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
	/// CSKILL情報の設定
	/// </summary>
	void SetConnectSkillInfo( uint cSkillIndex, InfScrlTCharaDetailListItem.TCharaDetailListItemData data )
	{
		// The regular slot id decides whether the "before" side is filled or cleared.
		ConnectSkill cSkillBase = ed.GetConnectSkillData( data.unit.connectSkills[ cSkillIndex ]);
		// value holds the id of the skill after the change.
		ConnectSkill cSkillAfter = ed.GetConnectSkillData((uint)data.value);

		if(cSkillBase == null )
		{
			beforeDesc.text = string.Empty;
			beforeTitle.text = string.Empty;
		}

		else
		{
			// The slot number is shown 1-based, and only when the "before" skill exists.
			number.text		= ( cSkillIndex + 1 ).ToString();

			// The skill is looked up again through SelectCSkillId, so on league stages the
			// displayed skill comes from the league record rather than from the one checked above.
			cSkillBase = ed.GetConnectSkillData( SelectCSkillId( data, cSkillIndex ) );
			beforeTitle.text = ed.GetLanguageData(cSkillBase.nameLangId);
			beforeDesc.text = ed.GetConnectSkillEffectString((uint)cSkillBase.id);
		}
		if( cSkillAfter == null )
		{
			afterDesc.text	= string.Empty;
			afterTitle.text = string.Empty;
		}
		else
		{
			afterTitle.text = ed.GetLanguageData(cSkillAfter.nameLangId);
			afterDesc.text = ed.GetConnectSkillEffectString((uint)cSkillAfter.id);
		}
	}

	/// <summary>
	/// CSKILL IDの選択
	/// </summary>
	/// <param name="dataBase">アイテム情報</param>
	/// <param name="cSkillIndex">現在のCSKILLのインデックス</param>
	/// <returns>使用するスキルID</returns>
	uint SelectCSkillId( InfScrlTCharaDetailListItem.TCharaDetailListItemData dataBase, uint cSkillIndex )
	{
		// リーグ
		if( dataBase.stageCategory == GameConfig.StageCategory.League )
		{
			// League stages read the slot from the unit's league record.
			return	ed.GetUnitLeagueUnit( dataBase.unit.id ).l_connectSkills[ cSkillIndex ];
		}

		return	dataBase.unit.connectSkills[ cSkillIndex ];
	}
}
