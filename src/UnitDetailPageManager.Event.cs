/*
 * Handles taps on the unit detail screen and switches its input and layout. The Set*Available
 * methods turn BoxColliders on or off, so input can be locked while a growth effect plays and
 * unlocked afterwards. SetChangeViewObject swaps between the full detail layout and a card-only
 * view. OnCkickChangeView runs that swap behind a scene fade, with the main UI camera off until
 * the fade ends. Tab, favorite, arrow and detail-window handlers play a sound and forward to the
 * UnitDetail component or to PageDetailStatus; most of them return early while a fade runs or a
 * tutorial is open. The Next handlers run callbacks that PageDetailStatus.Start stores in
 * ExternalData.
 */
using UnityEngine;


public partial class UnitDetailPageManager : ManagerPageBase
{

	/// <summary>
	/// Scene references for the detail layout; the nested page classes reach the same instance
	/// through udpm.dataPageUnitDetail.
	/// </summary>
	public DataPageUnitDetail dataPageUnitDetail;
	public DataPageUnitDetailOptionPanel dataPageUnitDetailOptionPanel;
	
	/// <summary>
	/// Only direct children of the tabs object are visited, and only their own BoxCollider is
	/// switched. Children without one are skipped, and the tab objects stay visible either way.
	/// </summary>
	public void SetAllTabAvailable(bool _availability)
	{
		for(int i = 0; i < this.dataPageUnitDetail.tabs.transform.childCount; i++)
		{
			Transform tab = this.dataPageUnitDetail.tabs.transform.GetChild(i);
			BoxCollider tabCollider = tab.GetComponent<BoxCollider>();
			if(tabCollider != null)
			{
				tabCollider.enabled = _availability;
			}
		}
	}
	
	/// <summary>
	/// Locks or unlocks only the toggle button's BoxCollider and leaves the button visible; if it
	/// has no collider, the call does nothing.
	/// </summary>
	public void SetChangeViewButtonAvailable(bool _availability)
	{
		GameObject changeViewButton = unitDetailPageManager.dataPageUnitDetailOptionPanel.changeViewButton;
		BoxCollider changeViewButtonCollider = changeViewButton.GetComponent<BoxCollider>();
		
		if(changeViewButtonCollider != null)
		{
			changeViewButtonCollider.enabled = _availability;
		}
	}
	
	/// <summary>
	/// Each of the five colliders is null-checked on its own, so one missing collider does not stop
	/// the others from being switched.
	/// </summary>
	public void SetUnitDetailColliderAvailable(bool _availability)
	{
		BoxCollider MissionStatusCollider = this.dataPageUnitDetail.unitDetail.MissionStatus.GetComponent<BoxCollider>();
		BoxCollider NinkaiStatusCollider = this.dataPageUnitDetail.unitDetail.NinkaiStatus.GetComponent<BoxCollider>();
		BoxCollider ConnectSkillButtonCollider = this.dataPageUnitDetail.unitDetail.ConnectSkillButton.GetComponent<BoxCollider>();
		BoxCollider CharaTypeCollider = this.dataPageUnitDetail.unitDetail.CharaType.GetComponent<BoxCollider>();
		BoxCollider ChangeDetailButton_MissionCollider = this.dataPageUnitDetail.ChangeDetailButton_Mission.GetComponent<BoxCollider>();
			
		if(MissionStatusCollider != null)
		{
			MissionStatusCollider.enabled = _availability;
		}
		
		if(NinkaiStatusCollider != null)
		{
			NinkaiStatusCollider.enabled = _availability;
		}
		
		if(ConnectSkillButtonCollider != null)
		{
			ConnectSkillButtonCollider.enabled = _availability;
		}
		
		if(CharaTypeCollider != null)
		{
			CharaTypeCollider.enabled = _availability;
		}
		
		if(ChangeDetailButton_MissionCollider != null)
		{
			ChangeDetailButton_MissionCollider.enabled = _availability;
		}
	}
	
	
	
