using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;
using AssetBundleResource;

/// <summary>
/// 戦闘ゲームマネージャ: the set-up. Awake takes the scene's parts and hands each manager what it
/// creates and calls; Start picks the battle process for ed.battleMode and loads the mission, the
/// units and the first map behind the wipe, after which LateUpdate runs the battle.
/// </summary>
public partial class GameManager : MonoBehaviour
{
	#region setup

	private Func<IEnumerator> processStartUp = null;
	private Action processLoadEnd = null;

	void Awake()
	{
		_instance = this;

		_container = GetComponent<GameReferenceContainer>();
		_viewer = GetComponent<BattleViewerSetting>();
		_bpMng = UnityEngine.Object.FindObjectOfType<BattlePageManager>();

		battleMode = ed.battleMode;

		// The battle's static tables take their values from the player parameters again for each
		// battle (Unity keeps statics between scenes).
		GameUtility.DefaultSetting();
		BattleCompute.CharacterUnitCompute.DefaultSetting();
		BattleCompute.BuffStatus.DefaultSetting();
		BattleTutorialContents.DefaultSetting();

		viewLayer = cachedGameObject.layer;
		invScreen = new Vector2(1.0f / ScreenWidth, 1.0f / ScreenHeight);

		// Each panel draws from its own queue: background, centre (map and units), hud under the
		// units, the unit plates and the hud on top.
		renderQueue_bgPanel = container.panelBg.startingRenderQueue;
		renderQueue_centerPanel = container.panelCenter.startingRenderQueue;
		renderQueue_topPanel = container.tutorialTopPanel.startingRenderQueue;
		renderQueue_hudUnderPanel = container.panel.startingRenderQueue;
		renderQueue_hudPanel = container.panel.startingRenderQueue + 10;
		renderQueue_unitPanel = container.unitPanel.startingRenderQueue;

		rMT = new Utility.RandomMT();
		pushRMT = CreateMT();

		currentHP = new EntangledInt(0);
		currentMaxHP = new EntangledInt(0);
		maxDamage = new EntangledInt(0);
		// The life gauge shows the team's HP, which the units add to as they are set up (GetHP, GetMaxHP).
		SetSelectHP(currentHP, currentMaxHP);

		srm = SingleObject<SpriteResourceManager>.instance;
		usc = SingleObject<UnitSpriteCreate>.instance;
		esc = SingleObject<EffectSpriteCreate>.instance;
		criAudioMng = SingleObject<CriAudioManager>.isInstance ? SingleObject<CriAudioManager>.instance : null;
		tutorialMng = SingleObject<BattleTutorialManager>.instance;
		bossBattleManager = SingleObject<BossBattleManager>.instance;

		wipe = CreateWipe();
		helpMsg = CreateHelpMessage(container.hudPanelTopRoot);
		nextTap = CreateHelpMessage(container.hudPanelTopRoot);
		multiStampMenu = new GameObject("multiStampMenu", typeof(BattleMultiStampMenu)).GetComponent<BattleMultiStampMenu>();
		connecter = new BattleInfoConnecter(ReceiveInfo, ReceiveNext, ReceiveGiveup, ReceiveGiveUpCall, ReceiveContinue, ReceiveStamp, ReceiveMarker);

		mapManager.Setup(this, ed, SingleObject<ResourceManager>.instance, SingleObject<ABRManager>.instance, SingleObject<MapObjSpriteCreate>.instance);

		InitializeManagers();
	}

	/// <summary>
	/// The battle page's give up, once the server has ended the mission: the give-up effect plays, then the battle exits.
	/// </summary>
	public void GameGiveUp()
	{
		GameGiveUpExit();
		process.phase = Phase.GiveUp;
	}

	/// <summary>
	/// The battle page's continue, once the server has taken the jewels: GameContinue at the next LateUpdate, and the
	/// battle's main page.
	/// </summary>
	public void CallContinue()
	{
		call_continue = true;
		ContinueBattle();
	}

	/// <summary>
	/// The process starts once the scene's other parts have started (GameManager runs after them):
	/// the tower's takes its team reel as the reel's Start has set it up.
	/// </summary>
	IEnumerator Start()
	{
		CreateProcess();
		mapManager.SetDeck(GetMyUnits(), GetEmUnits());

		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		bossBattleManager.Start();

		AddLoadRoutine(StartLoad());
		yield break;
	}

	/// <summary>
	/// The process of the battle mode: solo missions, the arena against another player's team,
	/// the multi-player mission, the tower and the league.
	/// </summary>
	private void CreateProcess()
	{
		switch (battleMode)
		{
		case GameConfig.BattleMode.PvP:
			{ var p = new BattleProcessPvE(); SetProcess(p, p.Initialize, p.StartUp, p.LoadEnd); }
			break;
		case GameConfig.BattleMode.Multi:
			{ var p = new BattleProcessMulti(); SetProcess(p, p.Initialize, p.StartUp, p.LoadEnd); }
			break;
		case GameConfig.BattleMode.Tower:
			{ var p = new BattleProcessTower(); SetProcess(p, p.Initialize, p.StartUp, p.LoadEnd); }
			break;
		case GameConfig.BattleMode.League:
			{ var p = new BattleProcessLeague(); SetProcess(p, p.Initialize, p.StartUp, p.LoadEnd); }
			break;
		default:
			{ var p = new BattleProcessSolo(); SetProcess(p, p.Initialize, p.StartUp, p.LoadEnd); }
			break;
		}
	}

