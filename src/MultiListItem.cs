/*
 * Fills one multiplayer room card from a friend's FriendData. Awake creates the unit icon and its
 * texture under unitAnchor, so SetData must run after it. SetData sets the leader icon and turns
 * on stage type icons by category. It shows either a stage or chapter number or an event banner,
 * lights one lamp per player in the room, and sets the host name, comment and ranking frame.
 * OnClickGimmick later opens the map gimmick view for the mission stored by SetData.
 */
using UnityEngine;
using System;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using Net;

/// <summary>
/// コネクトフレンドスクロールアイテム
/// </summary>
public class MultiListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;

	public UILabel stegeName;

	public UITexture[] stageType;

	public UISprite stageTypeBg;

	public UILabel stageLabel;

	public UILabel stateNum;

	public BannerEventStageBase eventBanner;

	public PlayerLump[] playerLump;

	public GameObject unitAnchor;

	public UILabel hostName;

	public UILabel hostComment;

	/// <summary>
	/// ユニット作成用プレハブ
	/// </summary>
	public UnitIconBase unitIconBase;
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;

	public LeagueRankingFrame leagueRankingFrame;

	private uint missionId;

	// Stage categories of another version that GameConfig.StageCategory lacks (growing it would change its Enum.GetValues
	// loops that index stageInfo.stages): values no stage of this version has, so these cases stay unused here.
	private const GameConfig.StageCategory Boss = (GameConfig.StageCategory)100, Request = (GameConfig.StageCategory)101,
		Challenge = (GameConfig.StageCategory)102, BattleStone = (GameConfig.StageCategory)103, Place = (GameConfig.StageCategory)104;

	/// <summary>
	/// A frame id of 0 is passed straight to LeagueRankingFrame.
	/// </summary>
	public void SetFrame(uint _frameId = 0)
	{
		leagueRankingFrame.SetFrame(_frameId);
	}

	//------------------------------
	// Public methods
	//------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitAnchor.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
	}

	public void SetData(FriendData _friendData)
	{

		// The CharaData built from the friend record drives the unit icon.
		var sd = new CharaData(_friendData);

		// ユニットアイコンをセット
		unitIconBase.EditUnitData(
			_isCollider: true,
			_isLongPress: true,
			_isChangePosition: false,
			_charaData: sd,
			_isSelecter: false,
			_isGetUnitData: false,
			_sortType: InfiniteScrollItemBase.SortType.Level,
			_friendData: _friendData
		);

		//ステージ種別表示をオフにする
		stageType[0].enabled = false;
		// All five icons are cleared first so a reused card shows none from an earlier room. The
		// array must hold at least five entries.
		stageType[1].enabled = false;
		stageType[2].enabled = false;
		stageType[3].enabled = false;
		stageType[4].enabled = false;

		switch ((GameConfig.StageCategory)_friendData.stageType)
		{
		// Each category turns on a pair of icons: index 3 or 4 with index 0 or 1. Place and Event
		// share index 2.
		case Boss:
			//DLC緊急依頼時
			stageType[3].enabled = true;
			stageType[0].enabled = true;
			break;
		case Request:
			//依頼時
			stageType[3].enabled = true;
			stageType[1].enabled = true;
			break;
		case Challenge:
			//DLCチャレンジ時
			stageType[4].enabled = true;
			stageType[0].enabled = true;
			break;
		case BattleStone:
			//DLC対戦石化時
			stageType[4].enabled = true;
			stageType[1].enabled = true;
			break;
		case Place:
			//フィールド時
		case GameConfig.StageCategory.Event:
			//フィールド時
			stageType[2].enabled = true;
			break;
		}

		StageData s = ed.GetStageData((GameConfig.StageCategory)_friendData.stageType, _friendData.stageId);
		MissionInfo mission = ed.GetMissionInfo(_friendData.missionId);
		// Stored for OnClickGimmick, even when the stage or mission lookup below fails.
		missionId = _friendData.missionId;

		if (mission != null && s != null)
		{

			stegeName.text = ed.GetLanguageData(mission.langMissionTitleId);

			switch ((GameConfig.StageCategory)s.category)
			{
			//DLC
			case Challenge:
			case BattleStone:
				stageLabel.enabled = true;
				stateNum.enabled = true;
				this.eventBanner.transform.gameObject.SetActive(false);
				this.stageLabel.text = "CHAPTER";
				// The leading spaces pad the number after the CHAPTER label.
				this.stateNum.text = String.Format("    {0}", mission.publicID);
				break;
				//イベント系
			case Place:
			case GameConfig.StageCategory.Event:
				stageLabel.enabled = false;
				stateNum.enabled = false;
				this.eventBanner.transform.gameObject.SetActive(true);
				if (eventBanner != null)
				{
					// Saves the texture depth before Initialize and restores it afterwards, so the
					// banner keeps its layering in this card.
					var depth = eventBanner.texture.depth;
					eventBanner.Initialize((uint)s.imageId);
					eventBanner.texture.depth = depth;
				}
				break;
			//通常系
			default:
				stageLabel.enabled = true;
				stateNum.enabled = true;
				this.eventBanner.transform.gameObject.SetActive(false);
				this.stageLabel.text = "STAGE";
				// Two-digit fields, so stage publicID 3 with mission publicID 7 shows " 03-07".
				this.stateNum.text = String.Format(
					" {0:D2}-{1:D2}",
					s.publicID,
					mission.publicID
				);
				break;
			}
		}
		else
		{
			// When the stage or the mission can't be found, the name shows a dash and both number
			// labels are hidden.
			this.stegeName.text = "-";
			this.stageLabel.enabled = false;
			this.stateNum.enabled = false;
		}

		for (int i = 0; i < this.playerLump.Length; i++)
		{
			// Lamps below playerCount are on. With 4 lamps and playerCount 2, lamps 0 and 1 are on
			// and 2 and 3 are off.
			if (i < _friendData.playerCount)
			{
				this.playerLump[i].onTexture.enabled = true;
				this.playerLump[i].offTexture.enabled = false;
			}
			else
			{
				this.playerLump[i].onTexture.enabled = false;
				this.playerLump[i].offTexture.enabled = true;
			}
		}

		//プレイヤーネーム
		hostName.text = _friendData.player_name;

		this.hostComment.text = _friendData.comment;

		this.SetFrame(_friendData.rtpvp2_frame_id);

	}

	public void OnClickGimmick()
	{
		var play = SingleObject<AudioManager>.instance;
		play.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		cm.MapGimmickOpen(missionId);
	}

	[Serializable]
	public class PlayerLump
	{
		public UITexture onTexture;

		public UITexture offTexture;
	}
}
