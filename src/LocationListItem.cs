/*
 * Fills one roll-list entry of the location page from a LocationDeck and handles that entry's
 * buttons. SetItem looks the deck up by index in the page manager's locationDecks and fetches its
 * characters through GetCharaDatas. It then hands off to SetTeamCharas for the two member deck
 * types or to SetMultiTeamCharas for standby decks. Both fill the slot units, set tokkou icons,
 * toggle anchors through SetLocationActiveAnchor and pick the layout with SetBuddyMode.
 * MultiWindowState, set by the standby path, makes later SetTeamCharas calls skip the
 * connect-skill icon pass. updateCount counts down over the first frames after Start, and
 * isRendered turns true once it reaches zero.
 */
using ExitGames.Client.MultiplayCode;
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationListItem : LanguageUtil
{
	/// <summary>
	/// Slot views for the deck; the connect-skill checks only look at even slots 0, 2 and 4.
	/// </summary>
	public LocationListItemUnit[] itemUnits = new LocationListItemUnit[5];

	public UILabel deckNo;

	public GameObject TeamNumberAnchor;

	public GameObject UnitListObjectAnchor;

	public GameObject KickButtonsAnchor;

	public GameObject[] KickButtons;

	public UILabel[] PlayerNameValue;

	public GameObject TeamInfo;

	public UILabel teamTotalCost;

	public UILabel teamMaxCost;

	public UILabel teamTotalHp;

	public GameObject normalWindow;

	public GameObject multiWindow;

	public UIGrid buddyGrid;

	public GameObject LeftButton;

	public GameObject RightButton;

	public GameObject connectSkillButton;

	public GameObject leagueTitles;

	public GameObject leaguePlatePrefab;

	public Transform[] leaguePlateParents = new Transform[3];

	public LeagueLeaguePlate[] leaguePlates = new LeagueLeaguePlate[3];

	public UISprite BG_R;

	public UISprite BG_G;

	public UISprite BG_B;

	/// <summary>
	/// Cleared in Start and set by SetMultiTeamCharas; while it is true, SetTeamCharas skips
	/// connect-skill icons and the solo connect-skill animation.
	/// </summary>
	private bool MultiWindowState;

	[NonSerialized]
	public int itemIndex;

	[NonSerialized]
	public int deckIndex;

	/// <summary>
	/// Start sets this to 2 and Update lowers it once per frame, so isRendered becomes true on the
	/// second Update.
	/// </summary>
	[NonSerialized]
	public int updateCount;

	private static Action<Action> ipa;

	/// <summary>
	/// Must be assigned before SetItem or any click handler runs, because they read
	/// locationPageManager, transitMode and cm from it.
	/// </summary>
	public ManagerPageBase _mpb
	{
		get;
		set;
	}

	public bool isRendered
	{
		get
		{
			return this.updateCount == 0;
		}
	}

	private void Start()
	{
		this.updateCount = 2;
		this.MultiWindowState = false;
	}

	private void Update()
	{
		if (this.updateCount > 0)
		{
			this.updateCount--;
		}
	}

	/// <summary>
	/// deckType picks the view, and the two member types differ only in the withFriend flag. An
	/// out-of-range deckIndex throws from the list lookup.
	/// </summary>
	public void SetItem(int deckIndex)
	{
		this.deckIndex = deckIndex;
		LocationDeck locationDeck = this._mpb.locationPageManager.locationDecks[deckIndex];
		switch (locationDeck.deckType)
		{
		case LocationDeck.DeckType.DeckMembersWithFriend:
			this.SetTeamCharas(locationDeck.teamNo, this.GetCharaDatas(locationDeck), true, locationDeck.isChangePosition);
			break;
		case LocationDeck.DeckType.DeckMembersWithoutFriend:
			this.SetTeamCharas(locationDeck.teamNo, this.GetCharaDatas(locationDeck), false, locationDeck.isChangePosition);
			break;
		case LocationDeck.DeckType.MultiStandby:
			this.SetMultiTeamCharas(locationDeck.teamNo, this.GetCharaDatas(locationDeck), locationDeck.playerDatas);
			break;
		}
	}

	/// <summary>
	/// Passes the team number, not the index, so deckIndex 0 asks for team 1. A deck type outside
	/// the switch returns the empty list created up front.
	/// </summary>
	private List<CharaData> GetCharaDatas(LocationDeck locationDeck)
	{
		List<CharaData> result = new List<CharaData>();
		switch (locationDeck.deckType)
		{
		case LocationDeck.DeckType.DeckMembersWithFriend:
			result = this.ed.GetTeamCharaDatas((uint)locationDeck.teamNo, true);
			break;
		case LocationDeck.DeckType.DeckMembersWithoutFriend:
			result = this.ed.GetTeamCharaDatas((uint)locationDeck.teamNo, false);
			break;
		case LocationDeck.DeckType.MultiStandby:
			// Standby decks ignore teamNo and use getMultiTeamCharaData as it is.
			result = this.ed.getMultiTeamCharaData;
			break;
		}
		return result;
	}

	private void SetTeamCharas(int _team_no, List<CharaData> teamCharas, bool withFriend, bool _isChangePosition = false)
	{
		int num = this.ed.userInfo.playerData.u_chara_team_mission.Count;
		// Shows the team name, a slash and the number of u_chara_team_mission entries, for example
		// name/4 when there are four entries.
		this.deckNo.text = this.ed.GetMissionTeamName(_team_no) + "/" + num.ToString();
		for (int i = 0; i < 6; i++)
		{
			CharaData _charaData = null;
			// A slot past the end of teamCharas, or a null list, leaves _charaData null, and
			// SetUnitIconData then ejects that slot.
			try
			{
				_charaData = teamCharas[i];
			}
			catch (Exception)
			{
			}
			// The slot whose locaionId is 5 is treated as the friend slot and never shows the
			// tokkou icon.
			bool _isFriend = this.itemUnits[i].locaionId == 5;
			this.itemUnits[i].SetState(i, _charaData, _isChangePosition, _isFriend, _team_no);
			// The icon shows only on the current mission team, for a filled non-friend slot that
			// passes IsTokkouChara.
			if (this.ed.getCurrentMissionTeamNo != _team_no || this.itemUnits[i].unit == null || _isFriend)
			{
				this.itemUnits[i].unitIconBase.SetTokkouIcon(false);
			}
			else
			{
				if (withFriend)
				{
					if (!this.ed.IsTokkouChara((int)this.itemUnits[i].unit.id, true))
					{
						this.itemUnits[i].unitIconBase.SetTokkouIcon(false);
						continue;
					}
				}
				else
				{
					// Guest setting modes reached with the Default caller never show the icon.
					if ((this._mpb.transitMode == TransitMode.Location_Top_mission_Guest_Setting || this._mpb.transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting) && SingleObject<MultiplayManager>.instance.connectCaller == MultiplayManager.CallerType.Default)
					{
						this.itemUnits[i].unitIconBase.SetTokkouIcon(false);
						continue;
					}
					// The second IsTokkouChara argument is true for host and guest-mode settings
					// and for guest settings reached through the Mail caller; otherwise it is
					// false, as for solo setting.
					if (!this.ed.IsTokkouChara((int)this.itemUnits[i].unit.id, (this._mpb.transitMode == TransitMode.Location_Top_mission_Host_Setting || this._mpb.transitMode == TransitMode.Location_Top_mission_Guest_mode_Setting || this._mpb.transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting || this._mpb.transitMode == TransitMode.Location_Top_ChangePosition_mission_Host_Setting || (this._mpb.transitMode == TransitMode.Location_Top_mission_Guest_Setting && SingleObject<MultiplayManager>.instance.connectCaller == MultiplayManager.CallerType.Mail) || (this._mpb.transitMode == TransitMode.Location_Top_ChangePosition_mission_Guest_Setting && SingleObject<MultiplayManager>.instance.connectCaller == MultiplayManager.CallerType.Mail))))
					{
						this.itemUnits[i].unitIconBase.SetTokkouIcon(false);
						continue;
					}
				}
				this.itemUnits[i].unitIconBase.SetTokkouIcon(true);
			}
		}
		// Connect-skill icons and the switch animation run only for the team currently chosen for
		// the mission.
		if (this.ed.getCurrentMissionTeamNo == _team_no)
		{
			if (!this.MultiWindowState)
			{
				List<Unit> list = new List<Unit>();
				// Collects units from slots 0, 2 and 4 that are set and have a nonzero id.
				for (int j = 0; j < 3; j++)
				{
					int num2 = j * 2;
					if (this.itemUnits[num2].unit != null && this.itemUnits[num2].unit.id != 0u)
					{
						list.Add(this.itemUnits[num2].unit);
					}
				}
				// All three must be present; with fewer, earlier connect-skill icons stay as they
				// were. With all three filled, list index k maps back to slot k*2.
				if (list.Count > 2)
				{
					// Each unit's nonzero skills are tested against the other two units. The first
					// match turns the icon on and later results are ignored; a miss before any
					// match turns it off. Example: skills [a, b] where a misses and b matches end
					// with the icon on. A unit with no nonzero skills keeps its old icon.
					for (int k = 0; k < 3; k++)
					{
						List<Unit> list2 = new List<Unit>();
						for (int l = 0; l < 3; l++)
						{
							if (k != l)
							{
								list2.Add(list[l]);
							}
						}
						bool flag = false;
						for (int m = 0; m < list[k].connectSkills.Length; m++)
						{
							if (list[k].connectSkills[m] != 0u)
							{
								Unit[] array = this.ed.ConnectSkillMatch(list[k].connectSkills[m], list2.ToArray());
								if (!flag)
								{
									if (array.Length > 0)
									{
										if (this.itemUnits[k * 2].unitIconBase != null)
										{
											this.itemUnits[k * 2].unitIconBase.SetCSkillIcon(true);
										}
										flag = true;
									}
									else if (this.itemUnits[k * 2].unitIconBase != null)
									{
										this.itemUnits[k * 2].unitIconBase.SetCSkillIcon(false);
									}
								}
							}
						}
					}
				}
				// The team connect-skill animation plays only when the transit target is solo
				// setting.
				TransitMode to = (TransitMode)this.ed.transitParam.to;
				if (to == TransitMode.Location_Top_mission_Solo_Setting)
				{
					this.cm.PlayConnectSkillAnimMissionTeam();
				}
			}
			this.StartSwitchingAnimation();
		}
		this.teamTotalHp.text = this.ed.GetMissionTeamHP((uint)_team_no).ToString();
		int num3 = this.ed.GetMissionTeamCost((uint)_team_no);
		int num4 = (int)this.ed.getMaxTeamCost;
		// A cost over the maximum gets a colour tag, so 32 against a maximum of 30 becomes
		// "[ffff00]32"; a cost equal to the maximum stays plain.
		string arg = (num3 <= num4) ? string.Empty : "[ffff00]";
		this.teamTotalCost.text = string.Format("{0}{1}", arg, num3);
		this.teamMaxCost.text = num4.ToString();
		this.SetLocationActiveAnchor();
		// Member decks always use the normal layout with the connect-skill button visible.
		this.SetBuddyMode(false);
		// Resets the three background sprites to fixed colours on every team render.
		this.BG_R.color = new Color(0.8509804f, 0.17254902f, 0.25490198f);
		this.BG_G.color = new Color(0.3019608f, 0.5411765f, 0.23921569f);
		this.BG_B.color = new Color(0.15686275f, 0.49019608f, 0.8f);
		this.TeamInfo.SetActive(true);
	}

	/// <summary>
	/// Skips slots whose unit is null, such as ejected slots or friend placeholders.
	/// </summary>
	private void StartSwitchingAnimation()
	{
		int num = this.itemUnits.Length;
		for (int i = 0; i < num; i++)
		{
			if (this.itemUnits[i].unit != null)
			{
				this.itemUnits[i].unitIconBase.StartSwitchAnimation();
			}
		}
	}

	/// <summary>
	/// Standby view: every slot is filled, with a new CharaData for missing entries, and each slot
	/// goes to SetState as a friend slot with position changes off.
	/// </summary>
	private void SetMultiTeamCharas(int _team_no, List<CharaData> teamCharas, List<PlayerData> playerDatas)
	{
		this.MultiWindowState = true;
		for (int i = 0; i < 6; i++)
		{
			CharaData charaData = null;
			// For example, with four characters, slots 4 and 5 get a new CharaData.
			if (teamCharas.Count < i + 1)
			{
				charaData = new CharaData();
			}
			else
			{
				charaData = teamCharas[i];
			}
			this.itemUnits[i].SetState(i, charaData, false, true, _team_no);
			// Unlike the team path, this check ignores the current team and always passes true.
			if (this.itemUnits[i].unit == null || !this.ed.IsTokkouChara((int)this.itemUnits[i].unit.id, true))
			{
				this.itemUnits[i].unitIconBase.SetTokkouIcon(false);
			}
			else
			{
				this.itemUnits[i].unitIconBase.SetTokkouIcon(true);
			}
		}
		if (this.ed.getCurrentMissionTeamNo == _team_no)
		{
			List<Unit> list = new List<Unit>();
			for (int j = 0; j < 3; j++)
			{
				int num = j * 2;
				if (this.itemUnits[num].unit != null && this.itemUnits[num].unit.id != 0u)
				{
					list.Add(this.itemUnits[num].unit);
				}
			}
		}
		this.StartSwitchingAnimation();
		this.SetLocationActiveAnchor();
		this.SetBuddyMode(true);
		// Row 0 never gets a kick button. Rows 1 and 2 get a kick button and their plate only
		// while the index is below PlayerCountInRoom. Plates are created on first use and kept,
		// and a plate's parent shows only for a nonzero rtpvp2_title_id. Row 0 and every occupied
		// row need a playerDatas entry.
		for (int k = 0; k < 3; k++)
		{
			if (this.leaguePlates[k] == null)
			{
				this.leaguePlates[k] = ResourceManager.CreateObject<LeagueLeaguePlate>(this.leaguePlatePrefab, this.leaguePlateParents[k]);
			}
			if (k == 0)
			{
				this.KickButtons[k].SetActive(false);
				this.leaguePlateParents[k].gameObject.SetActive(playerDatas[k].rtpvp2_title_id != 0u);
				this.leaguePlates[k].SetLeaguePlate(playerDatas[k].rtpvp2_title_id);
			}
			else if (k < SingleObject<MultiplayManager>.instance.PlayerCountInRoom)
			{
				this.KickButtons[k].SetActive(true);
				this.leaguePlateParents[k].gameObject.SetActive(playerDatas[k].rtpvp2_title_id != 0u);
				this.leaguePlates[k].SetLeaguePlate(playerDatas[k].rtpvp2_title_id);
			}
			else
			{
				this.KickButtons[k].SetActive(false);
				this.leaguePlateParents[k].gameObject.SetActive(false);
			}
		}
		// Reads one playerDatas entry per name label, so playerDatas needs at least as many
		// entries as PlayerNameValue.
		for (int l = 0; l < this.PlayerNameValue.Length; l++)
		{
			this.PlayerNameValue[l].text = playerDatas[l].player_name;
		}
		this.TeamInfo.SetActive(false);
		// Any open nested-1 window is closed when the standby view is shown.
		if (this.cm.pageManager.rootPageNested1Window.gameObject.activeSelf)
		{
			this.cm.pageManager.pageNested1Window.Close();
		}
	}

	/// <summary>
	/// Multi mode shows the multi window and league titles, hides the normal window and the
	/// connect-skill button, sets grid cell width 8 instead of 0 and moves the grid to x -36
	/// instead of -38, with y fixed at -31.
	/// </summary>
	public void SetBuddyMode(bool _isMultiMode = false)
	{
		this.normalWindow.SetActive(!_isMultiMode);
		this.connectSkillButton.SetActive(!_isMultiMode);
		this.multiWindow.SetActive(_isMultiMode);
		this.leagueTitles.SetActive(_isMultiMode);
		this.buddyGrid.cellWidth = ((!_isMultiMode) ? 0 : 8);
		this.buddyGrid.enabled = true;
		Vector3 localPosition = new Vector3((float)((!_isMultiMode) ? -38 : -36), -31f);
		this.buddyGrid.transform.localPosition = localPosition;
	}

	/// <summary>
	/// The team number shows for all top and setting targets and the kick buttons only for host
	/// standby. Guest standby hides both, and any other target leaves both anchors unchanged.
	/// </summary>
	private void SetLocationActiveAnchor()
	{
		TransitMode to = (TransitMode)this.ed.transitParam.to;
		switch (to)
		{
		case TransitMode.Location_Top:
		case TransitMode.Location_Top_mission_Solo_Setting:
		case TransitMode.Location_Top_mission_Host_Setting:
		case TransitMode.Location_Top_mission_Guest_Setting:
		case TransitMode.Location_Top_mission_Guest_mode_Setting:
		case TransitMode.Location_Top_ChangePosition:
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
			this.TeamNumberAnchor.SetActive(true);
			this.KickButtonsAnchor.SetActive(false);
			break;
		case TransitMode.Location_Top_mission_Host_standby:
			this.TeamNumberAnchor.SetActive(false);
			this.KickButtonsAnchor.SetActive(true);
			break;
		case TransitMode.Location_Top_mission_Guest_standby:
		case TransitMode.Location_Top_mission_Guest_mode_standby:
			this.TeamNumberAnchor.SetActive(false);
			this.KickButtonsAnchor.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Writes names in order; labels beyond the end of NameList keep their old text, and NameList
	/// must not be longer than PlayerNameValue.
	/// </summary>
	public void SetPlayerNameList(List<string> NameList)
	{
		for (int i = 0; i < NameList.Count; i++)
		{
			this.PlayerNameValue[i].text = NameList[i];
		}
	}

	/// <summary>
	/// The position-change button is grayed out on the two skill tabs and active on the Parameter
	/// tab.
	/// </summary>
	public void UpdateTabType()
	{
		switch (this.ed.tabItemTypeLocation)
		{
		case ExternalData.TabItemTypeLocation.Parameter:
			this._mpb.locationPageManager.dataPageLocationTop.CbsUnitPositionChangeButton.ChangeGrayOutMode(false);
			break;
		case ExternalData.TabItemTypeLocation.BadySkill:
		case ExternalData.TabItemTypeLocation.FieldSkill:
			this._mpb.locationPageManager.dataPageLocationTop.CbsUnitPositionChangeButton.ChangeGrayOutMode(true);
			break;
		}
	}

	/// <summary>
	/// Moves the roll list's center one entry back; a center index of 2 becomes 1.
	/// </summary>
	public void OnClickDeckLeftButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int centerItemIndex = this._mpb.locationPageManager.dataPageLocationTop.rollListAdviser.GetCenterItemIndex();
		this._mpb.locationPageManager.dataPageLocationTop.rollListAdviser.SetCenterChild(centerItemIndex - 1);
	}

	public void OnClickDeckRightButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int centerItemIndex = this._mpb.locationPageManager.dataPageLocationTop.rollListAdviser.GetCenterItemIndex();
		this._mpb.locationPageManager.dataPageLocationTop.rollListAdviser.SetCenterChild(centerItemIndex + 1);
	}

	/// <summary>
	/// Builds two parallel lists with one entry per slot, using a new Unit or CharaData for empty
	/// slots so positions stay aligned, and passes them with TeamAll to the detail window. The
	/// callback only closes it.
	/// </summary>
	public void OnClickConnectSkillButton()
	{
		List<Unit> list = new List<Unit>();
		List<CharaData> list2 = new List<CharaData>();
		LocationListItemUnit[] array = this.itemUnits;
		for (int i = 0; i < array.Length; i++)
		{
			LocationListItemUnit locationListItemUnit = array[i];
			list.Add((locationListItemUnit.unit == null) ? new Unit() : locationListItemUnit.unit);
			list2.Add((locationListItemUnit.chara == null) ? new CharaData() : locationListItemUnit.chara);
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this._mpb.cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail, delegate(Action closeDialog)
		{
			closeDialog();
		}, new object[]
		{
			list,
			CommonManager.TeamConnectSkillDetailType.TeamAll,
			list2
		});
	}

	/// <summary>
	/// Kick buttons map to player indices 1 and 2, matching the rows that SetMultiTeamCharas gives
	/// kick buttons.
	/// </summary>
	public void OnClick2ndKickButton()
	{
		SingleObject<MultiplayManager>.instance.KickPlayerByIndex(1);
	}

	public void OnClick3rdKickButton()
	{
		SingleObject<MultiplayManager>.instance.KickPlayerByIndex(2);
	}

	/// <summary>
	/// Each tab handler stores its type in tabItemTypeLocation and then asks the page manager to
	/// refresh the tab state.
	/// </summary>
	public void OnClickParameterTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.Parameter;
		this._mpb.locationPageManager.SetTabsState();
	}

	public void OnClickBadySkillTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.BadySkill;
		this._mpb.locationPageManager.SetTabsState();
	}

	public void OnClickFieldSkillTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.ed.tabItemTypeLocation = ExternalData.TabItemTypeLocation.FieldSkill;
		this._mpb.locationPageManager.SetTabsState();
	}

	/// <summary>
	/// With a prologue event id of 1 or more and isStoryPlay set, the story player scene loads;
	/// every other case goes to solo stage selection.
	/// </summary>
	public void OnClickMissionStart()
	{
		if (this.ed.GetMissionInfo(this.ed.missionId).prologueEventId >= 1)
		{
			if (this.ed.userInfo.isStoryPlay)
			{
				this.sm.LoadScene(SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top, false, false, null);
				return;
			}
			this.um.OnClickSelectMissionStageSolo();
			return;
		}
		else
		{
			this.um.OnClickSelectMissionStageSolo();
		}
	}
}