	/// <summary>
	/// _isUnitDetail true shows the full detail panels and false hides them for the card view.
	/// _isChangeViewButton drives the toggle button separately, so the effect pages can pass false
	/// to hide it while the card is also hidden.
	/// </summary>
	public void SetChangeViewObject(bool _isUnitDetail, bool _isChangeViewButton)
	{
		
		unitDetailPageManager.dataPageUnitDetail.SetChangeViewCharaData(_isUnitDetail);
		
		unitDetailPageManager.dataPageUnitDetail.infoBg.SetActive(_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.ability.SetActive(_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.infoPanel.SetActive(_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.tabs.SetActive(_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.abilityObject.SetActive(_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.detailNextCollider.enabled = (_isUnitDetail);
		unitDetailPageManager.dataPageUnitDetail.unitDetail.exAwakeInfoObject.SetActive(_isUnitDetail);

		// In card view the arrows sit 220 units below the stored arrowPosY, and in detail view
		// they sit exactly at it. With arrowPosY 0, which PageDetailStatus.Start sets, card view
		// puts them at y = -220.
		Vector3 arrowPos = unitDetailPageManager.dataPageUnitDetail.arrow.transform.localPosition;
		arrowPos.y = (!_isUnitDetail)? unitDetailPageManager.dataPageUnitDetail.arrowPosY-220 : unitDetailPageManager.dataPageUnitDetail.arrowPosY;
		unitDetailPageManager.dataPageUnitDetail.arrow.transform.localPosition = arrowPos;

		
		// Lets the status page show or hide the effect controller's overlay in step with the
		// layout.
		pageDetailStatus.SetChangeView(_isUnitDetail);

        unitDetailPageManager.dataPageUnitDetailOptionPanel.changeViewButton.SetActive(_isChangeViewButton);

		unitDetailPageManager.dataPageUnitDetail.ChangeDetailButton_Mission.SetActive(_isUnitDetail);
	}
	
	/// <summary>
	/// isChangeView is flipped as soon as the fade is queued, while the layout swap itself happens
	/// later inside the fade-in callback. The two Next handlers read this flag, so they are ignored
	/// from this tap on. The main UI camera stays off from the tap until the fade-out callback
	/// runs.
	/// </summary>
	public void OnCkickChangeView()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		if(!dataPageUnitDetail.isChangeView)
		{
			SetEnableMainUICamera(false);
			cm.SceneFadeIn(()=>
			           {
				SetChangeViewObject(false, true);
				cm.SceneFadeOut(()=>
				                {
					SetEnableMainUICamera(true);
				});
			});
			dataPageUnitDetail.isChangeView = true;
		}else
		{
			SetEnableMainUICamera(false);
			cm.SceneFadeIn(()=>
			           {
				SetChangeViewObject(true, true);
				cm.SceneFadeOut(()=>
				                {
					SetEnableMainUICamera(true);
				});
			});
			dataPageUnitDetail.isChangeView = false;
		}
	}
	
	
	/// Unit status tap
	public void OnClickStatusTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		// Each tab handler passes ExternalData's current detail unit to UnitDetail, which decides
		// what the tab shows.
		dataPageUnitDetail.unitDetail.TabEnableStatus(ed.getDetailUnitData);
	}
	
	/// Unit passive tap
	public void OnClickPassiveTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		dataPageUnitDetail.unitDetail.TabEnablePassive(ed.getDetailUnitData);
	}
	
	/// Unit skill tap
	public void OnClickSkillTab()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		dataPageUnitDetail.unitDetail.TabEnableSkill(ed.getDetailUnitData);
	}
	
	public void OnClickFavorite()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Adding 1 and taking the result mod 2 flips the flag, e.g. 1 becomes 2 and then 0, so the
		// chara goes into removeList; 0 becomes 1 and goes into addList.
		int curFavoriteFlag = GetCharaData().favorite_flag;
		curFavoriteFlag += 1;
		curFavoriteFlag %= 2;

		var addList = new System.Collections.Generic.List<ulong>();
		var removeList = new System.Collections.Generic.List<ulong>();
		Net.CharaData favoriteDetail = null;
		favoriteDetail = GetCharaData();
		if(curFavoriteFlag == 0)
		{
			removeList.Add(favoriteDetail.chara_no);
		}
		else
		{
			addList.Add(favoriteDetail.chara_no);
		}
		// Each request carries one chara_no in one list and leaves the other list empty.
		nm.CharaFavarite(addList.ToArray(),removeList.ToArray(),(res)=>
		{
			// The local record, ExternalData's player copy and the icon only change when the
			// response passes IsConflictResponseOk; on any other status nothing changes locally.
			if(NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
                GetCharaData().favorite_flag = (byte)curFavoriteFlag;

                ed.SetPlayerCharaDataFavorite(favoriteDetail.chara_no, (byte)curFavoriteFlag );

				// The new flag (0 or 1) is used directly as the index into favoriteIconName.
				dataPageUnitDetail.unitDetail.favorite.spriteName = GameConfig.favoriteIconName[(byte)curFavoriteFlag];
			}
		});
	}
	