	private void SetProcess(IBattleProcessAccessor p, Action initialize, Func<IEnumerator> startUp, Action loadEnd)
	{
		process = p;
		initialize();
		// A battle left and rejoined takes up its saved state (the tower's teams, the selected team, the teams used).
		p.InterruptedSetUp();
		processStartUp = startUp;
		processLoadEnd = loadEnd;
	}

	/// <summary>
	/// Each manager gets what it creates from GameManager; a process may replace a callback in its
	/// StartUp (the league's and the arena's own effects).
	/// </summary>
	private void InitializeManagers()
	{
		actionMng.Initialize();
		actionMng.SetNoIconCutInEffectCreate(() => CreateHudEffect(EfNoIconCutIn));
		actionMng.SetCutInEffectCreate(() => CreateHudEffect(EfCutIn));
		actionMng.SetRareCutInEffectCreate(() => CreateHudEffect(EfRareCutIn));
		actionMng.SetSecretNormalCutInEffectCreate(() => CreateHudEffect(EfSecretNormalCutIn));
		actionMng.SetSecretCutInEffectCreate(() => CreateHudEffect(EfSecretCutIn));
		actionMng.SetCRIMovieCreate(() => new GameObject("criMovie", typeof(CriMovieViewer)).GetComponent<CriMovieViewer>());
		actionMng.SetChainEffectCreate(() => CreateHudEffect(EfChain));
		actionMng.SetChainEnemyEffectCreate(() => CreateHudEffect(EfChainEnemy));
		actionMng.SetFollowEffectCreate(() => CreateHudEffect(EfFollow));
		actionMng.SetCutInLabelCreate(CreateCutInLabel);
		actionMng.SetChainCutInEffectCreate(isEnemy => CreateHudEffect(isEnemy ? EfChainEnemy : EfChain));
		actionMng.SetBlindControl(SkillBeginBlind, SkillEndBlind);
		actionMng.SetGimmickCreate(CreateSkillGimmick);
		actionMng.SetComboCallback(ComboBonus);
		actionMng.SetMarker(markerMng.GetMarker());

		markerMng.Initialize();
		markerMng.SetCreateBackUIArrowCall(() => CreateUIArrow(container.panelHudUnderRoot, "arrow_back"));
		markerMng.SetCreateFrontUIArrowCall(() => CreateUIArrow(container.panelRoot, "arrow_front"));
		markerMng.SetCreateBackUISArrowCall(() => CreateUIArrow(container.panelHudUnderRoot, "arrow_back_s"));
		markerMng.SetCreateBackBlockCall(() => CreateUIRangeBlock(container.panelCenter, renderQueue_centerPanel));
		markerMng.SetCreateFrontBlockCall(() => CreateUIRangeBlock(container.panel, renderQueue_hudUnderPanel));
		markerMng.SetCreatePolyLineCall(() => new GameObject("polyLine", typeof(PolyLine)).GetComponent<PolyLine>());

		touchMng.Initialize();
		touchMng.SetHalfScreen(halfScreen);
		// The map's corner sits at the screen's (mapArea, pushArea): view positions are map positions less half the screen.
		touchMng.SetHalfMap(halfScreen - mapArea.position);
		touchMng.SetAllDeck(GetAliveAllUnits());
		touchMng.SetPlayerDeck(GetMyUnits());
		touchMng.SetTargetDeck(GetEmUnits());
		touchMng.SetFieldSpot(CreateFieldSpot());
		touchMng.SetArea(touchArea);
		touchMng.SetMarker(markerMng.GetMarker());
		touchMng.SetSelectDeckCallBack(SelectUnitDeck);
		touchMng.SetFieldSkillLabelCreateCall(() => CreateFieldSkillLabel(container.panelRoot));
		touchMng.SetCursorEffectCall(() => CreateFieldEffect(EfCursor));
		touchMng.SetChainLinkEffectCall(() => CreateFieldEffect(EfChainLink));
		touchMng.SetGimmicks(getGimmickList);

		labelMng.Initialize();
		labelMng.SetCreateDCLabelCall(isHud => CreateDamageCountLabel(isHud ? container.hudPanelTopRoot : container.panelRoot));
		labelMng.SetCreateDCSpriteCall(() => CreateCommonUISprite(container.panelRoot));
		labelMng.SetCreateTextureStringCall(isHud => CreateTextureString(isHud ? container.unitPanel : container.panel));

		waveMng.Initialize();
		waveMng.SetMountWaveUnitCall(MountEmUnit);
		waveMng.SetMountUnitCall(unit => MountMyUnit(unit, true));
		waveMng.SetMountInCall(MoveInUnit);

		clearMng.Initialize();
		clearMng.SetClearEffectCallBack(CreateVictoryEffect);
		clearMng.SetTouchInputCallBack(TouchClearConnect);
		clearMng.SetLoopStartCallBack(() => nextTap.ViewMessage(BattleHelpMessage.MessageType.WhoTouch));
		clearMng.SetExitCallBack(ClearBattleExit);

		failedMng.Initialize();
		failedMng.SetFailedEffectCallBack(CreateDefeatEffect);
		failedMng.SetFailedCallBack(FailedBattleExit);
		failedMng.SetGiveUpCallBack(GiveUpBattleExit);

		screenMng.Initialize();
		screenMng.SetRoot(container.zoomRoot);

		timeMng.Initialize();

		boostMng.Initialize();
		boostMng.SetCreateEffect(() => CreateHudEffect(EfBoost));

		itemMng.Initialize();
		itemMng.SetCreateImage(CreateItemSprite);
		itemMng.SetCreateShadow(() => CreateShadowEffect(container.panelCenterRoot));
		itemMng.SetCreateParticle(() => CreateParticle(container.panelCenter, renderQueue_centerPanel));
		itemMng.SetPointCallback(SetItemPoint);
		itemMng.SetCreateEmit(type => CreateFieldEffect(EfItemEmit));
		itemMng.SetCreateMount(type => CreateFieldEffect(EfItemMount));
		itemMng.SetCreateLevelUp(type => CreateFieldEffect(EfItemLevelUp));
		itemMng.SetCreateUse(type => CreateFieldEffect(EfItemUse));
		itemMng.SetCommit((type, level) => process.UsePotion(type, level));
		itemMng.SetResult((type, level, position) => process.GetPotion(type, level, position));
	}

