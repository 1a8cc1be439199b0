/*
 * Displays one league season record as a UI row. Awake creates the league icon, the league plate
 * and six unit icons (each with its own texture child) under their anchors. SetSeasonRecordItem
 * then fills those objects from a record, so Awake must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueSeasonRecordItem : LanguageUtil
{
	public GameObject leagueIconPrefab;

	public Transform leagueIconAnchor;

	public GameObject leaguePlatePrefab;

	public Transform leaguePlateAnchor;

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public Transform unitIconAnchor;

	public UILabel titleLabel;

	public UILabel rankLabel;

	public UILabel rankPointLabel;

	public UISprite rankSprite;

	public GameObject onRoot;

	public GameObject offRoot;

	private const int MAX_UNIT_ICONS = 6;

	private LeagueLeagueIcon leagueIcon;

	private LeagueLeaguePlate leaguePlate;

	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

	public void Awake()
	{
		leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(leagueIconPrefab, leagueIconAnchor);
		leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
		// Each icon gets a texture parented to it; the list's size sets how many character slots
		// are read later.
		for (int i = 0; i < 6; i++)
		{
			UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			unitIconBases.Add(unitIconBase);
		}
	}

	public void SetSeasonRecordItem(InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord record)
	{
		leagueIcon.SetLeagueIcon(record.seasonId, record.leagueId);
		leaguePlate.SetLeaguePlate(record.seasonId, record.titleId);
		titleLabel.text = record.titleText;
		// A rank of 0 is shown as "-"; rank 5 is shown as "5" in the format text.
		rankLabel.text = string.Format(ed.GetLanguageData("common_name_423"), record.rank != 0 ? record.rank.ToString() : "-");
		ed.SetRankingTextColors(record.rank, rankLabel);
		rankSprite.spriteName = ed.GetRankingSpriteName(record.rank);
		// Resizes the sprite to the chosen rank sprite's native size.
		rankSprite.MakePixelPerfect();
		// record.charas must hold at least as many entries as there are icons.
		for (int i = 0; i < unitIconBases.Count; i++)
		{
			Net.CharaData charaData = record.charas[i];
			// A chara_id of zero or less marks an empty slot, which clears the icon.
			if (charaData.chara_id > 0)
			{
				unitIconBases[i].EditUnitData(false, false, false, charaData.Clone, false);
			}
			else
			{
				unitIconBases[i].SetEject(false);
			}
		}
	}
}