	/// <summary>
	/// Reads ExternalData again on every call rather than caching the record.
	/// </summary>
	Net.CharaData GetCharaData()
	{
		return ed.getDatailCharaData;
	}
	
	
	/// <summary>
	/// Ignored in card view; otherwise runs whatever callback PageDetailStatus.Start registered for
	/// the current transit mode.
	/// </summary>
	public void OnClickNext()
	{
		if(dataPageUnitDetail.isChangeView)
		{
			return;
		}
		
		if(ed.charaDetailNextCallback != null)
		{
			ed.charaDetailNextCallback();
		}
	}
	
	/// <summary>
	/// Runs the lower-area callback, which only the gacha transit modes act on.
	/// </summary>
	public void OnClickDetailNext()
	{
		if(dataPageUnitDetail.isChangeView)
		{
			return;
		}
		if(ed.charaDetailNextUnderCallback != null)
		{
			ed.charaDetailNextUnderCallback();
		}
	}
	
	
	/// <summary>
	/// Arrow taps are dropped while the system fade runs, because ToNextChara starts its own
	/// fade-in and page restart. -1 steps to the previous character.
	/// </summary>
	public void OnClickLeftArrow()
	{
		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Walks backwards through the list chosen from the screen the user came from.
		pageDetailStatus.ToNextChara(-1);
	}
	
	public void OnClickRightArrow()
	{
		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		// Walks forwards; the end of the list wraps round to its start.
		pageDetailStatus.ToNextChara(1);

	}

	/// <summary>
	/// Details of unit skill open.
	/// </summary>
	public void OnClickConnectSkillButton()
	{
		// The tutorial check comes before the fade check, so during a tutorial no sound plays
		// either.
		if(ed.isTutorialOpen)
			return;

		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		dataPageUnitDetail.unitDetail.OpenUnitConnectSkillDetail(ed.getDetailUnitData,ed.getDatailCharaData);
	}

	/// <summary>
	/// Details of unit status bonus open.
	/// </summary>
	public void OnClickMissionStatusButton()
	{
		// Tutorial and fade checks match OnClickConnectSkillButton; only the window opened
		// differs.
		if(ed.isTutorialOpen)
			return;

		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		dataPageUnitDetail.unitDetail.OpenMissionStatusWindow(ed.getDatailCharaData);
	}

	/// <summary>
	/// Details of unit status bonus open.
	/// </summary>
	public void OnClickLeagueStatusButton()
	{
		// Same guards as the mission status button, but opens the league status window.
		if(ed.isTutorialOpen)
			return;

		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		dataPageUnitDetail.unitDetail.OpenLeagueStatusWindow(ed.getDatailCharaData);
	}

	//リーグ用のステータス切り替え.
	public void OnClickStatusModeChangeButton()
	{
		if(ed.isTutorialOpen)
			return;

		if(cm.systemFade.InOperation())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
		// Toggles between League and Normal; any other value of paramMode becomes League. The
		// displayed parameters are then rebuilt for the new mode.
		if(ed.paramMode == GameConfig.BattleMode.League)
		{
			ed.paramMode = GameConfig.BattleMode.Normal;
		}
		else
		{
			ed.paramMode = GameConfig.BattleMode.League;
		}
		dataPageUnitDetail.unitDetail.OnChangeUnitDetailParam();
	}
	
	
	#region ButtonEvents
    /// <summary>
    /// Skill view for event delegation.
    /// </summary>
    public void OnClickSkillViewerButton()
    {
		// Plays the menu select sound, then hands off to um to start the skill viewer.
		SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct",ed.getSEVolume);
        um.OnClickStartSkillViewer();
    }

    public void OnClickSSkillViewerButton()
    {
		SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct",ed.getSEVolume);
		// The evolution unit is passed on only when it exists and its id differs from the
		// displayed chara_id. For example, evoUnit.id 200 with chara_id 100 sets
		// isViewSSkillAfterEvo and passes the unit; equal ids pass null and clear the flag.
		Unit evoUnit = dataPageUnitDetail.unitDetail.skill.sSkillDetail.evoUnit;
		if(evoUnit != null && ed.getDatailCharaData.chara_id != evoUnit.id)
		{
			ed.isViewSSkillAfterEvo = true;
		}
		else
		{
			evoUnit = null;
			ed.isViewSSkillAfterEvo = false;
		}
		um.OnClickStartSSkillViewer(evoUnit);
    }
	#endregion
}
