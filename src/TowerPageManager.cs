/*
 * Runs the tower screens. A MonoBehaviour manager builds eighteen page objects once scene assets
 * are ready, and each page reports through isOnTransitMode which transit modes it belongs to, so
 * several pages can be on together, such as the reward header with any reward tab, or the confirm
 * page under the stamina dialogs. Button handlers on the manager run a few guards and then call
 * TransitTo, while the dialog pages open their dialog on the update where they turn on and move
 * onward from its callbacks. Brigade editing shares the selected team number, the three list items
 * made in Awake and the drag clipping logic between the manager and the nested pages. PageTowerTop
 * and PageTowerConfirmTeam record a return target in towerReturnTransitMode, which
 * PageTowerBrigadeTeamExit reads when the brigade screen is left, and the cached page fields stay
 * null until Start has registered the pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net;
using System;
using System.Linq;
//----------------------------------
// Project Common
//----------------------------------

/// <summary>
/// 塔ページマネージャ
/// </summary>
public class TowerPageManager : ManagerPageBase
{
	//----------------------------------------

	[SerializeField]
	public DataPageTowerBrigadeTeam dataPageTowerBrigadeTeam;
	[SerializeField]
	public DataPageTowerBrigadeTeamTop dataPageTowerBrigadeTeamTop;
	[SerializeField]
	public DataPageTowerConfirmTeam dataPageTowerConfirmTeam;
	[SerializeField]
	public DataPageTowerRewardComplete dataPageTowerRewardComplete;
	[SerializeField]
	public DataPageTowerRewardMap dataPageTowerRewardFirstClear;
	[SerializeField]
	public DataPageTowerRewardHeader dataPageTowerRewardHeader;
	[SerializeField]
	public DataPageTowerRewardMap dataPageTowerRewardMap;
	[SerializeField]
	public DataPageTowerSubMission dataPageTowerSubMission;
	[SerializeField]
	public DataPageTowerTop dataPageTowerTop;

	/// <summary>
	/// Holds one BrigadeTeam per entry of towerTeams, built in Awake from the entry's 0-based
	/// index.
	/// </summary>
	public List<BrigadeTeam> brigadeTeams = new List<BrigadeTeam>();
	/// <summary>
	/// Holds the three list items laid side by side in Awake; ClipUnitIconPosition searches them
	/// for the one showing the adviser's current team.
	/// </summary>
	public List<BrigadeListItem> brigadeListItems = new List<BrigadeListItem>();

	public uint editTeamNo;
	/// <summary>
	/// These roots are handed to the page constructors in Start; the pages built with a null root
	/// get no root of their own.
	/// </summary>
	public Transform rootPageTowerTop;
	public Transform rootPageTowerRewardHeader;
	public Transform rootPageTowerRewardComplete;
	public Transform rootPageTowerRewardMap;
	public Transform rootPageTowerRewardFirstClear;
	public Transform rootPageTowerBrigadeTeam;
	public Transform rootPageTowerConfirmTeam;
	public Transform rootPageTowerSubMission;

	/// <summary>
	/// These are assigned inline in Start. The header and brigade-top references are read by click
	/// handlers and warning pages, so those paths rely on Start having finished.
	/// </summary>
	private PageTowerRewardHeader pageTowerRewardHeader;
	private PageTowerRewardMap pageTowerRewardMap;
	private PageTowerRewardFirstClear pageTowerRewardFirstClear;
	private PageTowerBrigadeTeamTop pageTowerBrigadeTeamTop;
	private PageTowerConfirmTeam pageTowerConfirmTeam;

	InputManager _im = null;
	/// <summary>
	/// Lazily fetches the InputManager singleton, calls InputManager.Create when none exists yet,
	/// and caches the result in _im so later reads skip the lookup.
	/// </summary>
	public InputManager im
	{
		get
		{
			if (_im == null)
			{
				_im = InputManager.getInstance;
				if (_im == null)
				{
					InputManager.Create();
					_im = InputManager.getInstance;
				}
			}
			return _im;
		}
	}

	//----------------------------------------
	// function of MonoBehaviour

	/// <summary>
	/// 開始
	/// </summary>
	IEnumerator Start()
	{
		// SceneManager Start後の初回、
		// Assetの読込が完了するまで待機
		while (!SceneManager.isInitializePreCommon)
		{
			// Yielding null resumes on the next frame, so the flag is checked once per frame until
			// it turns true, and no page exists before then.
			yield return null;
		}

		// ページクラスをマネージャに渡す
		pages.AddPage(new PageTowerTop(this, rootPageTowerTop));
		// The assignments inside AddPage keep references to the pages that other code in this file
		// calls directly.
		pages.AddPage(pageTowerRewardHeader = new PageTowerRewardHeader(this, rootPageTowerRewardHeader));
		pages.AddPage(new PageTowerRewardComplete(this, rootPageTowerRewardComplete));
		pages.AddPage(pageTowerRewardMap = new PageTowerRewardMap(this, rootPageTowerRewardMap));
		pages.AddPage(pageTowerRewardFirstClear = new PageTowerRewardFirstClear(this, rootPageTowerRewardFirstClear));
		pages.AddPage(new PageTowerFirstTimeWarning(this, null));
		pages.AddPage(new PageTowerBrigadeTeam(this, rootPageTowerBrigadeTeam));
		pages.AddPage(pageTowerBrigadeTeamTop = new PageTowerBrigadeTeamTop(this, null));
		pages.AddPage(new PageTowerBrigadeTeamExit(this, null));
		pages.AddPage(new PageTowerChangeTeamPosition(this, null));
		pages.AddPage(pageTowerConfirmTeam = new PageTowerConfirmTeam(this, rootPageTowerConfirmTeam));
		pages.AddPage(new PageTowerAutoBrigadeConfirm(this, null));
		pages.AddPage(new PageTowerChangeBrigadeWarning(this, null));
		pages.AddPage(new PageTowerEmptyBrigadeWarning(this, null));
		pages.AddPage(new PageTowerSubMission(this, rootPageTowerSubMission));
		pages.AddPage(new PageTowerStaminaRecovery(this, null));
		pages.AddPage(new PageTowerStaminaRecoveryJewelError(this, null));
		pages.AddPage(new PageTowerHelp(this, null));
		// The flag is set before StartPage so that an OnEnable after this point starts the page
		// flow itself. On the first enable the flag is still false, and OnEnable does nothing.
		isStartDone = true;

		// StartPage runs again from OnEnable when the scene is enabled anew after this.
		StartPage();
	}

	/// <summary>
	/// 起動時
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneTower);

		// Team objects use 0-based indices, while team numbers elsewhere in this file are 1-based
		// (currentTowerTeamNo is index plus one).
		for (var i = 0; i < ed.userInfo.towerTeams.Count; i++)
		{
			brigadeTeams.Add(new BrigadeTeam(i));
		}

		// Three list items are made, and their local x is i times the adviser's itemSize, so an
		// itemSize of 640 places them at 0, 640 and 1280.
		for (var i = 0; i < 3; i++)
		{
			var item = Instantiate(dataPageTowerBrigadeTeam.brigadeListItemPrefab) as GameObject;
			var itemTransform = item.transform;

			// Parenting under brigadeListContents comes first, so the scale and position set next
			// are relative to the list content; the scale is reset to one after reparenting.
			itemTransform.parent = dataPageTowerBrigadeTeam.brigadeListContents;
			itemTransform.localScale = Vector3.one;
			itemTransform.localPosition = new Vector3(i * dataPageTowerBrigadeTeam.rollListAdviser.itemSize, 0);

			var listItem = item.GetComponent<BrigadeListItem>();
			// Each item gets a back reference to this manager and its slot index. The slot index
			// is separate from the teamIndex the item displays, and ClipUnitIconPosition matches
			// on teamIndex.
			listItem.mpb = this;
			listItem.itemIndex = i;
			brigadeListItems.Add(listItem);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void OnEnable()
	{
		// StartPage runs here only after Start has registered the pages and the common setup flag
		// is true; the first enable comes before Start finishes, so the coroutine covers that
		// case.
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			StartPage();
		}
	}

	/// <summary>
	/// 毎フレーム、処理終了直前
	/// </summary>
	protected override void Update()
	{
		base.Update();
		// The selected icon is moved after the base update each frame, using the input values read
		// for this frame.
		UpdateSelectedUnitIcon();
	}

	/// <summary>
	/// ページ開始
	/// </summary>
	void StartPage()
	{
		// The transit and isReady both wait for the fade-out callback, so isReady stays false
		// until it runs. CheckStartTransitMode gets Tower_Top as the fallback together with the
		// stored transit parameter.
		cm.SceneFadeOut(() =>
		{
			// ページ遷移
			TransitPage(CheckStartTransitMode(TransitMode.Tower_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Turns the roll list's collider and its UIScrollView on or off together. The brigade buttons
	/// use this when entering position change mode and when leaving it.
	/// </summary>
	public void EnableRollList(bool _enabled)
	{
		dataPageTowerBrigadeTeam.rollListAdviserCollider.enabled = _enabled;
		dataPageTowerBrigadeTeam.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _enabled;
	}

	/// <summary>
	/// Forwards the call to the roll list adviser. AutoBrigadeTeam calls this after filling slots,
	/// so the list items show the new members.
	/// </summary>
	public void ResetAllItems()
	{
		dataPageTowerBrigadeTeam.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// Only the first selected icon is handled. In any input action other than Touch and End, the
	/// icon is moved by the input delta and then clamped into the current team's icon area.
	/// </summary>
	void UpdateSelectedUnitIcon()
	{
		if (ed.GetSelectUnitIconBases.Count > 0)
		{
			if (im.Action != InputManager.TouchAction.Touch && im.Action != InputManager.TouchAction.End)
			{
				// Move.y is subtracted, so an input delta of (5, 3) moves the icon by (5, -3) in
				// local space; the clamping that follows works on the world position.
				ed.GetSelectUnitIconBases[0].transform.localPosition += new Vector3(im.Move.x, -im.Move.y);
				var position = ed.GetSelectUnitIconBases[0].transform.position;
				ed.GetSelectUnitIconBases[0].transform.position = ClipUnitIconPosition(position);
			}

			// In position change mode, the dragged icon gets a Rigidbody once, guarded by the
			// GetComponent check. Gravity is switched off so physics does not pull the icon down
			// while it is dragged.
			if (transitMode == TransitMode.Tower_ChangeTeamPosition && !ed.GetSelectUnitIconBases[0].GetComponent<Rigidbody>())
			{
				var rigidbody = ed.GetSelectUnitIconBases[0].gameObject.AddComponent<Rigidbody>();
				rigidbody.useGravity = false;
			}
		}
	}
	/// <summary>
	/// Finds the list item showing the adviser's current team, takes the world space bounding box
	/// of its unit icon anchors, and clamps x and y into it; z is kept. With no matching item the
	/// position comes back unchanged. Example: anchors spanning x -1..1 and y -0.5..0.5 clamp (2,
	/// 0.3) to (1, 0.3).
	/// </summary>
	Vector3 ClipUnitIconPosition(Vector3 position)
	{
		int teamIndex = dataPageTowerBrigadeTeam.rollListAdviser.GetTeamIndex();

		foreach (var brigadeListItem in brigadeListItems)
		{
			if (brigadeListItem.teamIndex == teamIndex)
			{
				// The box starts inverted, with the minimums at MaxValue and the maximums at
				// MinValue, so the first anchor sets all four edges; x and y hold the minimums, z
				// and w the maximums.
				Vector4 clipPosition = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);

				foreach (var unit in brigadeListItem.itemUnits)
				{
					if (unit.unitIconAnchor.transform.position.x < clipPosition.x)
						clipPosition.x = unit.unitIconAnchor.transform.position.x;
					if (unit.unitIconAnchor.transform.position.x > clipPosition.z)
						clipPosition.z = unit.unitIconAnchor.transform.position.x;
					if (unit.unitIconAnchor.transform.position.y < clipPosition.y)
						clipPosition.y = unit.unitIconAnchor.transform.position.y;
					if (unit.unitIconAnchor.transform.position.y > clipPosition.w)
						clipPosition.w = unit.unitIconAnchor.transform.position.y;
				}

				position.x = Mathf.Clamp(position.x, clipPosition.x, clipPosition.z);
				position.y = Mathf.Clamp(position.y, clipPosition.y, clipPosition.w);

				// Only the first item whose teamIndex matches is used.
				break;
			}
		}

		return position;
	}

	/// <summary>
	/// Fills the empty slots of the current team with the ranked candidates from
	/// GetAutoBrigadeCharaNo, visiting up to six positions in the order given by
	/// GameConfig.TowerAutoBrigadeIndices, and keeps occupied slots. Example: with candidates A and
	/// B and the first mapped slot occupied, A goes into the second mapped slot and B into the next
	/// empty one.
	/// </summary>
	void AutoBrigadeTeam()
	{
		var result = false;

		var autoBrigadeCharaNos = GetAutoBrigadeCharaNo();
		var charaNosIndex = 0;

		var currentCharaDatas = ed.GetTowerTeamCharaDatas(ed.currentTowerTeamNo);
		for (var unitListPosition = 0; unitListPosition < 6; unitListPosition++)
		{
			try
			{
				// The loop stops once every candidate has been placed. With no candidates it ends
				// on the first pass, and nothing is flagged.
				if (charaNosIndex >= autoBrigadeCharaNos.Count)
				{
					break;
				}

				// Positions are mapped to team indices through the config table, so the fill order
				// can differ from the slot order.
				var teamIndex = GameConfig.TowerAutoBrigadeIndices[unitListPosition];

				var current = currentCharaDatas[teamIndex];
				if (current != null)
				{
					continue;
				}
				// The slot argument is the 0-based team index plus one. charaNosIndex advances
				// only when a character is placed, so occupied slots use up no candidates.
				ed.SetTowerTeamCharaData(autoBrigadeCharaNos[charaNosIndex++], teamIndex + 1, ed.currentTowerTeamNo);
				result = true;
			}
			catch (Exception)
			{
				// An exception at one position, for example an index past the end of the table or
				// of currentCharaDatas, drops only that position, and the loop goes on with the
				// next one.
				continue;
			}
		}

		// The change flags are set and the list is refreshed only when at least one slot was
		// filled.
		if (result)
		{
			ed.isMemberChangeConnectSkillAnimFlag = ed.isMemberChange = true;
			ResetAllItems();
		}
	}

	/// <summary>
	/// Ranking record for one candidate: its character number, with the HP and attack computed at
	/// its current level.
	/// </summary>
	class AutoBrigadeSortItem
	{
		public ulong charaNo;
		public int hp;
		public int atk;
		public AutoBrigadeSortItem(ulong _charaNo, int _hp, int _atk)
		{
			charaNo = _charaNo;
			hp = _hp;
			atk = _atk;
		}
	}

	/// <summary>
	/// Collects the characters that can battle and are in no tower team, then ranks them by how far
	/// their HP and attack together lie above the candidate averages. It returns an empty list when
	/// no character qualifies.
	/// </summary>
	List<ulong> GetAutoBrigadeCharaNo()
	{
		var result = new List<ulong>();

		int totalHp = 0;
		int totalAtk = 0;

		var List = new List<AutoBrigadeSortItem>();
		foreach (var charaData in ed.userCharas.Values)
		{
			//ゲーム的に編成できないキャラクターは除外
			Unit unit = ed.GetUnit(charaData.chara_id, GameConfig.BattleMode.Normal);
			if (unit.CanBattle == false) continue;

			// すでにチームに入ってるキャラクターは除外(居てもいいかも)
			var teamNo = ed.GetTowerTeamContainsCharacter(charaData.chara_no);
			if (teamNo > 0) continue;

			// Every candidate uses the Normal battle mode and its own level, so the resulting
			// scores compare on the same terms.
			var hp = UnitBase.GetHp(unit, charaData.chara_level, GameConfig.BattleMode.Normal);
			var atk = UnitBase.GetAtk(unit, charaData.chara_level, GameConfig.BattleMode.Normal);

			totalHp += hp;
			totalAtk += atk;

			List.Add(new AutoBrigadeSortItem(charaData.chara_no, hp, atk));
		}

		if (List.Count > 0)
		{
			// This is integer division: a total of 2501 HP over 2 candidates gives an average of
			// 1250.
			var averageHp = totalHp / List.Count;
			var averageAtk = totalAtk / List.Count;

			// HP、攻撃力のバランスを平均値を基準に計算する
			List.Sort((a, b) =>
			{
				// The averages are the same for every candidate, so this score orders exactly like
				// hp + atk. Example: with averages of 1000 HP and 200 attack, X with 1200/150
				// scores 150 and Y with 900/300 scores 0, so X comes first.
				var a1 = (a.hp - averageHp) + (a.atk - averageAtk);
				var b1 = (b.hp - averageHp) + (b.atk - averageAtk);

				// Returning b1 - a1 sorts in descending order of score. List.Sort is not stable,
				// so candidates with equal scores can come out in any order.
				return b1 - a1;
			});

			foreach (var item in List)
			{
				result.Add(item.charaNo);
			}
		}

		return result;
	}

	#region PageTowerTop

	/// <summary>
	/// 塔_遊び方ボタン
	/// </summary>
	public void OnClickTowerTop_TutorialButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Removes the first enabled Tower_Top description entry from the played list, if it is
		// there, and then switches to Tower_Help. PageTowerHelp sends the screen straight back to
		// Tower_Top, and PageTowerTop also stays on through Tower_Help.
		var list = ed.descriptionDisplayDataList;
		foreach (var desc in list)
		{
			if (desc.isTransitMode(TransitMode.Tower_Top) && desc.enabled && ed.userInfo.playDescriptionNo.Contains(desc.id) == true)
			{
				ed.userInfo.playDescriptionNo.Remove(desc.id);
				break;
			}
		}
		sm.TransitTo(TransitMode.Tower_Help);
	}

	/// <summary>
	/// 塔_報酬時すべて確認ボタン
	/// </summary>
	public void OnClickTowerTop_RewardButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The header tabs are set before the transit, so the map tab is already highlighted when
		// the reward pages come up.
		pageTowerRewardHeader.SetTowerRewardHeader(TransitMode.Tower_RewardMap);
		sm.TransitTo(TransitMode.Tower_RewardMap);
	}

	/// <summary>
	/// 塔_分隊ボタン
	/// </summary>
	public void OnClickTowerTop_BrigadeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Opening goes through PageTowerBrigadeTeamTop.Open, which also sets the skill animation
		// flag, rather than through a plain transit.
		pageTowerBrigadeTeamTop.Open();
	}

	/// <summary>
	/// 塔_イベントボタン
	/// </summary>
	public void OnClickTowerTop_EventButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		//バナー表示を行わない場合はこのボタンが表示されていないのでバナーのみの対応を行う
		uint stageID = (uint)ed.userInfo.selectMissionData.stage_id;
		Net.StageOpenData openData = ed.GetOpenStage(stageID);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickHomeBanner(openData.news_id);
	}

	/// <summary>
	/// 塔_ギミックボタン
	/// </summary>
	public void OnClickTowerTop_MapGimmickButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The gimmick view is opened for selectedTowerMissionId, the same id that the confirm page
		// and the reward pages read.
		cm.MapGimmickOpen(ed.selectedTowerMissionId);
	}

	/// <summary>
	/// 塔_サブミッションボタン
	/// </summary>
	public void OnClickTowerTop_SubMissionButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// PageTowerTop also answers to Tower_SubMission, so the top page stays on under the sub
		// mission window, and its OK button handler below returns to Tower_Top.
		sm.TransitTo(TransitMode.Tower_SubMission);
	}

	/// <summary>
	/// 塔_サブミッションOKボタン
	/// </summary>
	public void OnClickTowerTop_SubMissionOkButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.Tower_Top);
	}

	/// <summary>
	/// 塔_猫石ボタン
	/// </summary>
	public void OnClickTowerTop_CatPointsButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Requests the jewel shop list, and loads the Nekobaa scene at Shop_NekobaaTop only when
		// IsJewelShopResponseOk accepts the status; any other status leaves this screen as it is.
		nm.JewelShopList(
			channel =>
			{
				if (NetworkManager.IsJewelShopResponseOk((StatusCode)channel.status_code))
				{
					sm.LoadScene(SceneList.SceneNekobaa, TransitMode.Shop_NekobaaTop);
				}
			}
		);
	}

	/// <summary>
	/// 塔_決定ボタン
	/// </summary>
	public void OnClickTowerTop_ConfirmButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The checks run in order: with no tower, the TowerNonperiodic dialog opens and the
		// handler stops; on a first visit, the first-time warning; with no member in any team, the
		// empty team warning; otherwise the confirm page. A first-timer with empty teams therefore
		// sees the first-time warning, whose callback opens the brigade top.
		if (ed.isExistSelectedTower == false)
		{
			// The dialog callback only closes the dialog, and the transit mode stays as it was;
			// the same pattern repeats in the handlers below.
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}

		if (ed.userInfo.isTowerFirstTime)
		{
			sm.TransitTo(TransitMode.Tower_FirstTimeWarning);
		}
		else if (!ed.ExistCharacterInOneOfTowerTeams())
		{
			sm.TransitTo(TransitMode.Tower_EmptyBrigadeWarning);
		}
		else
		{
			sm.TransitTo(TransitMode.Tower_ConfirmTeam);
		}
	}

	#endregion PageTowerTop

	#region PageTowerConfirmTeam

	/// <summary>
	/// 塔_決定ページ_挑戦ボタン
	/// </summary>
	public void OnClickTowerConfirmTeam_StartBattleButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ed.isExistSelectedTower == false)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}

		// 分隊にキャラクターが一人もいない場合は開始出来なくする
		if (!ed.ExistCharacterInOneOfTowerTeams())
		{
			sm.TransitTo(TransitMode.Tower_EmptyBrigadeWarning);
			return;
		}

		// UnitManagerからはID指定で更新しているので、UnitInfomationの値にもｽﾃｰｼﾞ情報を設定しておく
		StageData stageData = ed.selectedTowerStageData;
		ed.userInfo.stageTypeIndex = stageData.category;
		ed.userInfo.stageIndex = 0;
		ed.userInfo.stageId = stageData.id;
		ed.userInfo.stagePublicId = stageData.publicID;
		string stageString = ed.GetLanguageData("STAGE") + stageData.publicID;
		string stageText = ed.GetLanguageData(stageData.langStageNameId);
		ed.userInfo.selectMissionData.SetStageData(stageData.id, stageData.publicID, stageString, stageText, (GameConfig.StageCategory)stageData.category);

		uint missionID = ed.selectedTowerMissionId;
		MissionInfo missionInfo = ed.selectedTowerMissionInfo;
		ed.userInfo.missionId = missionID;
		// The mission data includes the clear state and sub mission progress, both looked up by
		// the same mission id; the last argument is passed as false.
		ed.userInfo.selectMissionData.SetMissionData((int)missionID, ed.IsMissionClear(missionID), missionInfo.publicID, ed.GetLanguageData(missionInfo.langMissionTitleId), ed.GetSubMissionProgress(missionID), false);

		// 開始サインとバックトランジット情報
		ed.userInfo.Save();

		// The save comes before StartTowerBattle, so the stage and mission data written above are
		// stored when the battle starts.
		um.StartTowerBattle();
	}

	/// <summary>
	/// 塔_決定ページ_分隊ボタン
	/// </summary>
	public void OnClickTowerConfirmTeam_BrigadeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		pageTowerBrigadeTeamTop.Open();
	}

	/// <summary>
	/// 塔_決定ページ_ギミックボタン
	/// </summary>
	public void OnClickTowerConfirmTeam_MapGimmickButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		cm.MapGimmickOpen(ed.selectedTowerMissionId);
	}

	#endregion PageTowerConfirmTeam

	#region PageTowerSelectStamina

	/// <summary>
	/// 塔_スタミナ確認ページ_エナジープレート
	/// </summary>
	public void OnClickTowerSelectStamina_EnergyPlate()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Uses the same guards as the confirm button, but nothing transits when a tower exists and
		// some team has a member.
		if (ed.isExistSelectedTower == false)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}

		if (!ed.ExistCharacterInOneOfTowerTeams())
		{
			sm.TransitTo(TransitMode.Tower_EmptyBrigadeWarning);
		}
	}

	#endregion PageTowerSelectStamina

	#region PageTowerReward

	/// <summary>
	/// 塔_報酬_報酬獲得済みボタン
	/// </summary>
	public void OnClickTowerReward_RewardComplete()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ed.isExistSelectedTower == false)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}
		// When the current scene's target is already this mode, the handler returns, so the tab
		// and the transit are not redone.
		if (sm.nowScene.to == (uint)TransitMode.Tower_RewardComplete)
		{
			return;
		}
		// The header is set before the transit, as in the other reward tab handlers.
		pageTowerRewardHeader.SetTowerRewardHeader(TransitMode.Tower_RewardComplete);
		sm.TransitTo(TransitMode.Tower_RewardComplete);
	}

	/// <summary>
	/// 塔_報酬_報酬マップボタン
	/// </summary>
	public void OnClickTowerReward_RewardMap()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ed.isExistSelectedTower == false)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}
		if (sm.nowScene.to == (uint)TransitMode.Tower_RewardMap)
		{
			return;
		}
		pageTowerRewardHeader.SetTowerRewardHeader(TransitMode.Tower_RewardMap);
		sm.TransitTo(TransitMode.Tower_RewardMap);
	}

	/// <summary>
	/// 塔_報酬_最初の制覇報酬ボタン
	/// </summary>
	public void OnClickTowerReward_RewardFirstClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		if (ed.isExistSelectedTower == false)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TowerNonperiodic,
				(closeDialog) =>
				{
					closeDialog();
				});
			return;
		}
		if (sm.nowScene.to == (uint)TransitMode.Tower_RewardFirstClear)
		{
			return;
		}
		pageTowerRewardHeader.SetTowerRewardHeader(TransitMode.Tower_RewardFirstClear);
		sm.TransitTo(TransitMode.Tower_RewardFirstClear);
	}

	#endregion PageTowerReward

	#region PageTowerBrigadeTeam

	/// <summary>
	/// 分隊に変更する
	/// </summary>
	/// <param name="teamIndex">分隊の番号</param>
	public void OnClickTowerBrigade_ChangeTeam(int teamIndex)
	{
		// The button is ignored while the adviser's spring panel component is enabled; the other
		// brigade buttons below use the same guard.
		if (dataPageTowerBrigadeTeam.rollListAdviser.springPanel.enabled)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		ed.isMemberChangeConnectSkillAnimFlag = true;

		// teamIndex is 0-based and team numbers are 1-based, so index 2 selects team 3.
		// ResetAllItems then redraws the list for the new team.
		ed.currentTowerTeamNo = (uint)(teamIndex + 1);
		dataPageTowerBrigadeTeam.rollListAdviser.ResetAllItems();
	}

	/// <summary>
	/// キャラクターの位置入れ替え
	/// </summary>
	public void OnClickTowerBrigade_ChangePosition()
	{
		if (dataPageTowerBrigadeTeam.rollListAdviser.springPanel.enabled)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Toggles between the two brigade modes. The roll list is turned off in the callback for
		// entering position change and back on in the callback for leaving it. From any other mode
		// the button plays its sound and does nothing more.
		switch (transitMode)
		{
			case TransitMode.Tower_BrigadeTeamTop:
				sm.TransitTo(TransitMode.Tower_ChangeTeamPosition,
					() =>
					{
						EnableRollList(false);
					}
				);
				break;
			case TransitMode.Tower_ChangeTeamPosition:
				sm.TransitTo(TransitMode.Tower_BrigadeTeamTop,
					() =>
					{
						EnableRollList(true);
					}
				);
				break;
		}
	}

	/// <summary>
	/// 一括設定ボタン
	/// </summary>
	public void OnClickTowerBrigade_SetAllUnits()
	{
		if (dataPageTowerBrigadeTeam.rollListAdviser.springPanel.enabled)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// The actual member assignment is done by OnClickUnitTowerMemberAllChangeButton.
		um.OnClickUnitTowerMemberAllChangeButton();
	}

	public void OnClickTowerBrigade_AutoBrigadeTeam()
	{
		if (dataPageTowerBrigadeTeam.rollListAdviser.springPanel.enabled)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// The auto fill does not run here; it runs from the yes callback of
		// PageTowerAutoBrigadeConfirm.
		sm.TransitTo(TransitMode.Tower_AutoBrigadeConfirm);
	}

	#endregion PageTowerBrigadeTeam

	#region DataPageTowerBrigadeTeam
	/// <summary>
	/// 塔_分隊ページ
	/// </summary>
	[System.Serializable]
	public class DataPageTowerBrigadeTeam
	{
		/// <summary>
		/// rollListAdviser supplies the scroll view, spring panel, item size and current team index
		/// that code across this file reads.
		/// </summary>
		public BrigadeRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		// 分隊リスト
		public Transform brigadeListContents;
		public GameObject brigadeListItemPrefab;
		// 右or左スワイプ用
		public UICenterOnChild centerOnChild;

		// 現在選択中の設定
		public Transform settingButtonAnchor;

		// 変更ボタン
		public CommonButtonSetting changePositionButton;

		// まとめて設定
		public CommonButtonSetting setAllUnitsButton;

		// じぶんでﾊﾟﾙﾃｨｰ編成
		public CommonButtonSetting autoBrigadeTeamButton;

		// 入れ替え時マスク
		public GameObject changePositionMask;

		// 分隊切替ボタン
		public TowerChangeTeamButton[] changeTeamButtons;

		/// <summary>
		/// 入れ替え時マスクを変更
		/// </summary>
		/// <param name="enabled">is 表示 ※[false:非表示,true:表示]</param>
		public void SetChangePositionMask(bool enabled)
		{
			changePositionMask.SetActive(enabled);
		}

		/// <summary>
		/// 変更ボタンのラベル
		/// </summary>
		public void SetChangePositionButtonLabel(TransitMode transitMode)
		{
			// Language key 240 is used in position change mode, and key 425 in every other mode.
			switch (transitMode)
			{
				case TransitMode.Tower_ChangeTeamPosition:
					changePositionButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_240")); //入れ替え
					break;
				default:
					changePositionButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_425"));
					break;
			}
		}

		/// <summary>
		/// Indices past the end of changeTeamButtons are ignored, so the three-team loops still
		/// work when fewer buttons are assigned.
		/// </summary>
		public void SetTeamNum(int index, int num, bool isSelected)
		{
			if (index < changeTeamButtons.Length)
			{
				changeTeamButtons[index].SetTeamNum(num, isSelected);
			}
		}
	}

	/// <summary>
	/// 塔_高火力パーティーの挑戦ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerBrigadeTeam : PageBase
	{
		/// <summary>
		/// Holds the last mode the label was set for; the label is rewritten only when the
		/// manager's mode differs from it.
		/// </summary>
		TransitMode previousTransit;
		DataPageTowerBrigadeTeam dataPageTowerBrigadeTeam { get { return tpm.dataPageTowerBrigadeTeam; } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerBrigadeTeam(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// The adviser gets the manager and the current team number at page start, and when
			// centerOnChild finishes, the adviser's StopScroll is called.
			dataPageTowerBrigadeTeam.rollListAdviser.mpb = mpb;
			dataPageTowerBrigadeTeam.rollListAdviser.Initialize((int)mpb.ed.currentTowerTeamNo);
			dataPageTowerBrigadeTeam.centerOnChild.onFinished = OnFinishedSpringPanel;

			// Arriving with Tower_SelectTeam as the target turns the roll list back on;
			// EnableRollList(false) turns it off when position change mode is entered.
			if (mpb.ed.transitParam.to == (uint)TransitMode.Tower_SelectTeam)
			{
				tpm.EnableRollList(true);
			}

			// 分隊人数を設定
			for (var i = 0; i < 3; i++)
			{
				var currentCharaDatas = mpb.ed.GetTowerTeamCharaDatas((uint)(i + 1));
				// A slot counts when it holds data with a non-zero chara_id; null slots and id 0
				// are empty. Example: [A, null, id 0, B] counts 2.
				var charaCount = currentCharaDatas.Where(x => x != null && (x.chara_id != 0)).Count();
				dataPageTowerBrigadeTeam.SetTeamNum(i, charaCount, (i + 1) == mpb.ed.currentTowerTeamNo);
			}

			UpdateChangePositionButtonLabel();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			// do/while(false) lets break leave the block early when the page is off; while the
			// page is on, the counts are recomputed every frame.
			do
			{
				if (!isOn)
				{
					break;
				}

				for (var i = 0; i < 3; i++)
				{
					var currentCharaDatas = mpb.ed.GetTowerTeamCharaDatas((uint)(i + 1));
					// キャラクターが設定されている数を数える
					var charaCount = currentCharaDatas.Where(x => x != null && (x.chara_id != 0)).Count();
					dataPageTowerBrigadeTeam.SetTeamNum(i, charaCount, (i + 1) == mpb.ed.currentTowerTeamNo);
				}

				UpdateChangePositionButtonLabel();
			} while (false);
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The page stays on across these four modes, so position change and the auto brigade
			// dialog show over the brigade list.
			return
				TransitMode.Tower_BrigadeTeamTop == transitMode
				|| TransitMode.Tower_ChangeTeamPosition == transitMode
				|| TransitMode.Tower_SelectTeam == transitMode
				|| TransitMode.Tower_AutoBrigadeConfirm == transitMode;
		}

		void OnFinishedSpringPanel()
		{
			dataPageTowerBrigadeTeam.rollListAdviser.StopScroll();
		}

		private void UpdateChangePositionButtonLabel()
		{
			if (previousTransit != mpb.transitMode)
			{
				dataPageTowerBrigadeTeam.SetChangePositionButtonLabel(mpb.transitMode);
				previousTransit = mpb.transitMode;
			}
		}
	}

	/// <summary>
	/// Confirms the automatic team fill. The dialog opens once, on the update where the page turns
	/// on; yes runs AutoBrigadeTeam and returns to Tower_BrigadeTeamTop, no returns without
	/// changes, and End closes the dialog.
	/// </summary>
	[System.Serializable]
	public class PageTowerAutoBrigadeConfirm : PageBase
	{
		public PageTowerAutoBrigadeConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			// End closes the dialog whichever way the mode is left, including paths that bypass
			// the dialog buttons.
			cm.CloseDialog();
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				cm.OpenCommonDialog(CommonManager.CommonDialogType.TowerAutoBrigadeConfirm,
					(closeDialog) =>
					{
						closeDialog();
						// AutoBrigadeTeam is private to the outer manager and is reachable because
						// this class is nested in it. It runs before the transit, so the list is
						// already refreshed.
						mpb.towerPageManager.AutoBrigadeTeam();
						mpb.sm.TransitTo(TransitMode.Tower_BrigadeTeamTop);
					},
					(closeDialog) =>
					{
						closeDialog();
						mpb.sm.TransitTo(TransitMode.Tower_BrigadeTeamTop);
					});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_AutoBrigadeConfirm == transitMode;
		}
	}

	/// <summary>
	/// 塔_分隊ページ_退出ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerBrigadeTeamExit : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerBrigadeTeamExit(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// PageTowerTop.Start sets this to Top and PageTowerConfirmTeam.Start sets it to
			// Confirm, so leaving the brigade screen returns to whichever of the two started last;
			// any other value leaves the mode as it is.
			switch (mpb.ed.towerReturnTransitMode)
			{
				case ExternalData.TowerReturnTransitMode.Top:
					mpb.sm.TransitTo(TransitMode.Tower_Top);
					break;
				case ExternalData.TowerReturnTransitMode.Confirm:
					mpb.sm.TransitTo(TransitMode.Tower_ConfirmTeam);
					break;
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_BrigadeTeamExit == transitMode;
		}
	}

	/// <summary>
	/// 塔_分隊ページ TOP
	/// </summary>
	[System.Serializable]
	public class DataPageTowerBrigadeTeamTop
	{
	}

	/// <summary>
	/// 塔_高火力パーティー構成ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerBrigadeTeamTop : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerBrigadeTeamTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// データ
		/// </summary>
		private DataPageTowerBrigadeTeamTop _dataPageTowerBrigadeTeamTop { get { return tpm.dataPageTowerBrigadeTeamTop; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_BrigadeTeamTop == transitMode;
		}

		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			// The flag is set before the transit, so the click handlers and the warning pages that
			// enter through Open all get the same setup.
			mpb.ed.isMemberChangeConnectSkillAnimFlag = true;
			mpb.sm.TransitTo(TransitMode.Tower_BrigadeTeamTop);
		}
	}

	/// <summary>
	/// 分隊更新確認可否ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerChangeBrigadeWarning : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerChangeBrigadeWarning(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			// Checking isOnChanged together with isOn opens the frame window once, when the page
			// turns on, rather than every frame; its callback moves on to the brigade top.
			if (isOnChanged && isOn)
			{
				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.TowerChangeBrigadeWarning,
					(closeDialog) =>
					{
						closeDialog();
						tpm.pageTowerBrigadeTeamTop.Open();
					});
			}
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_ChangeBrigadeWarning == transitMode;
		}
	}

	/// <summary>
	/// 塔_分隊ページ_位置変更ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerChangeTeamPosition : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerChangeTeamPosition(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTowerBrigadeTeam dataPageTowerBrigadeTeam { get { return tpm.dataPageTowerBrigadeTeam; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// 変更以外触れない用にマスクする
			dataPageTowerBrigadeTeam.SetChangePositionMask(true);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
			// The mask is removed in End, so it lasts only as long as this page is on.
			dataPageTowerBrigadeTeam.SetChangePositionMask(false);
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_ChangeTeamPosition == transitMode;
		}
	}

	/// <summary>
	/// 塔_分隊確認ページ
	/// </summary>
	[System.Serializable]
	public class DataPageTowerConfirmTeam
	{
		public GameObject confirmTeamPrefab;
		public GameObject confirmTeamRoot;
		public GameObject noContinue;
		public TowerConfirmButton confirmButton;
	}

	/// <summary>
	/// 塔_分隊確認ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerConfirmTeam : PageBase
	{
		/// <summary>
		/// Filled on the first Start and reused on later starts.
		/// </summary>
		List<ConfirmListItem> confirmItems = new List<ConfirmListItem>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerConfirmTeam(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTowerConfirmTeam dataPageTowerConfirmTeam { get { return tpm.dataPageTowerConfirmTeam; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// Recorded so that leaving the brigade screen comes back to this page.
			mpb.ed.towerReturnTransitMode = ExternalData.TowerReturnTransitMode.Confirm;
			if (confirmItems.Count == 0)
			{
				for (var i = 0; i < 3; i++)
				{
					// NGUITools.AddChild parents a copy of the prefab under confirmTeamRoot. The
					// items stack downward by itemHeight, so a height of 120 places them at 0,
					// -120 and -240.
					var item = NGUITools.AddChild(dataPageTowerConfirmTeam.confirmTeamRoot, dataPageTowerConfirmTeam.confirmTeamPrefab);
					var comp = item.GetComponent<ConfirmListItem>();
					if (comp != null)
					{
						item.transform.localPosition = new Vector3(0, -(comp.itemHeight * i));
						item.transform.localScale = Vector3.one;
						comp.mpb = mpb;
						comp.teamIndex = i;
						comp.SetItem(i);
						confirmItems.Add(comp);
					}
					else
					{
						// An instance without ConfirmListItem is destroyed and not added, so the
						// list can hold fewer than three. If at least one item was added, the
						// count is above zero and no items are created on later starts.
						GameObject.DestroyObject(item);
					}
				}
			}
			else
			{
				for (var i = 0; i < 3; i++)
				{
					// Stops at the end of that possibly shorter list.
					if (i >= confirmItems.Count)
					{
						break;
					}
					confirmItems[i].SetItem(i);
				}
			}

			// Continue stays allowed when no mission info is selected, so the noContinue marker
			// shows only for a mission with the NoContinue rule.
			bool isContinueEnabale = true;
			var missionInfo = mpb.ed.selectedTowerMissionInfo;
			if (missionInfo != null)
			{
				isContinueEnabale = !missionInfo.CheckRule(MissionEnum.Rule.NoContinue);
			}
			dataPageTowerConfirmTeam.noContinue.SetActive(!isContinueEnabale);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The page is also on for the two stamina modes, so the team list stays visible behind
			// those dialogs.
			return
				TransitMode.Tower_ConfirmTeam == transitMode
				|| TransitMode.Tower_StaminaRecovery == transitMode
				|| TransitMode.Tower_StaminaRecoveryJewelError == transitMode;
		}

		/// <summary>
		/// 開ける
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Tower_ConfirmTeam);
		}
	}

	/// <summary>
	/// 塔_分隊未編成警告ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerEmptyBrigadeWarning : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerEmptyBrigadeWarning(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			// The confirm, start battle and energy plate handlers lead here when no team has a
			// member; the window's callback sends the player to the brigade top.
			if (isOnChanged && isOn)
			{
				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.TowerEmptyBrigadeWarning,
					(closeDialog) =>
					{
						closeDialog();
						tpm.pageTowerBrigadeTeamTop.Open();
					});
			}
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_EmptyBrigadeWarning == transitMode;
		}
	}

	/// <summary>
	/// 塔_初回挑戦時確認ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerFirstTimeWarning : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerFirstTimeWarning(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
			cm.CloseDialog();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.TowerFirstTimeWarning,
					(closeDialog) =>
					{
						closeDialog();
						// The first-time state is recorded through OpenedTowerFirstTimeWarning
						// before the brigade top opens; the confirm button handler reads
						// isTowerFirstTime to choose this page.
						mpb.ed.userInfo.OpenedTowerFirstTimeWarning();
						tpm.pageTowerBrigadeTeamTop.Open();
					});
			}
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_FirstTimeWarning == transitMode;
		}
	}

	/// <summary>
	/// 塔_遊び方ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerHelp : PageBase
	{
		public PageTowerHelp(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// Starting this page transits straight back to Tower_Top, and PageTowerTop stays on
			// through Tower_Help.
			mpb.sm.TransitTo(TransitMode.Tower_Top);
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_Help == transitMode;
		}
	}

	/// <summary>
	/// 塔_報酬 報酬獲得済みページ
	/// </summary>
	[System.Serializable]
	public class DataPageTowerRewardComplete
	{
		public InfiniteScrollTowerCompleteRewardList scrollList;
	}

	/// <summary>
	/// 塔_報酬_報酬獲得済みページ
	/// </summary>
	[System.Serializable]
	public class PageTowerRewardComplete : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerRewardComplete(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTowerRewardComplete dataPageTowerRewardComplete { get { return tpm.dataPageTowerRewardComplete; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();

			var rewards = mpb.ed.selectedTowerCompleteRewards;
			// With no rewards, the scroll list is not initialized.
			if (rewards.Count == 0)
				return;
			dataPageTowerRewardComplete.scrollList.Initialize(rewards);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_RewardComplete == transitMode;
		}
	}

	/// <summary>
	/// 塔_報酬_最初の制覇報酬ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerRewardFirstClear : PageTowerRewardMap
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerRewardFirstClear(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// This reads its own data block, separate from the map page's block even though both have
		/// the same type.
		/// </summary>
		DataPageTowerRewardMap dataPageTowerRewardFirstClear { get { return tpm.dataPageTowerRewardFirstClear; } }

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_RewardFirstClear == transitMode;
		}

		/// <summary>
		/// Overrides the base SetPage, so both the inherited Start and the PageIn phase build from
		/// the first clear rewards and the first clear data block. The title is filled only when
		/// mission info exists.
		/// </summary>
		protected override void SetPage()
		{
			var missionId = mpb.ed.selectedTowerMissionId;
			var rewards = mpb.ed.GetSelectedTowerFirstClearRewards(missionId);
			if (rewards.Count == 0)
				return;
			dataPageTowerRewardFirstClear.scrollList.Initialize(rewards);
			var missionInfo = mpb.ed.selectedTowerMissionInfo;
			if (missionInfo != null)
			{
				dataPageTowerRewardFirstClear.titleLabel.text = mpb.ed.GetLanguageData(missionInfo.langMissionTitleId);
			}
		}
	}

	/// <summary>
	/// 塔_報酬ページ_ヘッダー
	/// </summary>
	[System.Serializable]
	public class DataPageTowerRewardHeader
	{
		public CommonButtonSetting rewardCompleteButton;
		public CommonButtonSetting rewardMapButton;
		public CommonButtonSetting rewardFirstClearButton;
	}

	/// <summary>
	/// 塔_報酬ページ_ヘッダー
	/// </summary>
	[System.Serializable]
	public class PageTowerRewardHeader : PageBase
	{
		/// <summary>
		/// Both are set on the first Start that finds basePos at zero; basePos is the map button's
		/// starting local position.
		/// </summary>
		private bool isExistFirstClearRewards;
		private Vector3 basePos;

		/// <summary>
		/// Starting at zero marks the header as not yet measured for Start.
		/// </summary>
		public PageTowerRewardHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			basePos = Vector3.zero;
		}

		DataPageTowerRewardHeader dataPageTowerRewardHeader { get { return tpm.dataPageTowerRewardHeader; } }

		public override void Start()
		{
			base.Start();
			// If the map button's authored position is itself zero, this check stays true and both
			// values are recomputed on every Start.
			if (basePos == Vector3.zero)
			{
				basePos = dataPageTowerRewardHeader.rewardMapButton.gameObject.transform.localPosition;
				var rewards = mpb.ed.GetSelectedTowerFirstClearRewards(mpb.ed.selectedTowerMissionId);
				isExistFirstClearRewards = rewards.Count > 0;
			}
			// With first clear rewards, the map tab sits at basePos and the complete tab at the
			// mirrored x. Without them, the first clear tab hides and the other two move 100
			// outward. Example: a basePos.x of 150 puts map at 250 and complete at -250.
			if (isExistFirstClearRewards)
			{
				dataPageTowerRewardHeader.rewardFirstClearButton.gameObject.SetActive(true);
				dataPageTowerRewardHeader.rewardMapButton.gameObject.transform.localPosition = basePos;
				dataPageTowerRewardHeader.rewardCompleteButton.gameObject.transform.localPosition = new Vector3(-basePos.x, basePos.y);
			}
			else
			{
				dataPageTowerRewardHeader.rewardFirstClearButton.gameObject.SetActive(false);
				dataPageTowerRewardHeader.rewardMapButton.gameObject.transform.localPosition = new Vector3(basePos.x + 100, basePos.y);
				dataPageTowerRewardHeader.rewardCompleteButton.gameObject.transform.localPosition = new Vector3(-basePos.x - 100, basePos.y);
			}
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return
				transitMode == TransitMode.Tower_RewardComplete ||
				transitMode == TransitMode.Tower_RewardMap ||
				TransitMode.Tower_RewardFirstClear == transitMode;
		}

		public void SetTowerRewardHeader(TransitMode transitMode)
		{
			// TransitMode.Tower_RewardComplete
			{
				// For a mode other than the three reward modes, all three tabs turn panelOff.
				bool isCompleteActive = TransitMode.Tower_RewardComplete == transitMode;
				// The button for the current tab gets panelOn and the others panelOff, with the
				// flag passed alongside.
				dataPageTowerRewardHeader.rewardCompleteButton.SetButtonType((isCompleteActive) ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isCompleteActive);
			}
			// TransitMode.Tower_RewardMap
			{
				bool isMapActive = TransitMode.Tower_RewardMap == transitMode;
				dataPageTowerRewardHeader.rewardMapButton.SetButtonType((isMapActive) ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isMapActive);
			}
			// TransitMode.Tower_RewardFirstClear
			{
				bool isFirstClearActive = TransitMode.Tower_RewardFirstClear == transitMode;
				dataPageTowerRewardHeader.rewardFirstClearButton.SetButtonType((isFirstClearActive) ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff, isFirstClearActive);
			}
		}
	}

	/// <summary>
	/// 塔_報酬ページ_MAP
	/// </summary>
	[System.Serializable]
	public class DataPageTowerRewardMap
	{
		public InfiniteScrollTowerMapRewardList scrollList;
		public UILabel titleLabel;
	}

	/// <summary>
	/// 塔_報酬ページ_MAP
	/// </summary>
	[System.Serializable]
	public class PageTowerRewardMap : PageBase
	{
		/// <summary>
		/// ページのフェーズ
		/// </summary>
		enum Phase
		{
			/// <summary>
			/// Phase cycle: Update is idle. ResetPage moves to PageOut, which starts the out
			/// tweens; once isPageOut is set, PageIn rebuilds through SetPage and starts the in
			/// tweens; once isPageIn is set, the phase returns to Update.
			/// </summary>
			Update,		// 更新
			PageOut,	// ページアウト
			PageIn,		// ページイン
		}

		Phase phase = Phase.Update;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerRewardMap(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTowerRewardMap dataPageTowerRewardMap { get { return tpm.dataPageTowerRewardMap; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			SetPage();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				// Turning on forces the idle phase and cuts off any out/in sequence left from
				// before.
				ChangePhase(Phase.Update);
			}
			UpdatePhase();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_RewardMap == transitMode;
		}

		/// <summary>
		/// ページを初期に戻す
		/// </summary>
		public void ResetPage()
		{
			ChangePhase(Phase.PageOut);
		}

		/// <summary>
		/// ページのリスト生成
		/// </summary>
		protected virtual void SetPage()
		{
			var rewards = mpb.ed.GetSelectedTowerMapRewards(mpb.ed.selectedTowerMissionId);
			if (rewards.Count == 0)
				return;
			dataPageTowerRewardMap.scrollList.Initialize(rewards);
			var missionInfo = mpb.ed.selectedTowerMissionInfo;
			if (missionInfo != null)
			{
				dataPageTowerRewardMap.titleLabel.text = mpb.ed.GetLanguageData(missionInfo.langMissionTitleId);
			}
		}

		/// <summary>
		/// フェーズ変更
		/// </summary>
		void ChangePhase(Phase phase)
		{
			// A change to the phase already current is ignored, so the tween starts run once per
			// entry into a phase.
			if (this.phase == phase)
				return;
			this.phase = phase;
			switch (phase)
			{
				case Phase.Update:
					{
					}
					break;
				case Phase.PageOut:		// ページアウト
					{
						// ページアウトのTween開始
						foreach (Tween tween in tweens)
						{
							tween.SetStartOut(tween.type);
						}
					}
					break;
				case Phase.PageIn:		// ページイン
					{
						// The list is rebuilt between the out and in tweens, so the new content
						// comes in with the in tweens.
						SetPage();
						// ページインのTween開始
						foreach (Tween tween in tweens)
						{
							tween.SetStartIn(tween.type);
						}
					}
					break;
			}
		}

		/// <summary>
		/// フェーズ更新
		/// </summary>
		void UpdatePhase()
		{
			switch (phase)
			{
				case Phase.Update:
					{
					}
					break;
				case Phase.PageOut:		// ページアウト
					{
						if (isPageOut)
						{
							ChangePhase(Phase.PageIn);
						}
					}
					break;
				case Phase.PageIn:		// ページイン
					{
						if (isPageIn)
						{
							ChangePhase(Phase.Update);
						}
					}
					break;
			}
		}
	}

	/// <summary>
	/// 塔_スタミナ回復ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerStaminaRecovery : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerStaminaRecovery(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				cm.OpenCustumDialog(CommonManager.CommonDialogType.StaminaRecoveryConfirm,
					(closeDialog) =>		// YESボタン
					{
						// The jewel balance minus one must not be negative. A balance of 0 gives
						// -1 and leads to the jewel error page; a balance of 3 gives 2 and goes on
						// to the stamina request.
						var enableTicket = (int)mpb.ed.getPlayerJewel - 1;
						if (enableTicket < 0)
						{
							mpb.sm.TransitTo(TransitMode.Tower_StaminaRecoveryJewelError);
						}
						else
						{
							mpb.nm.Stamina((res) =>
							{
								var statusCode = (StatusCode)res.status_code;
								// Only three status codes are handled. OK confirms and returns to
								// Tower_ConfirmTeam, FullStamina shows its notice, and Conflict
								// loads the boot scene at Boot_Top; any other code opens nothing
								// here.
								switch (statusCode)
								{
									case StatusCode.OK:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete,
											(closeDialogOK) =>
											{
												closeDialogOK();
												mpb.sm.TransitTo(TransitMode.Tower_ConfirmTeam);
											});
										break;

									case StatusCode.FullStamina:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull,
											(closeDialogOK) =>
											{
												closeDialogOK();
											});
										break;

									case StatusCode.Conflict:
										cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate,
											(closeDialogOK) =>
											{
												// タイトルに戻る
												mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
												closeDialogOK();
											});
										break;
								}
							});
						}
					},
					(closeDialog) =>		// NOボタン
					{
						closeDialog();
						// No closes the dialog and reloads the tower scene with Tower_ConfirmTeam
						// as the target.
						mpb.sm.LoadScene(SceneList.SceneTower, TransitMode.Tower_ConfirmTeam);
					}
				);
			}
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_StaminaRecovery == transitMode;
		}
	}

	/// <summary>
	/// 塔_スタミナ回復ページ
	/// </summary>
	[System.Serializable]
	public class PageTowerStaminaRecoveryJewelError : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerStaminaRecoveryJewelError(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				// The purchase check opens once, when the page turns on; its OK callback loads the
				// scene given by getMissionPlayModeBackTransit.
				mpb.um.CheckJewellPurchaseDialog(CommonManager.CommonDialogType.StaminaRecoveryConfirm,
					() =>		// OKボタン
					{
						mpb.sm.LoadScene(SceneLabelContentsData.getMissionPlayModeBackTransit);
					}
				);
			}
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_StaminaRecoveryJewelError == transitMode;
		}
	}

	/// <summary>
	/// 塔_サブミッションページ
	/// </summary>
	[System.Serializable]
	public class DataPageTowerSubMission : CommonDialogSetting
	{
		public Tween dialogTween;
		public CommonMissionSpacialRewardItems missionSpacialRewardItems;
	}

	/// <summary>
	/// 塔_サブミッションページ
	/// </summary>
	[System.Serializable]
	public class PageTowerSubMission : PageBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerSubMission(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		DataPageTowerSubMission dataPageTowerSubMission { get { return tpm.dataPageTowerSubMission; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// The window is built only when it does not exist yet, so later starts reuse it
			// together with its reward icons.
			if (dataPageTowerSubMission.window == null)
			{
				// 「サブミッション!」ウインドウ定義
				dataPageTowerSubMission.CreateWindow(tpm.rootPageTowerSubMission, tpm.OnClickTowerTop_SubMissionOkButton, null, null);
				// ウインドウ構成
				dataPageTowerSubMission.SetState(mpb.ed.GetLanguageData("common_name_57"), string.Empty, string.Empty, null, false);// タイトル タイトルのアニメ-ション なし
				dataPageTowerSubMission.UpdateUI();

				var playerMissionData = mpb.ed.userInfo.selectMissionData;
				// The reward items come from the mission id in selectMissionData, not from
				// selectedTowerMissionId.
				dataPageTowerSubMission.missionSpacialRewardItems.Initialize((uint)playerMissionData.mission_id, mpb.ed.GetMissionInfo((uint)playerMissionData.mission_id));
				foreach (Transform img in dataPageTowerSubMission.missionSpacialRewardItems.rewardIconParent)
				{
					// Each direct child of rewardIconParent is registered with AddTweenAlpha on
					// the window settings.
					dataPageTowerSubMission.AddTweenAlpha(img.gameObject);
				}
			}
			// The system collider is enabled here and disabled again in End, so the setting lasts
			// while the sub mission page is on.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}
		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}
		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tower_SubMission == transitMode;
		}
	}

	/// <summary>
	/// 塔_トップページ
	/// </summary>
	[Serializable]
	public class DataPageTowerTop
	{
		/// <summary>
		/// 開催期間ラベル
		/// </summary>
		public UILabel pereodLabel;

		/// <summary>
		/// 開催期間テキストラベル
		/// </summary>
		public UILabel pereodValueLabel;

		/// <summary>
		/// 休止中ラベル
		/// </summary>
		public UILabel closedLabel;

		/// <summary>
		/// 現在進行度ラベル
		/// </summary>
		public UILabel arrivedNowLabel;

		/// <summary>
		/// 最大進行度ラベル
		/// </summary>
		public UILabel arrivedMaxLabel;

		/// <summary>
		/// 猫石ラベル
		/// </summary>
		public UILabel catPointsLabel;

		/// <summary>
		/// 猫石ボタン
		/// </summary>
		public GameObject catPointsButton;
		public BoxCollider catPointsCollider;

		/// <summary>
		/// バナー
		/// </summary>
		public GameObject banner;
		/// <summary>
		/// bannerOffset, bannerCollider and bannerBg are sized from the banner texture in
		/// PageTowerTop.Start.
		/// </summary>
		public Transform bannerOffset;
		public BoxCollider bannerCollider;
		public BannerTowerStageBase towerBanner;
		public UISprite bannerBg;
		public UIButtonScale bannerScale;

		/// <summary>
		/// 詳細部
		/// </summary>
		public Transform detailRoot;

		/// <summary>
		/// 報酬ルート
		/// </summary>
		public Transform rewardRoot;

		/// <summary>
		/// 報酬受け取り済みアイコン
		/// </summary>
		public GameObject rewardGetIcon;

		///<summary>
		///報酬アイコン
		/// </summary>
		public GameObject rewardPrefab;

		/// <summary>
		/// 特効ボタン
		/// </summary>
		public TokkouButton tokkouButton;
	}

	/// <summary>
	/// 塔_トップページ
	/// </summary>
	[Serializable]
	public class PageTowerTop : PageBase
	{
		public CYSAREX.DataObjectPoolList<MissionRuleIcon> ruleIcons;
		/// <summary>
		/// Guards the one-time setup in Start.
		/// </summary>
		bool isInitialized;
		TowerFirstRewardItem rewardItem;

		/// <summary>
		/// Caps used when placing detailRoot: the half size is half of the smaller of the cap and
		/// the texture size.
		/// </summary>
		const float maxBannerWidth = 600;
		const float maxBannerHeight = 380;
		const int bannerMarginXSize = 17; // 背景サイズのヨコの余白(左右片側の合計)
		const int bannerMarginYSize = 22; // 背景サイズのタテの余白(上下片側の合計)
		const float detailMarginYOffset = 6; // 左端詳細表示部分がBGよりどれくらい下に出すか

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageTowerTop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			isInitialized = false;
		}

		/// <summary>
		/// データ
		/// </summary>
		DataPageTowerTop dataPageTowerTop { get { return tpm.dataPageTowerTop; } }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			base.Start();
			// This is set on every Start, before the early return, so the brigade exit comes back
			// to the top even after the setup has run.
			mpb.ed.towerReturnTransitMode = ExternalData.TowerReturnTransitMode.Top;
			if (isInitialized)
			{
				return;
			}
			// The period labels show when a selected tower exists and the closed label shows
			// otherwise; the texts are written either way.
			bool isExist = mpb.ed.isExistSelectedTower;
			dataPageTowerTop.pereodLabel.gameObject.SetActive(isExist);
			dataPageTowerTop.pereodValueLabel.gameObject.SetActive(isExist);
			dataPageTowerTop.closedLabel.gameObject.SetActive(!isExist);
			dataPageTowerTop.pereodValueLabel.text = mpb.ed.selectedTowerPeriodText;
			dataPageTowerTop.arrivedNowLabel.text = mpb.ed.selectedTowerArrivedNowText;
			dataPageTowerTop.arrivedMaxLabel.text = mpb.ed.selectedTowerArrivedMaxText;

			dataPageTowerTop.catPointsLabel.text = mpb.ed.userInfo.playerData.u_status.jewel_normal.ToString();
			// Availability depends on GetNekobaaProductList(1) having entries; without entries,
			// the button widgets turn dark gray (0.25) and the collider is off.
			bool isAvailableCatPoints = (mpb.ed.nm.GetNekobaaProductList(1).Count > 0);
			Color color = isAvailableCatPoints ? Color.white : new Color(0.25f, 0.25f, 0.25f);
			dataPageTowerTop.catPointsCollider.enabled = isAvailableCatPoints;
			foreach (var widget in dataPageTowerTop.catPointsButton.GetComponentsInChildren<UIWidget>())
			{
				widget.color = color;
			}

			if (dataPageTowerTop.towerBanner != null)
			{
				float widthHalf = maxBannerWidth;
				float heightHalf = maxBannerHeight;

				var selectedTowerStageData = mpb.ed.selectedTowerStageData;

				// Banner input and the detail panel are on only when the stage has open data with
				// a news_id of 1 or more.
				var openData = mpb.ed.GetOpenStage((uint)selectedTowerStageData.id);
				if (openData == null || openData.news_id < 1)
				{
					dataPageTowerTop.bannerCollider.enabled = false;
					dataPageTowerTop.bannerScale.enabled = false;
					dataPageTowerTop.detailRoot.gameObject.SetActive(false);
				}
				else
				{
					dataPageTowerTop.bannerCollider.enabled = true;
					dataPageTowerTop.bannerScale.enabled = true;
					dataPageTowerTop.detailRoot.gameObject.SetActive(true);
				}

				// isUseDownLoadEventBanner chooses between initializing by stage id and by the
				// stage's imageId.
				if (mpb.ed.playerParamInfo.isUseDownLoadEventBanner)
				{
					dataPageTowerTop.towerBanner.InitializeBanner(selectedTowerStageData.id);
				}
				else
				{
					dataPageTowerTop.towerBanner.Initialize((uint)selectedTowerStageData.imageId);
				}
				var depth = dataPageTowerTop.towerBanner.texture.depth;
				dataPageTowerTop.towerBanner.texture.depth = depth;
				int texWidth = dataPageTowerTop.towerBanner.texture.width;
				int texHeight = dataPageTowerTop.towerBanner.texture.height;
				// Example: an 800 by 200 texture gives halves of 300 and 100 (capped at 600 and
				// 380 before halving), a background of 817 by 222, a banner offset of 111 and
				// detailRoot at (300, -94).
				widthHalf = Mathf.Min(widthHalf, texWidth) * 0.5f;
				heightHalf = Mathf.Min(heightHalf, texHeight) * 0.5f;
				dataPageTowerTop.bannerCollider.size = new Vector3(texWidth, texHeight, 1);
				dataPageTowerTop.bannerBg.width = bannerMarginXSize + texWidth;
				dataPageTowerTop.bannerBg.height = bannerMarginYSize + texHeight;
				dataPageTowerTop.bannerOffset.localPosition = new Vector3(0, (texHeight + bannerMarginYSize) * 0.5f, 0);
				dataPageTowerTop.banner.SetActive(true);
				dataPageTowerTop.detailRoot.transform.localPosition = new Vector3(widthHalf, -heightHalf + detailMarginYOffset, 0);
				// The banner is activated above and then hidden again when the texture has no
				// mainTexture.
				if (dataPageTowerTop.towerBanner.texture.mainTexture == null)
				{
					// アイコンがない
					dataPageTowerTop.banner.SetActive(false);
				}
			}
			else
			{
				dataPageTowerTop.banner.SetActive(false);
			}

			do
			{
				// If a reward item was already made, the reward root and the got icon are hidden
				// and the rest of this block is skipped.
				if (rewardItem != null)
				{
					dataPageTowerTop.rewardRoot.gameObject.SetActive(false);
					dataPageTowerTop.rewardGetIcon.SetActive(false);
					break;
				}

				// Only the first value of the complete reward collection is shown, as item index
				// 0.
				bool isExistReward = mpb.ed.selectedTowerCompleteRewards.Any();
				if (isExistReward)
				{
					//中身のお掃除(多重で作成されている時があるので)
					{
						if (dataPageTowerTop.rewardRoot.childCount > 0)
						{
							// The existing children are cleared before adding, because this root
							// can end up with duplicate items. Only the direct children are
							// destroyed, not the root itself.
							var children = dataPageTowerTop.rewardRoot.Cast<Transform>().ToArray();
							for (int i = 0; i < children.Length; i++)
							{
								GameObject.DestroyObject(children[i].gameObject);
							}
						}
					}
					var reward = mpb.ed.selectedTowerCompleteRewards.Values.FirstOrDefault();
					if (reward != null)
					{
						var instantiateObject = NGUITools.AddChild(dataPageTowerTop.rewardRoot.gameObject, dataPageTowerTop.rewardPrefab);
						instantiateObject.transform.localPosition = Vector3.zero;
						instantiateObject.transform.localScale = Vector3.one;

						rewardItem = instantiateObject.GetComponent<TowerFirstRewardItem>();
						if (rewardItem != null)
						{
							rewardItem.SetCompleteRewardItem(new InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward(0, reward));
						}
						else
						{
							// A copy whose prefab lacks TowerFirstRewardItem is destroyed, and
							// rewardItem stays null.
							GameObject.DestroyObject(instantiateObject);
						}
					}
				}

				// The root's visibility follows whether rewards exist, and the got icon follows
				// isGetSelectedTowerCompleteRewards on its own.
				dataPageTowerTop.rewardRoot.gameObject.SetActive(isExistReward);
				dataPageTowerTop.rewardGetIcon.SetActive(mpb.ed.isGetSelectedTowerCompleteRewards);
			} while (false);

			// The tokkou cache is cleared before the button initializes with the SRoad category.
			mpb.ed.DeleteCacheExistTokkou();
			dataPageTowerTop.tokkouButton.Init(GameConfig.StageCategory.SRoad, null);
			isInitialized = true;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// 毎フレーム
		/// </summary>
		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// トランジットモードが対象ならtrue
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The top page stays on under the sub mission window and through the help transit.
			return
				TransitMode.Tower_Top == transitMode
				|| TransitMode.Tower_SubMission == transitMode
				|| TransitMode.Tower_Help == transitMode;
		}
	}
	#endregion DataPageTowerBrigadeTeam
}