	/// <summary>
	/// The first load: the mission's maps and enemy sets, the units, the first map and the sprites,
	/// then the units go out onto the field and the battle's main page opens.
	/// </summary>
	private IEnumerator StartLoad()
	{
		bool mapLoaded = false;
		yield return StartCoroutine(mapManager.StartMap(ed.missionId, () => mapLoaded = true, error => Debug.LogError(error)));
		while (!mapLoaded) yield return null;

		// The process builds the wave list from the loaded map, so the map comes first; the system effects come before
		// it too, as a co-op process's start-up makes its point markers from them.
		mapManager.StartLoadMap();
		while (mapManager.isFinishedLoadMap == false) yield return null;
		esc.LoadLocalEffects();
		yield return StartCoroutine(esc.SystemLoad());

		yield return StartCoroutine(processStartUp());
		PlayBGM();

		foreach (var mine in GetMyUnits())
		{
			usc.AddLoadList(mine.order);
		}
		foreach (var back in GetBackUnits())
		{
			usc.AddLoadList(back.order);
		}
		usc.Refresh();
		esc.Refresh();

		UpdateMapFloorLabel();
		SetMapItem();

		SetGimmickLoadList();
		process.SetMapGimmick();

		yield return StartCoroutine(esc.SystemLoad());
		yield return StartCoroutine(srm.LoadAll());
		yield return StartCoroutine(LoadEndGimmick());

		processLoadEnd();
		StartUpStatus();

		_bpMng.StartBattleMainMode();
	}

	private BattleWipe CreateWipe()
	{
		BattleWipe w = new GameObject("wipe", typeof(BattleWipe)).GetComponent<BattleWipe>();
		GameUtility.SetTransIdentity(w.cacheTrans, container.hudPanelTopRoot);
		w.vrRoot = container.vrRoot;
		w.startRenderQueue = renderQueue_hudPanel + 100;
		return w;
	}

	private BattleHelpMessage CreateHelpMessage(Transform parent)
	{
		BattleHelpMessage msg = new GameObject("helpMessage", typeof(BattleHelpMessage)).GetComponent<BattleHelpMessage>();
		GameUtility.SetTransIdentity(msg.transform, parent);
		msg.label = CreateUILabel(msg.transform);
		return msg;
	}

	/// <summary>
	/// The skill's name over the field, on the HUD as the skill viewer's.
	/// </summary>
	private CutInLabel CreateCutInLabel()
	{
		CutInLabel cil = new GameObject("cutInLabel", typeof(CutInLabel), typeof(UILabel)).GetComponent<CutInLabel>();
		GameUtility.SetTransIdentity(cil.transform, container.hudPanelTopRoot);
		cil.label = cil.GetComponent<UILabel>();
		return cil;
	}

	private DamageCountLabel CreateDamageCountLabel(Transform parent)
	{
		DamageCountLabel label = new GameObject("damageCount", typeof(DamageCountLabel)).GetComponent<DamageCountLabel>();
		GameUtility.SetTransIdentity(label.transform, parent);
		label.gameObject.layer = viewLayer;
		return label;
	}

	#endregion
}
