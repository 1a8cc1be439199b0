/*
 * Drives a battle's map-level life cycle and its per-frame loop as part of GameManager.
 * NextLoadMap is a coroutine that tears down the previous map's cards, gimmicks, leftover enemies
 * and sprites, waits for the next map, queues and loads sprites, then deploys the deck and builds
 * the wave list. ReloadMap rebuilds sprite load lists when play resumes, and UpdateInterruption
 * writes a snapshot of the battle. CreateWaveUnit, SettingUnit and the Mount methods wire units
 * into the shared process, waveMng and sprite creators. LateUpdate picks the highest-priority
 * blocking state each frame, then uses flags to decide which subsystems advance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameBattle;
using BattleCompute;
using AssetBundleResource;

using Debug = UnityEngine.Debug;

public partial class GameManager : MonoBehaviour
{

#region load_process_まとめ

    /// <summary>
    /// Runs as a coroutine. Each yield spreads the work across frames, and the StartCoroutine
    /// yields wait for those nested loads to finish before the next step runs.
    /// </summary>
    IEnumerator NextLoadMap()
    {
        // Each SetProgress call marks the stage that starts next, in the order the stages run
        // below.
        SetProgress(ProgressNextLoadMap.LoadMap);
        markerMng.ResetCommunication();
        // The srm list is emptied here, long before srm.LoadAll runs near the end of this
        // coroutine.
        srm.ListClear();

        // StartLoadMap only starts the load; the teardown and queuing below overlap with it until
        // the loop that polls isFinishedLoadMap.
        mapManager.GoToNextMap();
        mapManager.StartLoadMap();

        process.NextLoadMap();
        connectMng.Reset();

        yield return null;

        SetProgress(ProgressNextLoadMap.MarkerMng);
        markerMng.Clear();
        markerMng.Update(blind);

        friendBossBoost.MaxTurnFormat();
        enemyBossBoost.MaxTurnFormat();

        itemMng.Reset();

        #region Reset !!message
        // Cards are destroyed from last to first and the list is cleared only after all of them
        // are destroyed.
        for (int i = cards.Count - 1; 0 <= i; i--)
        {
            cards[i].Destroy();
        }

        cards.Clear();

        // RemoveGimmick takes the index by ref, so the loop counts down. The mesh is rebuilt from
        // the now-empty list only when there were gimmicks to remove.
        if (gimmicks.size != 0)
        {
            for (int i = gimmicks.size - 1; 0 <= i; i--)
            {
                RemoveGimmick(ref i);
            }

            gimmicks.Clear();
            gimmickView.UpdateGimmickMesh(gimmicks, true);
        }

        // Lost objects are trashed and the list is cleared but kept for reuse; OnDestroy releases
        // it instead.
        for (int i = lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].Trash();
        }

        lostObjects.Clear();

        labelMng.Destroy();
        screenMng.NormalZoomSetting();
        #endregion
        #region 伝令に倒されていない敵の残存モデルをクリアする !!
        // Enemies still alive from the previous map lose their sprite controller before their
        // GameObject is destroyed. The list is cleared after the foreach because it can't be
        // changed while it is being enumerated.
        foreach (var enemy in process.enemyList)
        {
            enemy.RemoveSpriteController();
            UnityEngine.Object.Destroy(enemy.gameObject);
        }

        process.enemyList.Clear();
        #endregion

        SetProgress(ProgressNextLoadMap.BGM);
        PlayBGM();

        yield return null;

        SetProgress(ProgressNextLoadMap.Unit);

        // Own units drop their old sprite controllers, and their orders are queued in usc.
        // usc.Refresh runs only after both front and back units are queued.
        foreach (var mine in GetMyUnits())
        {
            mine.RemoveSpriteController();
            usc.AddLoadList(mine.order);
        }

        SetProgress(ProgressNextLoadMap.BackUnit);

        foreach (var back in GetBackUnits())
        {
            back.RemoveSpriteController();
            usc.AddLoadList(back.order);
        }

        usc.Refresh();

        yield return null;

        SetProgress(ProgressNextLoadMap.MapManager);

        esc.Refresh();

        while (mapManager.isFinishedLoadMap == false) yield return null;

        // On a bonus map the wave count is reset before the waves below are built.
        if (mapManager.IsBonusMap() == true)
        {
            waveMng.ResetWaveCount();
        }

        SetProgress(ProgressNextLoadMap.LoadAll);

        #region bbrave 落としていいよ

        #region マップ情報を設定する
        // These calls come after the wait, so they run against the newly loaded map.
        UpdateMapFloorLabel();
        SetMapItem();

        SetGimmickLoadList();
        process.SetMapGimmick();

        #endregion

        yield return StartCoroutine(srm.LoadAll());

        yield return StartCoroutine(LoadEndGimmick());

        SetProgress(ProgressNextLoadMap.Setting);

        process.NextLoadEnd();
        yield return null;

        #endregion

        // Environment.TickCount is milliseconds since system start, so the wave list is seeded
        // differently on each load; the seed must be set before CreateWaveList.
        mapManager.seed = Environment.TickCount;

        mapManager.CreateWaveList();

        #region 続ける有無まで待つ

        {
            // n advances for every deck entry, front or not, so deck slot and deploy floor share
            // an index. For example, if only deck entry 2 is front, it is placed on
            // deployFloors[2]. deployFloors needs an entry for every front slot index.
            int n = 0;
            int emitCount = 0;
            foreach (var buddy in process.deck)
            {
                if (buddy.isFront == true)
                {
                    buddy.front.mapPosition = Map.ToPosition(container.map.deployFloors[n]);

                    waveMng.MyDeckEmit(buddy);
                    emitCount++;
                }

                n++;
            }

            if (emitCount == 0)
            {
                waveMng.WaveCountIncrement();       // 出撃しているキャラが0人（3戦目から出撃毎に増える）
            }
        }

        // Back units are mounted without an effect and parked at the fixed back position.
        foreach (var back in GetBackUnits())
        {
            MountMyUnit(back, false);
            back.mapPosition = GameUtility.BackPosition;
        }
        #endregion

        // Unused assets are unloaded only after everything for the new map is loaded and mounted.
        SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
    }

    /// <summary>
    /// Nativeへの戻り等でつかわれる一時停止後の再開時に使われます
    /// </summary>
    /// <returns></returns>
    IEnumerator ReloadMap()
    {
        // Unlike NextLoadMap, this does not change the map or tear anything down; it only refills
        // the sprite load lists and runs one srm.LoadAll.
        srm.ListClear();
        // The system effects are in the effect list too (a tower team's change mounts its units with their shadows).
        esc.LoadLocalEffects();

        var mosc = SingleObject<MapObjSpriteCreate>.instance;

        foreach (var cacheMapObj in SingleObject<ResourceManager>.instance.cacheMapObjects)
        {
            // Only cached map objects flagged isSpriteStudio are queued for sprite creation.
            if (cacheMapObj.isSpriteStudio == true)
            {
                mosc.AddLoadList(cacheMapObj.mapObjId);
            }
        }

        // This also refills cachedAIOrderList, which ReloadAIUnitGimmick reuses later.
        LoadAIUnitMotionList();

        foreach (var mine in GetMyUnits())
        {
            usc.AddLoadList(mine.order);
        }

        foreach (var back in GetBackUnits())
        {
            usc.AddLoadList(back.order);
        }

        SetGimmickLoadList();

        yield return StartCoroutine(srm.LoadAll());
    }

    /// <summary>
    /// Checks the cached list first. ed is queried only on a miss and only when no interrupted data
    /// exists, and any hit is cached, so each unitId is fetched at most once. It returns null when
    /// nothing matches.
    /// </summary>
    public SpecialAttackInputParam GetTokkouChara(uint unitId)
    {
        var data = interrputedTokkouList.Find(u => u.charaId == unitId);

        if (data == null && interruptedData == null)
        {
            data = ed.GetBattleTokkouChara((int)unitId);

            if (data != null)
            {
                interrputedTokkouList.Add(data);
            }
        }

        return data;
    }

    #endregion

    #region 途中停止

    /// <summary>
    /// Fills one reused interruptedData object and saves it. The object is created lazily the first
    /// time, and Initialize runs on every call before the fields are refilled.
    /// </summary>
    void UpdateInterruption()
    {
        if (interruptedData == null)
        {
            interruptedData = new Net.BattleInterruptedData();
        }

        interruptedData.Initialize();
        interruptedData.waveCount = waveMng.waveCount;
        interruptedData.dropsFloor = dropsFloor.ToArray();
        interruptedData.drops = drops.ToArray();
        interruptedData.raritys = dropRares;

        interruptedData.map.Record(mapManager);

        interruptedData.selectIndex = process.selectIndex;
        interruptedData.selectDeck = process.selectDeck;
        interruptedData.gimmickDead = gimmickDead;
        interruptedData.currentTurn = process.turn;

        interruptedData.turnRand = turnRand;
        interruptedData.maxCombo = process.maxCombo;
        interruptedData.towerUsedTeams = ed.userInfo.towerUsedTeams;
        interruptedData.towerDefeat = ed.userInfo.towerDefeat;
        interruptedData.deadBossId = process.deadBossId;
        interruptedData.lastMapId = process.changeMapId;

        interruptedData.BossBoostRecord(friendBossBoost);

        // This assigns the same list object that GetTokkouChara appends to.
        interruptedData.tokkouList = interrputedTokkouList;

        //-------------Waveを飛ばした場合未発動のユニークマークの項目をクリア（まだ出ていない敵などの分）
        waveMng.ResetSkip();

        interruptedData.SetSelectBuddys(process.deckList);

        // Walks every sub-mission condition type below Max, indexing subMissions by the enum's
        // integer value, so subMissions must hold at least Max entries.
        for (int i = (int)GameConfig.SubMissionConditionType.Max - 1; 0 <= i; i--)
        {
            interruptedData.subMissions[i] = ed.subMissionAchievementInfo.GetAchievementValue((GameConfig.SubMissionConditionType)i);
        }

        var list = process.enemyList;
        int numEnemies = list.Count;

        // The array is replaced only when the enemy count changes. Otherwise, the existing
        // InterruptedUnit objects are reused through ?? and overwritten by Record. For example, 3
        // saved with 3 now reuses all three, while 4 now allocates four new ones.
        if (interruptedData.enemies.Length != numEnemies)
        {
            interruptedData.enemies = new CharacterUnit.InterruptedUnit[numEnemies];
        }

        var interruptedEmList = interruptedData.enemies;

        for (int i = numEnemies - 1; 0 <= i; i--)
        {
            var ups = interruptedEmList[i] ?? new CharacterUnit.InterruptedUnit();
            ups.Record(list[i]);
            interruptedEmList[i] = ups;
        }

        interruptedData.item.Record(itemMng);

        // Each gimmick first refreshes its status with Record, and that status is then stored in
        // the slot with the same index.
        if (interruptedData.gimmicks.Length != gimmicks.size)
        {
            interruptedData.gimmicks = new Gimmick.Status[gimmicks.size];
        }

        for (int i = gimmicks.size - 1; 0 <= i; i--)
        {
            gimmicks[i].Record();
            interruptedData.gimmicks[i] = gimmicks[i].status;
        }

        // The flag and version are set before process adds its own part. Only after that is the
        // data saved and total damage recorded.
        interruptedData.useInterruption = true;
        interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
        process.InterruptedInternal(interruptedData);
        interruptedData.Save();
        ed.RecordTotalDamage();
    }

    #endregion

    /// <summary>
    /// Tears down the battle scene. Each singleton is read only after its isInstance check, and a
    /// confirm dialog is closed only if one was open while isDialog was set.
    /// </summary>
    void OnDestroy()
    {
        if (isDialog == true)
        {
            if (SingleObject<CommonManager>.isInstance == true)
            {
                if (SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.isOn == true)
                {
                    SingleObject<CommonManager>.instance.pageManager.pageConfirmDialogWindow.Close();
                }
            }
        }

        GameUtility.mirrorWorld = false;
        mapManager.DeleteMap();

        unitAction.Release();

        // Restores the device's normal screen-sleep behaviour.
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;

        #region Destroy !!node !!message

        for (int i = cards.Count - 1; 0 <= i; i--)
        {
            cards[i].Destroy();
        }

        cards.Clear();

        if (SingleObject<ProjectManager>.isInstance == true)
        {
            GameObject frameCameraObject = SingleObject<ProjectManager>.instance.frameCameraObject;

            if (frameCameraObject != null)
            {
                frameCameraObject.SetActive(true);
            }
        }

        // Tasks get Final before the list is released, and lost objects are trashed before theirs
        // is released.
        for (int i = taskList.size - 1; 0 <= i; i--)
        {
            taskList[i].Final();
        }

        taskList.Release();

        for (int i = lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].Trash();
        }

        lostObjects.Release();

        #endregion

        #region Destory !!managers !!menu !!waste

        connectMng.Destroy();
        itemMng.Destroy();
        boostMng.Destroy();
        timeMng.Destroy();
        screenMng.Destroy();
        failedMng.Destroy();
        clearMng.Destroy();
        changeMng.Destroy();
        waveMng.Destroy();
        labelMng.Destroy();
        touchMng.Destroy();
        markerMng.Destroy();
        actionMng.Destroy();
        tutorialMng.ViewClose();

        // The audio manager reference is only dropped here, not destroyed.
        criAudioMng = null;

        #endregion

        #region Destroy !!extension object

        // These static helpers and pools are freed here.
        SumiLine.Free();
        PolyLine.Free();
        BattleParticle.Free();
        BattleRangeBlock.Free();
        SpriteUserSettingManager.Reset();
        // アセットバンドル CriAudioInterface で利用するキャッシュのクリア
        ABRManager.DeleteAllCaches();
        BuffStatus.Free();

        InputManager.Delete();

        GameManager.BuddyUnit.Free();

        // Null entries, including ones Unity reports as destroyed, are skipped here, unlike the
        // teardown in NextLoadMap.
        foreach (var enemy in process.enemyList)
        {
            if (enemy != null)
                UnityEngine.Object.Destroy(enemy.gameObject);
        }

        process.enemyList.Clear();

        // process is destroyed after the enemy list it owns has been cleared.
        process.Destroy();
        process = null;

        #endregion

        #region Container & Instance

        // Clearing _instance leaves the static reference no longer pointing at this destroyed
        // manager.
        UnityEngine.Object.Destroy(_container);
        _container = null;
        _instance = null;

        #endregion
    }

    #region eventLogger

    /// <summary>
    /// Registered on every unit through SettingUnit. It adds 1 to the AllDestroyEnemy
    /// sub-achievement and reports the unit to mapManager as dead.
    /// </summary>
    void EscapeReceive(CharacterUnit unit)
    {
        AddSubAchivement(GameConfig.SubMissionConditionType.AllDestroyEnemy, 1);
        mapManager.ReceiveEnemyIsDead(unit);
    }

    #endregion

    #region wave処理
    /// <summary>
    /// Builds an enemy in a fixed order: preInitSetup sees the bare component before any unit data
    /// is set, and initSetupImmediate runs after EmitEmUnit and enemyType. isBoss is read after
    /// both callbacks, and either callback may be null.
    /// </summary>
    public CharacterUnit CreateWaveUnit(uint cid, uint level, WaveInfo.Type waveType, Action<CharacterEnemy> preInitSetup, Action<CharacterEnemy> initSetupImmediate)
    {
        var data = new Net.CharaData();
        data.chara_id = cid;
        data.chara_level = level;
        data.ability_count = 10;
        var enemy = new GameObject("unit", typeof(CharacterEnemy)).GetComponent<CharacterEnemy>();

        if (preInitSetup != null)
        {
            preInitSetup(enemy);
        }

        EmitEmUnit(data, enemy);

        enemy.enemyType = waveType;

        if (initSetupImmediate != null)
        {
            initSetupImmediate(enemy);
        }

        if (enemy.isBoss == true)
        {
            MountBossSetting(enemy);
        }
        else
        {
            // Non-bosses get a plain HP bar with -1 where own units pass process.alertHP; bosses
            // get their gauge through MountBossSetting instead.
            enemy.SetHpBar(process.CreateHpBar, -1);
        }

        return enemy;
    }

    #endregion
    #region emdeck
    /// <summary>
    /// The enemy is parented under this manager, and common setup runs first. The sides are then
    /// mirrored: its own field is GetEmField and its foe's is GetMyField, and its current deck is
    /// the enemy units while its enemy deck is the player's units. waveMng.EmDeckEmit runs last.
    /// </summary>
    void EmitEmUnit(Net.CharaData data, CharacterEnemy enemy)
    {
        enemy.cacheTrans.parent = cachedTransform;
        enemy.SetBattleMode(ed.battleMode);

        SettingUnit(data, enemy);
        enemy.SetDeadReceiveCall(process.BeatOffEnemy);
        enemy.SetFieldBuff(GetEmField);
        enemy.SetFieldBuffEnemy(GetMyField);
        enemy.SetCurrentDeck(GetEmUnits());
        enemy.SetAllCurrentDeck(GetAllEmUnits());
        enemy.SetEnemyDeck(GetMyUnits());
        enemy.SetTargetSelectCall(GetEnemyTargetDeck);
        enemy.SetLabelCreateCall(() => CreateUILabel(container.panelRoot));
        enemy.WaveTurn();

        waveMng.EmDeckEmit(enemy);
    }
#endregion

    /// <summary>
    /// 消えるシェアとっちゃうユニークIDの削除
    /// </summary>
    /// <param name="uniqueId"></param>
    private void DeadRemoveSharedBind(int uniqueId)
    {
        // Only the first alive unit with a matching uniqueId is changed; nothing happens if none
        // matches.
        foreach (var unit in GetAliveAllUnits())
        {
            if (unit.uniqueId == uniqueId)
            {
                unit.buff.SetSharedId(-1);
                break;
            }
        }
    }

    /// <summary>
    /// A null data leaves the unit untouched, with no unique id assigned. The id is
    /// post-incremented, so if the counter is 5, this unit gets 5 and the counter becomes 6.
    /// </summary>
    void SettingUnit(Net.CharaData data, CharacterUnit unit, RTPvPChamp.ClientRuleData[] rules = null, bool isSupport = false)
    {
        if (data == null)
            return;

        unit.SetUnitData(data, rules, isSupport);
        unit.SetUniqueId(unitCurrentUniqueId++);

        unit.SetSmokeEffectCreateCall(CreateSmokeEffect);
        unit.SetTransEndEffectCreateCall(CreateTransEndEffect);
        unit.SetTeleportEffectCreateCall(CreateTeleportEffect);
        unit.SetChainTeleportEffectCreateCall(CreateChainTeleportEffect);
        unit.SetScapeGoatEffectCreateCall(CreateScapeGoatEffect);
        unit.SetSumiLineCreateCall(CreateSumiLine);

        unit.SetDamageEmitCall(EmitDamageLabel);
        unit.SetHitEmitCall(EmitHitLabel);

        unit.SetSlipEmitCall(CreateDamageLabel);
        // Adapts the two-argument heal callback to EmitHealLabel, always passing false as its
        // middle argument.
        unit.SetHealEmitCall((int heal, CharacterUnit u) =>
        {
            EmitHealLabel(heal, false, u);
        });
        unit.SetMissEmitCall(EmitMissLabel);

        unit.SetStandBySkillEffect(CreateStandBySkillEffect);
        unit.SetStandBySecretEffect(CreateStandBySecretEffect);
        unit.SetStandByRareEffect(CreateStandByRareEffect);
        unit.SetExtremeUnitEffect(CreateExtremeUnitEffect);
        unit.SetStartSkillEffect(CreateStartSkillEffect);
        unit.SetStartSecretEffect(CreateStartSecretEffect);

        unit.SetStatusUpEffectCreateCall(CreateStatusUpEffect);
        unit.SetStatusDownEffectCreateCall(CreateStatusDownEffect);

        unit.SetStatusLabelCreateCall(CreateStatusLabel);
        unit.SetBuddyLabelCreateCall(CreateBuddyLabel);
        unit.SetHitTypeCall(CreateHitTypeEffect);
        unit.SetMoveAreaCall(MoveAreaPoint);
        unit.SetEscapeReceiveCall(EscapeReceive);
        unit.SetSharedRemoveCall(DeadRemoveSharedBind);
        unit.SetGimmickList(getGimmickList);

        // Runs last, after the status label create call above is set.
        unit.InitStatusLabelController();
    }

    /// <summary>
    /// Builds one sprite order per cached attacker id, with the skills listed in that unit's AI
    /// data, and queues each in usc. The cache array is replaced only when the count changes.
    /// </summary>
    public void LoadAIUnitMotionList()
    {
        List<uint> unitIds = mapManager.cacheAttackerImage;
        int numUnits = unitIds.Count;

        if (cachedAIOrderList.Length != numUnits)
        {
            cachedAIOrderList = new UnitSpriteCreate.OrderInfo[numUnits];
        }

        for (int i = 0; i < numUnits; i++)
        {
            var unit = ed.GetUnit(unitIds[i]);
            string skillStr = string.Empty;

            var skillList = new List<Skill>();
            foreach (var sid in ed.GetAIData((int)unit.aiid).FindSkillIds())
            {
                var skill = ed.GetSkill(sid);
                // skillList keeps entries exactly as returned by GetSkill, including nulls.
                skillList.Add(skill);
                skillStr += (skill != null) ? "&" + skill.script : "";
            }

            usc.AddLoadList((cachedAIOrderList[i] = GameUtility.OrderCreate(unit, skillList.ToArray())));
        }
    }

    /// <summary>
    /// Re-queues the orders cached by LoadAIUnitMotionList for gimmick loading, so it has nothing
    /// to do until that method has run.
    /// </summary>
    private void ReloadAIUnitGimmick()
    {
        for (int i = cachedAIOrderList.Length - 1; 0 <= i; i--)
        {
            usc.AddLoadGimmickList(cachedAIOrderList[i]);
        }
    }

    /// <summary>
    /// Returns every character id reachable through AI data starting from cid. cid itself is
    /// included only if some reachable AI lists it.
    /// </summary>
    public List<uint> GetUnitIdListInAIData(uint cid)
    {
        var list = new List<uint>();
        AddUnitIdListInAIData(cid, ref list);        
        return list;
    }

    /// <summary>
    /// Depth-first. The Contains check before recursing stops cycles: if A lists B and B lists A,
    /// then B is added, A is added, and A's listing of B is already present, so recursion ends.
    /// </summary>
    private void AddUnitIdListInAIData(uint cid, ref List<uint> idList)
    {
        var unit = ed.GetUnit(cid);
        foreach (uint charaId in ed.GetAIData((int)unit.aiid).FindCharacterIds())
        {
            if (!idList.Contains(charaId))
            {
                idList.Add(charaId);
                AddUnitIdListInAIData(charaId, ref idList);
            }
            
        }
    }



    SpriteEffectController MountEmUnit(CharacterUnit enemy)
    {
        // A resurrected enemy is only flagged as mounted and given an effect on its existing
        // controller; it is not mounted again or added to enemyList a second time.
        if (enemy.IsResurrected() == true)
        {
            enemy.isMounted = true;
            return waveMng.waveSkip == true ? null : CreateMountEffect(enemy, enemy.ControllerTrans);
        }

        enemy.isMounted = true;

        // First-time mounts use the enemy-side boss boost and join process.enemyList before the
        // boss check.
        var unitController = MountUnit(enemy, enemyBossBoost);
        enemy.NearTargetDir(null);
        process.enemyList.Add(enemy);

        if (SingleObject<BossBattleManager>.instance.IsValidBoss(enemy) == true)
        {
            SingleObject<BossBattleManager>.instance.CreateBoss(camp: BossBase.Camp.Foe, unit: enemy, apperSkip: waveMng.waveSkip);
        }

        process.IsWaveTurn();

        // With wave skip, own units don't turn toward the new enemy and no mount effect is
        // created.
        if (waveMng.waveSkip == true)
        {
            return null;
        }

        foreach (var mine in GetMyUnits())
        {
            mine.NearTargetDir(enemy);
        }

        return CreateMountEffect(enemy, unitController.cachedTransform);
    }

    /// <summary>
    /// Own units are mounted with the friendly boss boost and made active. This method returns null
    /// on every path.
    /// </summary>
    SpriteEffectController MountMyUnit(CharacterUnit mine, bool effect)
    {
        mine.isMounted = true;

        var unitController = MountUnit(mine, friendBossBoost);
        mine.SetHpBar(process.CreateHpBar, process.alertHP);

        mine.dir = mine.dir;
        mine.gameObject.SetActive(true);

        mine.BattleUpdate();

        return null;
    }

    /// <summary>
    /// Creates the sprite controller from the unit's order under the center panel, hidden and in
    /// its stand pose. The map position snaps to the area center only when mount offset is on and
    /// waves aren't being skipped.
    /// </summary>
    SpriteUnitController MountUnit(CharacterUnit unit, BossBoostData bossBoost)
    {
        var controller = usc.CreateUnit(unit.order);

        controller.cachedTransform.parent = container.panelCenterRoot;
        controller.SetLayer(viewLayer);
        controller.SetRenderQueue(renderQueue_centerPanel);
        controller.cachedTransform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        controller.SetActive(false);
        controller.PlayStand();

        if ((process.isMountOffset == true) && (waveMng.waveSkip == false))
        {
            unit.mapPosition = MapToAreaCenter(unit.mapPosition);
        }

        unit.SetSpriteController(controller);
        unit.SetBossBoost(bossBoost);
        unit.SetPlateSprite(() => CreateTextureString(container.panel));
        unit.SetShadowSprite(() => process.CreateShadowEffect(unit));

        // Each mount creates a fresh buff-effect enumerator bound to this unit and controller.
        unit.SetBuffEffectEnumerator(UpdateBuffEffect(unit, controller));

        return controller;
    }

    void PlayBGM()
    {
        var trans = new TransitParam();
        #region 変更

        trans.scene = SceneList.SceneBattle.ToStringFromEnum();

        SingleObject<SceneManager>.instance.PlayBattleSceneBGM(trans);

        #endregion
    }

    /// <summary>
    /// Plays the configured boss BGM when the SceneManager reports a BGM change for the main battle
    /// transit and a path exists. Otherwise, it falls back to process.BossBGM. When no AudioManager
    /// instance exists, nothing is played.
    /// </summary>
    void PlayBossBGM()
    {
        if(SingleObject<AudioManager>.isInstance == true)
    {
            if (SingleObject<SceneManager>.instance.IsChangeBGMTransit(new TransitParam(SceneList.SceneBattle, TransitMode.Battle_Main)) == true)
            {
                var bgmPath = ed.GetBGMOpen(GameConfig.BattleType.Boss);
                if (string.IsNullOrEmpty(bgmPath) == false)
    {
                    SingleObject<AudioManager>.instance.BGMPlay(bgmPath, ed.getBgmVolume, isNoStack: true);
        return;
    }
            }

        audioMng.BGMPlay(process.BossBGM, ed.getBgmVolume, isNoStack: true);
    }
    }

    /// <summary>
    /// Handles three cases. Wave skip shows the gauge and BGM at once. A boss after the first goes
    /// through process.NextBossSetting. The first boss plays an intro floor effect whose end
    /// callback brings in BGM, the gauge and the boost UI.
    /// </summary>
    void MountBossSetting(CharacterUnit unit)
    {
        int currentBossWaveCount = mapManager.GetActiveBossCount();

        int maxBossWaveCount = mapManager.GetBossCount();

        process.FadeOutWhiteBoard();

        if (waveMng.waveSkip == true)
        {
            if (unit.isBossParts == true)
            {
                screenMng.BossZoomSetting(unit.mapPosition.x);
            }

            PlayBossBGM();
            container.vsLifeGauge.cachedGameObject.SetActive(true);
            unit.SetBossHPGauge(container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount);
            bossEvent = false;
        }
        else if (mapManager.IsFirstBoss() == false)
        {
            process.NextBossSetting(unit);
            container.vsLifeGauge.cachedGameObject.SetActive(true);
            unit.SetBossHPGauge(container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount, isSimulate: false);

            if (unit.isBossParts == true)
            {
                screenMng.BossZoomSetting(unit.mapPosition.x);
            }
            else
            {
                screenMng.NormalZoomSetting();
            }
        }
        else
        {
            // The intro is created only when no floor effect is running and the unit isn't mounted
            // yet. BGM stays paused until the effect's destroy callback calls PlayBossBGM.
            if (floorEffect == null)
            {
                if (unit.isMounted == false)
                {
                    audioMng.SetPause(CriAudioManager.AudioCategory.BGM);

                    if (unit.isBossParts == true)
                    {
                        screenMng.BossZoomSetting(unit.mapPosition.x);
                    }

		            // bossEvent decides whether LateUpdate starts the boss story once the wave
		            // ends. It is false in Multi, true for the Tower last boss (which also hides
		            // the boost UI until the callback), and otherwise equals IsLastBoss.
		            switch (ed.battleMode)
                    {
                        case GameConfig.BattleMode.Multi:
                            {
			                    floorEffect = CreateBossEffect();
                                bossEvent = false;
                            }
                            break;
                        case GameConfig.BattleMode.Tower:
                            {
                                if (mapManager.IsLastBoss() == true)
                                {
                                    boostMng.SetActive(false);
                                    floorEffect = CreateLastBossEffect();
                                    bossEvent = true;
                                }
                                else
                                {
                                    floorEffect = CreateBossEffect();
                                    bossEvent = false;
                                }
                            }
                            break;
                        default:
                            {
                                floorEffect = CreateBossEffect();
                                bossEvent = mapManager.IsLastBoss();
                            }
                            break;
                    }

                    floorEffect.PlayEffect();
			        floorEffect.SetPlayEndDestroy(true);
			        floorEffect.SetDestroyEndCallback(() =>
                    {
				        PlayBossBGM();
				        container.vsLifeGauge.cachedGameObject.SetActive(true);
                        unit.SetBossHPGauge(container.vsLifeGauge, currentBossWaveCount, maxBossWaveCount, isSimulate: false);
                        boostMng.SetActive(true);
                    });
		        }
            }
        }

        // Runs in all three cases.
        container.vsLifeGauge.SetPvPMode(false);
        unit.SetSimulateCall(EmSimulateHp);
    }

    /// <summary>
    /// The callback pauses updates and switches time to story mode while the story plays; the end
    /// delegate undoes both, restores the boss BGM and wipes out.
    /// </summary>
    void BossEventStart()
    {
        ExternalData extData = ed;

        System.Action callBack = () => 
            {
                SetUpdatePause(true);
                eventPause = true;
                // シミュレート対策
                timeMng.SetTime_Story(true);
                cm.storyPlayer.StartStory(ed.missionStoryData.story_id,
                                          delegate()
                                          {
                                              // シミュレート対策
                                              timeMng.SetTime_Story(false);
                                              SetUpdatePause(false);
                                              eventPause = false;
                                              PlayBossBGM();
                                              // The story's end wiped in over the battle: it wipes out as the battle shows again.
                                              cm.TransitionWipeOut();
                                          });
            };

        // A null eaq is replaced by an empty delegate, so SetMissionStoryMode always receives a
        // callable.
        if (eaq == null)
        {
            eaq = delegate() { return; };
        }

        extData.SetMissionStoryMode(extData.missionId, GameConfig.StoryMode.Talk, callBack, eaq);
    }

    /// <summary>
    /// Clears per-frame state on units, gimmicks, lost objects, tasks and the boost manager, and
    /// sets up start tasks queued since the last frame.
    /// </summary>
    void UpdateReset()
    {
        foreach (var unit in GetAliveAllUnits())
        {
            unit.UpdateReset();
        }

        for (int i = gimmicks.size - 1; 0 <= i; i--)
        {
            gimmicks[i].UpdateReset();
        }

        for (int i = lostObjects.size - 1; 0 <= i; i--)
        {
            lostObjects[i].UpdateReset();
        }

        for (int i = startTasks.size - 1; 0 <= i; i--)
        {
            startTasks[i].Setup();
        }

        for (int i = taskList.size - 1; 0 <= i; i--)
        {
            taskList[i].UpdateReset();
        }

        boostMng.UpdateReset();
        startTasks.Clear();
    }

    #region update !!moded

    /// <summary>
    /// Unity calls this each frame. At most one branch of the else-if chain runs, in priority
    /// order, and it clears flags that gate character, lost-object, sync and item updates for the
    /// rest of the frame. Nothing runs at all while isDialog is set.
    /// </summary>
    void LateUpdate()
    {
        if (isDialog == true)
        {
            return;
        }

        bool updateChara = true;
        bool updateLost = true;
        bool updateSync = true;
        bool updateItem = true;

        // Requests set by ReceiveContinue and the game-over flag are acted on here and then
        // cleared.
        if (call_continue == true)
        {
            GameContinue();
            call_continue = false;
        }

        if (call_gameover == true)
        {
            process.CallGameOver();
            call_gameover = false;
        }

        UpdateReset();

        #region update Conditional processing !!order

        if (IsUpdatePause() == true)
        {
            updateItem = updateSync = updateLost = updateChara = false;
        }
        else if (tutorialMng.isTutorialUpdate() == true)
        {
            if (process.phase == Phase.Touch)
            {
                touchMng.Update_View();
                markerMng.Update(blind);
            }

            updateChara = false;
        }
        else if (process.isSyncWait == true)
        {
            updateChara = false;
        }
        else if (unitAction.size != 0)
        {
            // Unit actions advance only while no heal effect exists; each one that returns true is
            // removed, and iterating backward keeps RemoveAt from skipping entries.
            if (healEffect == null)
            {
                for (int i = unitAction.size - 1; 0 <= i; i--)
                {
                    if (unitAction[i].Update() == true)
                    {
                        unitAction.RemoveAt(i);
                    }
                }
            }

            updateChara = false;

            touchMng.Disable();
            markerMng.Update(blind);
        }
        else if (loadQueue.Count != 0)
        {
            // With loads pending, a finished wipe-out is turned into a wipe-in.
            if (wipe.isWipeOutEnd)
            {
                wipe.WipeIn(container.wipeInTime);
            }

            updateChara = false;
            touchMng.Disable();
        }
        else if (wipe.isWipeOutEnd == false)
        {
            // While the wipe isn't fully out, a finished wipe-in starts the wipe-out.
            if (wipe.isWipeInEnd == true)
            {
                wipe.WipeOut(container.wipeOutTime);
            }

            updateChara = false;
        }
        else if (finishEffect != null)
        {
            // Freezes everything except markers, which update with true in place of blind.
            finishEffect.Pause(actionMng.IsEffectUpdate());
            updateLost = updateItem = updateChara = updateSync = false;

            markerMng.Update(true);
        }
        else if (floorEffect != null)
        {
            floorEffect.Pause(false);
            if (floorEffect.isActive == false)
            {
                floorEffect.SetActive(true);        // effectのInitでSetActive(false)で初期化するのでここで再度表示
                floorEffect.PlayEffect();
            }

            updateChara = false;
            touchMng.Disable();
        }
        else if (moveUnits.Any() == true)
        {
            // changeMngの初期化順の問題でここで初期化しています。
            if (changeMng.isChange() == true)
            {
                changeMng.Update();
            }
            else
            {
                // Moves run one at a time from the queue; the head is dequeued once its Update
                // returns true. A running change takes precedence within this branch.
                var move = moveUnits.Peek();

                if (move.Update() == true)
                {
                    moveUnits.Dequeue();
                }

                markerMng.Update(blind);
            }

            updateChara = false;
        }
        else if (waveMng.IsWave() == true)
        {
            waveMng.WaveUpdate();

            // The start effect plays only in the frame where wave processing ends while waveCount
            // is 2.
            if (waveMng.waveCount == 2)
            {
                if (waveMng.IsWave() == false)
                {
                    PlayWaveStartEffect();
                }
            }

            updateChara = false;
            touchMng.Disable();

            if (waveMng.IsWave() == false)
            {
                // bossEvent is consumed once the wave ends. The story starts only if story play is
                // on, but the flag is cleared either way.
                if (bossEvent == true)
                {
                    if (ed.userInfo.isStoryPlay == true)
                    {
                        BossEventStart();
                    }

                    bossEvent = false;
                    tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveBossEnd);
                }
                else
                {
                    tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.EnemyWaveEnd);
                }
            }
        }
        else if (syncActions.Any() == true)
        {
            updateChara = false;
        }
        else if (changeMng.isChange() == true)
        {
            changeMng.Update();
            touchMng.Update_View();
            markerMng.Update(blind);

            if (changeMng.isChange() == false)
            {
                tutorialMng.CheckPointPass(BattleTutorialManager.CheckPoint.ChangeBuddy);
            }

            updateChara = false;
        }
        else if (0.0f < timeStop)
        {
            updateChara = updateLost = updateSync = false;
            timeStop -= Time.deltaTime;
        }
        #endregion

        #region wave等の時みだどこー !!
        // On disconnect, everything below is skipped for this frame, including tasks and the final
        // sprite pass.
        if (process.DisconnectCheck() == true)
        {
        	return;
        }

        process.PrevFixedUpdate(updateChara);

        if (updateChara == true)
        {
            // While an action effect is updating, lost objects and sync are also held for this
            // frame.
            if (actionMng.IsEffectUpdate() == true)
            {
                updateLost = updateSync = false;
            }
            else
            {
                process.Update();
                markerMng.Update(blind);
            }
        }

        if (updateLost == true)
        {
            FixedCharacterUpdate();
            PushCharacterUpdate();

            for (int i = gimmicks.size - 1; 0 <= i; i--)
            {
                gimmicks[i].Update();
            }
        }
        else
        {
            FixedCharacterInvalidUpdate();
        }

        if (updateItem == true)
        {
            itemMng.Update();
            for (int i = cards.Count - 1; 0 <= i; i--)
            {
                cards[i].Update();
            }
        }

        // Global updates depend only on pause, not on the flags above.
        if (IsUpdatePause() == false)
        {
            BattleRangeBlock.GlobalUpdate();
            CharacterUnit.GlobalUpdate();
            BuddyUnit.GlobalUpdate();
            GameUtility.GlobalUpdate();
            Gimmick.StatusSupport.GlobalUpdate();

            if (timeMng.IsTime_Finish() == false)
            {
                screenMng.Update();
            }

            boostMng.Update();
            labelMng.Update();
        }

        if (updateSync == true)
        {
            for (int i = lostObjects.size - 1; 0 <= i; i--)
            {
                var lost = lostObjects[i];
        
                if (lost.LostUpdate() == true)
                {
                    lost.Trash();
                    lostObjects.RemoveAt(i);
                }
            }

            if ((syncActions.Any() == true) || (syncStopper.Any() == true))
            {
                bool isSyncWait = true;

                // A stopper returning true holds the actions this frame, and stoppers returning
                // false are removed. For example, with two stoppers where one is true, actions
                // wait; when both return false, both are dropped and the actions run.
                for (int i = syncStopper.Count - 1; 0 <= i; i--)
                {
                    if (syncStopper[i]() == true)
                    {
                        isSyncWait = false;
                    }
                    else
                    {
                        syncStopper.RemoveAt(i);
                    }
                }

                if ((isSyncWait == true) && (syncActions.Any() == true))
                {
                    // Actions run from last added to first, and then the list is cleared.
                    for (int i = syncActions.Count - 1; 0 <= i; i--)
                    {
                        syncActions[i]();
                    }

                    syncActions.Clear();
                }
            }

            // Deck buddies update only when sync updates are allowed.
            var deckList = process.deckList;
            for (int i = deckList.Length - 1; 0 <= i; i--)
            {
                deckList[i].Update();
            }
        }
        #endregion

        // From here on, everything runs every frame that gets past the disconnect check.
        connectMng.Update();
        itemMng.CheckDestroy();
        for (int i = cards.Count - 1; 0 <= i; i--)
        {
            if (cards[i].SafeDestroy() == true)
            {
                cards.RemoveAt(i);
            }
        }

        process.FixedUpdate(updateChara);

        // Start tasks queued during this frame are set up now instead of waiting for UpdateReset
        // in the next frame.
        for (int i = startTasks.size - 1; 0 <= i; i--)
        {
            startTasks[i].Setup();
        }

        startTasks.Clear();

        // Tasks update back to front; each one that reports isEnd gets Final and is removed.
        for (int i = taskList.size - 1; 0 <= i; i--)
        {
            var task = taskList[i];
            task.Update();

            if (task.isEnd == false)
            {
                continue;
            }

            task.Final();
            taskList.RemoveAt(i);
        }

        SpriteController.LastUpdateController();
    }

    #endregion

    /// <summary>
    /// These connection callbacks either forward to process or the connecter, or set a flag that
    /// LateUpdate handles in its own frame.
    /// </summary>
    void SendInfo(BattleInfoConnecter.ConnectInfo info)
    {
        connecter.SendInfo(info);
    }

    void SendNext()
    {
        connecter.SendNext();
    }

    void ReceiveInfo(BattleInfoConnecter.ConnectInfo info)
    {
        process.ReceiveInfo(info);
    }

    void ReceiveNext()
    {
        process.Next();
    }

    void ReceiveGiveup()
    {
        call_giveup = true;
    }

    void ReceiveGiveUpCall()
    {
        process.GiveUpBattleExit();
    }

    void ReceiveContinue()
    {
        call_continue = true;
    }

    void ReceiveStamp(int index, int stampId)
    {
        process.ReceiveStamp(index, stampId);
    }

    void ReceiveMarker(int index, Vector2 point)
    {
        process.ReceiveMarker(index, point);
    }
}
