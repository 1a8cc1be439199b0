/*
 * Runs the battle-side handling of gimmicks, units, field items and screen darkening for
 * GameManager. Gimmicks are queued for loading, finished once loading ends, and given their
 * display and callback hooks in GimmickSetup. RemoveGimmick takes a gimmick out together with
 * every gimmick sharing its map object, and records each dropped object through AddLostData. Units
 * are separated through the pushUnits queue: PushUnit moves one unit and queues each neighbour it
 * overlaps, and PushCharacterUpdate drains those chains. The blind methods tint map objects and
 * hide items, cards and the boost display during skill and finish effects, and SkillEndBlind
 * restores them.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;
using SpriteStudioForUnity;

/// <summary>
/// 戦闘ゲームマネージャ
/// </summary>
public partial class GameManager : MonoBehaviour
{
	#region frame unit

    /// <summary>
    /// Every map entry in the container's gimmick list goes into esc's load list, then each gimmick
    /// already held adds its own load entries.
    /// </summary>
    private void SetGimmickLoadList()
    {
        //---神殿のギミックか
        foreach (var gimmicks in container.map.mapGimmickList)
        {
            // One map gimmick group can hold several maps, and each of them is queued separately.
            foreach (var gimmick in gimmicks.maps)
            {
				esc.AddLoadGimmick(gimmick);
            }
        }

        // Here gimmicks is the field again, because the foreach variable of the same name has gone
        // out of scope.
        for (int ii=gimmicks.size-1; ii >= 0; --ii)
		{
            this.gimmicks[ii].AddLoadList();
        }
    }

    /// <summary>
    /// Coroutine run after loading. On a wave skip it first trashes map objects whose map gimmick
    /// no longer exists. It then builds attach objects and floor effects for every gimmick and
    /// rebuilds the gimmick mesh once at the end.
    /// </summary>
    private IEnumerator LoadEndGimmick()
    {
        if (waveMng.waveSkip)
        {
            // Start with the id of every map gimmick in the map and strike out those still present
            // below. Example: the map defines 3, 5 and 7, and map gimmicks 3 and 7 remain, so only
            // 5 is left as lost.
            var lostMapGimmickIds = new List<int>();
            foreach (var gimmicks in container.map.mapGimmickList)
            {
                lostMapGimmickIds.Add(gimmicks.data.mapGimmickId);
            }

            foreach (var gimmick in gimmicks)
            {
                if (!gimmick.status.isMapGimmick) continue;
                // List.Remove takes out only the first matching id.
                lostMapGimmickIds.Remove(gimmick.status.data.mapGimmickId);
            }

            foreach (var lostMapGimmickId in lostMapGimmickIds)
            {
                // Find returns the first sort carrying the id, so only that one sort is trashed
                // and removed.
                var foundSort = mapManager.mapObjSorts.Find((m) => {
                    return m.mapGimmickId == lostMapGimmickId;
                });
                if (foundSort == null) continue;

                foundSort.Trash();
                mapManager.mapObjSorts.Remove(foundSort);
            }
        }

		//---設定がない場合は終了
		if (gimmicks.size == 0) yield break;

		for (int ii=gimmicks.size-1; 0 <= ii; --ii)
		{
			var gimmick = gimmicks[ii];

			//---添付ギミック制作
			gimmick.LoadEndAttachObject(mapManager.mapObjSorts, CreateGimmickEffect);

			//---床ギミック制作
			var rout = gimmick.SetFloorEffect(CreateMapGimmickEffect);
			while (rout.MoveNext()) yield return rout.Current;
            // Setup runs only after the loop above has stepped the floor-effect enumerator to its
            // end, passing each yielded value on to Unity.
            this.GimmickSetup(gimmick);
		}

		// The mesh is rebuilt once for the whole list, not once per gimmick.
		gimmickView.UpdateGimmickMesh(gimmicks, true);
	}

	/// <summary>
	/// 罠スキルの設置
	/// </summary>
	private void CreateSkillGimmick(CharacterUnit.AttackParamInfo paramInfo, Vector2 setPosition){
		// The skill circle's offset moves the placement point. Example: setPosition (100,50) with
		// offset (10,-5) becomes (110,45).
		var circle = paramInfo.circle;
		setPosition += circle.OffsetToVector2();

		foreach (var gimmickData in paramInfo.compute.gimmickList)
		{
			// The factory creates a fresh gimmick for each entry, chosen by the entry's type.
			var gimmick = Gimmick.Create.Get(gimmickData.type);

			// The data's mapPosition is overwritten, so every gimmick from one skill sits on the
			// same point.
			gimmickData.mapPosition = setPosition;
			// The trap receives the owner and both unit lists, so it can act on either side.
			gimmick.TrapInit(gimmickData, circle, paramInfo.owner, setPosition, GetMyUnits(), GetEmUnits());
			this.GimmickSetup(gimmick);

			// Null is passed in place of the map sort list that the load path supplies.
			gimmick.LoadEndAttachObject(null, CreateGimmickEffect);
			// This method is not a coroutine, so the empty loop below drives the floor-effect
			// enumerator to its end at once and ignores its yielded values.
			var rout = gimmick.SetFloorEffect(CreateMapGimmickEffect);
			while (rout.MoveNext());

            // The gimmick joins the list only after setup and effect creation.
            gimmicks.Add(gimmick);
		}
		gimmickView.UpdateGimmickMesh(gimmicks, true);
	}

    /// <summary>
    /// ギミックセットアップ
    /// </summary>
    private void GimmickSetup(Gimmick.IGimmick gimmick)
    {
        // Factories for an HP bar and a UI label are handed over, so the gimmick builds these
        // itself when it needs them.
        gimmick.SetUseImageData(
			() => CreateHpBar(container.hpBarPrefab),
			() => CreateUILabel(container.panelRoot));
		gimmick.SetDamageEmitCall(EmitDamageLabel);
		gimmick.SetHitEmitCall(EmitHitLabel);
        gimmick.SetSlipEmitCall(CreateDamageLabel);
        gimmick.SetHealEmitCall(EmitHealLabel);
        gimmick.SetMissEmitCall(EmitMissLabel);
        gimmick.SetHitTypeCall(CreateHitTypeEffect);
        // The gimmick can remove itself later through the IGimmick overload of RemoveGimmick.
        gimmick.SetRemoveGimmick(this.RemoveGimmick);

        // One Update runs with every callback already in place.
        gimmick.Update();
    }

    /// <summary>
    /// ギミック削除
    /// </summary>
    private void RemoveGimmick(Gimmick.IGimmick gimmick)
    {
        // An index of -1 means the gimmick is not in the list, so a second call for the same
        // gimmick returns early.
        var index = gimmicks.IndexOf(gimmick);

        if (index < 0) return;
        // This caller drops the index that the ref overload may adjust.
        RemoveGimmick(ref index);
        gimmickView.UpdateGimmickMesh(gimmicks, true);
    }

    /// <summary>
    /// ギミック削除
    /// </summary>
    private void RemoveGimmick(ref int currentIndex)
    {
        // Removes the gimmick at currentIndex and every other gimmick sharing its map object.
        // currentIndex is lowered for each removal before it, so a caller walking the list lands
        // on the right item. Example: [A,B,C,D], index 2 (C), and B shares C's object: the list
        // becomes [A,D] and the index becomes 1, which points at D.
        var gimmick = gimmicks[currentIndex];

        this.AddLostData(gimmick);
        gimmicks.RemoveAt(currentIndex);

        var mos = gimmick.mos;
        // Without a map object, only this gimmick goes.
        if (mos == null) return;

        for (int ii = gimmicks.size - 1; 0 <= ii; --ii)
        {
            var v = gimmicks[ii];
            if (v.mos != mos) continue;

            this.AddLostData(v);
            gimmicks.RemoveAt(ii);
            // Removals after currentIndex do not shift it, so only earlier ones decrement it.
            if (ii < currentIndex) --currentIndex;
        }

        // A map gimmick can own several sorts with the same mapGimmickId, and all of them are
        // removed. Any other gimmick has a single entry in mapObjGimmicks.
        if (gimmick.status.isMapGimmick)
		{
            var mosList = mapManager.mapObjSorts.FindAll((m) => { return m.mapGimmickId == mos.mapGimmickId; });
            foreach (var removedMos in mosList)
            {
                mapManager.mapObjSorts.Remove(removedMos);
                this.AddLostData(removedMos);
            }
        }
        else
        {
            mapManager.mapObjGimmicks.Remove(mos);
            this.AddLostData(mos);
        }
    }

	/// <summary>
	/// Collects objects taken out of play in lostObjects.
	/// </summary>
	public void AddLostData(ILostData lostData)
	{
		lostObjects.Add(lostData);
	}

	/// <summary>
	/// Each task goes into both startTasks and taskList.
	/// </summary>
	public void AddTask(ITask taskData) {
		startTasks.Add(taskData);
		taskList.Add(taskData);
	}

	/// <summary>
	/// Rebuilds the buddy status and picks the stand motion. When last is set, connectMng is
	/// cleared and refilled from the alive front units, each with its connect buff refreshed and
	/// any back buddy's connect buff reset.
	/// </summary>
	public void ChangeEndMotion(CharacterUnit unit, bool last) {
		unit.CreateBuddyStatus();

		SelectStandMotion(unit);

		if (last) {
			connectMng.Reset();
			foreach (var val in GetFrontUnits()) {
				if (!val.isAlive)	continue;

				val.UpdateConnectBuff();
				if (val.currentBuddy.isBack) {
					val.currentBuddy.back.ResetConnectBuff();
				}

				connectMng.Add(val);
			}
		}
	}

	#endregion


	#region add script

	/// <summary>
	/// Attack uses the chain idle without sound. Skill and Secret each play their own mode-on sound
	/// at the configured SE volume, then use the extended idle. Any other type changes nothing.
	/// </summary>
	void SelectStandMotion(CharacterUnit unit) {
		switch (unit.attackType) {
			case CharacterBase.UseAttackType.Attack:
				unit.AnimChainIdle();
				break;
			case CharacterBase.UseAttackType.Skill:
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_SKILL_MODE_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
				unit.AnimEx_Idle();
				break;
			case CharacterBase.UseAttackType.Secret:
				audioMng.SE_UI_play(AudioManager.SE_Type.SE_SSKILL_MODE_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
				unit.AnimEx_Idle();
				break;
		}
	}

	/// <summary>
	/// A defender's side is the player's units and any other unit's side is the enemy's units. The
	/// target deck is then resolved from that side's point of view.
	/// </summary>
	void SelectUnitDeck(CharacterUnit unit) {
		if (unit.isDefender) {
			touchMng.SetPlayerDeck(GetMyUnits());
			touchMng.SetTargetDeck(GetMyTargetDeck(unit, unit.paramInfo.targetType));
		} else {
			touchMng.SetPlayerDeck(GetEmUnits());
			touchMng.SetTargetDeck(GetEnemyTargetDeck(unit, unit.paramInfo.targetType));
		}
	}

	/// <summary>
	/// 範囲技表示切り替え可能かどうか
	/// </summary>
	public void ChangeItemRangeSimulate(BattleTouchManager.ItemRangeMode rangeMode) {
		touchMng.ChangeItemRangeMode(rangeMode);
	}

	/// <summary>
	/// Mirrors GetMyTargetDeck with the sides swapped: for an enemy, Mine means enemy units and
	/// Enemy means the player's units. Target types not listed fall back to all alive units.
	/// </summary>
	IEnumerable<CharacterUnit> GetEnemyTargetDeck(CharacterUnit unit, Skill.TargetType type) {
		switch (type) {
		case Skill.TargetType.Self:
			return unit.CurrentEnumerable();
		case Skill.TargetType.MineAll:
		case Skill.TargetType.Mine:
		case Skill.TargetType.MineNoSelf:
			return GetEmUnits();
		case Skill.TargetType.EnemyAll:
		case Skill.TargetType.Enemy:
			return GetMyUnits();
		default:
			return GetAliveAllUnits();
		}
	}

	IEnumerable<CharacterUnit> GetMyTargetDeck(CharacterUnit unit, Skill.TargetType type) {
		switch (type) {
		case Skill.TargetType.Self:
			return unit.CurrentEnumerable();
		case Skill.TargetType.MineAll:
		case Skill.TargetType.Mine:
		case Skill.TargetType.MineNoSelf:
			return GetMyUnits();
		case Skill.TargetType.EnemyAll:
		case Skill.TargetType.Enemy:
			return GetEmUnits();
		default:
			return GetAliveAllUnits();
		}
	}

	IEnumerable<BattleScript.FieldBuff> GetMyField(CharacterUnit baseUnit, bool support) {
		return GetFieldSkill(baseUnit, support, GetMyUnits());
	}

	IEnumerable<BattleScript.FieldBuff> GetEmField(CharacterUnit baseUnit, bool support) {
		return GetFieldSkill(baseUnit, support, GetEmUnits());
	}

	/// <summary>
	/// Lazy iterator that yields the field buffs of the other units in selects. A buff counts when
	/// it supports the wanted side, matches baseUnit, and its circle around its owner reaches
	/// baseUnit. Nothing is checked until the result is enumerated.
	/// </summary>
	IEnumerable<BattleScript.FieldBuff> GetFieldSkill(CharacterUnit baseUnit, bool support, IEnumerable<CharacterUnit> selects) {
		foreach (var unit in selects) {
			if (unit == baseUnit)	continue;

			BattleScript.FieldBuff unitField = unit.fieldBuff;
			if (support && !unitField.friendSupport)
				continue;
			if (!support && !unitField.enemySupport)
				continue;
			if (!unitField.IsMatch(baseUnit))
				continue;

			// A range search over baseUnit alone, so a count of zero means baseUnit lies outside
			// the buff's circle.
			if (GameUtility.SearchRange_Simple(unit.fieldBuff.circle, unit.mapPosition, baseUnit.CurrentEnumerable()).Count == 0)
				continue;

			yield return unitField;
		}
	}

	#endregion

	#region cycle unit

	/// <summary>
	/// Three passes share one rule, with alive units updated and dead ones given their dead update:
	/// all units, back units through their back-specific updates, and tempUnitUpdate.
	/// </summary>
	void FixedCharacterUpdate() {
		foreach (var val in GetAllUnits()) {
			if (val.isAlive) {
				val.BattleUpdate();
			} else {
				val.DeadUpdate();
			}
		}

		foreach (var val in GetBackUnits()) {
			if (val.isAlive) {
				val.BackUpdate();
			} else {
				val.BackDeadUpdate();
			}
		}

		foreach (var val in tempUnitUpdate) {
			if (val.isAlive) {
				val.BattleUpdate();
			} else {
				val.DeadUpdate();
			}
		}
	}

	/// <summary>
	/// Only alive units receive InvalidUpdate, and dead ones are skipped entirely.
	/// </summary>
	void FixedCharacterInvalidUpdate() {
		foreach (var val in GetAllUnits()) {
			if (val.isAlive) {
				val.InvalidUpdate();
			}
		}
	}
	/// <summary>
	/// Refreshes the push point of each alive unit.
	/// </summary>
	void ViewMapSetCharacter() {
		foreach (var val in GetAliveAllUnits()) {
			val.UpdatePushPoint();
		}
	}

	/// <summary>
	/// PushUnit can queue further units, so the loop runs until the queue is empty. As a cap, the
	/// rest of the queue is cleared once the 201st push is done.
	/// </summary>
	public void PushCharacterUpdate()
    {
		if (!pushUnits.Any()) return;

		int time = 0;
		do {
			PushUnit(pushUnits.Dequeue());
			if (200 < ++time) pushUnits.Clear();
		} while (pushUnits.Any());
	}

	/// <summary>
	/// アイテムの取得判定
	/// </summary>
	public void CheckItemPoint(Vector2? point, CharacterUnit unit)
	{
		// With a point, each item rises only when usable and under the point, and the others are
		// lowered. A null point lowers every item.
		if (point != null)
		{
			foreach (BattleFieldItem val in itemMng)
			{
				if (val.isUseItem() && val.IsHit((Vector2)point))
				{
					val.SetRiseUp(true);
				}
				else
				{
					val.SetRiseUp(false);
				}
			}
		}
		else
		{
			foreach (BattleFieldItem val in itemMng)
			{
				val.SetRiseUp(false);
			}
		}
	}

	public void HideUseItem(Vector2 point, CharacterUnit unit)
	{
		// Hides every usable potion under the point, except ExRandom ones.
		foreach (BattleItemPotion val in itemMng)
		{
			if (val.potionType == BattleItemManager.PotionType.ExRandom) continue;
			if (val.isUseItem() && val.IsHit(point))
			{
				val.HideUseItem();
			}
		}
	}

	/// <summary>
	/// アイテムの使用判定
	/// </summary>
	public void ViewUseItem(Vector2 point, CharacterUnit unit)
	{
		// Every usable non-ExRandom potion under the point is used, so overlapping potions can all
		// fire, and the manager refreshes once afterwards.
		foreach (BattleItemPotion val in itemMng)
		{
			if (val.potionType == BattleItemManager.PotionType.ExRandom) continue;

			if (val.isUseItem() && val.IsHit(point))
			{
				val.UseItem();
			}
		}
        itemMng.ItemRefresh();
	}

	/// <summary>
	/// Returns the position of the first usable Heal potion, in the manager's order, whose hit test
	/// passes at its own position, or null when none does.
	/// </summary>
	public Vector2? GetFrontPotionPoint()
	{
		foreach (BattleItemPotion val in itemMng)
		{
			if (val.potionType != BattleItemManager.PotionType.Heal) continue;
			
			if (!val.isUseItem()) continue;
			if (!val.IsHit(val.mapPosition)) continue;

			return val.mapPosition;
		}

		return null;
	}

	/// <summary>
	/// Each player unit gets an exit target with the same y and x set to virtualScreenHeight × 0.7
	/// × screenRate. Example: a height of 640 with rate 1 gives x = 448.
	/// </summary>
	void ExitUnit() {
		foreach (var val in GetMyUnits()) {
			var target = val.mapPosition;
			target.x = SystemConfig.virtualScreenHeight * 0.7f * this.screenRate;

			unitAction.Add(new CharacterUnit.ExitUnitData(val, val.mapPosition, target));
		}
	}

	/// <summary>
	/// The entry start is one scaled screen height to the left, but never beyond -0.6 of that
	/// length. Example: with a = 640, x = 400 starts at -240, while x = 100 is clamped to -384. On
	/// arrival the unit is queued for pushing and set to idle.
	/// </summary>
	void MoveInUnit(CharacterUnit unit) {
		unit.MountController();

		var start = unit.mapPosition;
		var a = SystemConfig.virtualScreenHeight * this.screenRate;
		start.x = Mathf.Max(start.x - a, -a * 0.6f);
		moveUnits.Enqueue(new CharacterUnit.MoveUnitData(unit, start, unit.mapPosition, false, (u) => {
			AddPushUnit(u);
			u.AnimIdle();
		}));
	}

	/// <summary>
	/// Builds the buddy status and start-up buff effects for each player unit.
	/// </summary>
	public void StartUpStatus() {
		foreach (var unit in GetMyUnits()) {
			unit.CreateBuddyStatus();
			unit.StartUpBuffEffect();
		}
	}

	#endregion




	#region push unit

	/// <summary>
	/// ボスパーツは移動対象外
	/// </summary>
	public void AddPushUnit(CharacterUnit unit) {
		// Boss parts are never queued, so they are never pushed.
		if (!unit.isBossParts) pushUnits.Enqueue(unit);
	}

	/// <summary>
	/// AddPushUnitとまったく同じだが、以後の処理を簡略化するために分けている
	/// </summary>
	void AddPushChain(CharacterUnit unit) {
		// Same filter as AddPushUnit, called from PushUnit for chained pushes.
		if(!unit.isBossParts) pushUnits.Enqueue(unit);
	}

	/// <summary>
	/// 押し戻し判定
	/// </summary>
	void PushUnit(CharacterUnit unit) {
		// A dead unit is skipped, and its pending push vector is left as it is.
		if (!unit.isAlive) return;

		// The offset is cut so that the final position stays inside pushArea. Example: xMin -300,
		// x -290, push.x -20 gives -310, so the offset becomes -10 and the unit ends at -300.
		Vector2 offsetPos = unit.push;
		var x = unit.mapPosition + offsetPos;
		if (x.x < pushArea.xMin) offsetPos.x += (pushArea.xMin - x.x);
		if (x.y < pushArea.yMin) offsetPos.y += (pushArea.yMin - x.y);
		if (x.x > pushArea.xMax) offsetPos.x += (pushArea.xMax - x.x);
		if (x.y > pushArea.yMax) offsetPos.y += (pushArea.yMax - x.y);

		// The map's MoveCircle receives the position shifted by halfScreen and the grid offset,
		// plus the unit's radius, and its result replaces the offset.
		offsetPos = container.map.MoveCircle(unit.mapPosition + halfScreen + GameBattle.GameUtility.cMapGridOffset
									, offsetPos, unit.radius);

		foreach (var val in GetAliveAllUnits())
		{
			if (unit == val) continue;
			var over = unit.mapPosition + offsetPos - val.mapPosition;
			// When two units end on exactly the same point, the other unit is pushed along
			// Vector2.up rotated by a random angle.
			if (over == Vector2.zero) {
				// A unit already in the queue is not given a new push, so its pending push stays
				// unchanged.
				if (!pushUnits.Contains(val)) {
					val.push = GameBattle.GameUtility.VectorRotateRad(Vector2.up, pushRMT.NextFloat() * 2f * Mathf.PI);
					AddPushChain(val);
				}
			} else {
				var sqr = over.sqrMagnitude;
				var both = unit.radius + val.radius;
				// Overlap means the squared distance is below the squared sum of the radii. A zero
				// axis is set to a random ±1 so the direction is defined. The push puts val
				// exactly both+1 away from the unit's new position. Example: over (3,4), both 10
				// gives a push of (-3.6,-4.8), leaving val 11 units away.
				if (sqr < both * both && !pushUnits.Contains(val)) {
					if (over.x == 0f) over.x = pushRMT.NextBool() == false ? -1f : 1f;
					if (over.y == 0f) over.y = pushRMT.NextBool() == false ? -1f : 1f;
					var n = over.normalized;
					val.push = (-(n * (both + 1f)) + over);
					AddPushChain(val);
				}
			}
		}

		// The unit itself moves only after its neighbours have been planned against its new
		// position, and its push is then cleared.
		unit.mapPosition += offsetPos;
		unit.push = Vector2.zero;
	}
	#endregion


	#region sp.sprite



	/// <summary>
	/// Collects SSParts found under child objects named with "front" or "back" and attaches them to
	/// the matching front or back sprite. A null or destroyed controller returns at once.
	/// </summary>
	void SSControllerMapTransfer(SSController ctrl) {
		if (!ctrl) return;

		var front = new List<SSPart>();
		var back = new List<SSPart>();

		GetComponentsInChildContains("front", ctrl.cachedTransform, front);
		GetComponentsInChildContains("back", ctrl.cachedTransform, back);

		if (front.Count != 0) {
			frontSprite.AttachPartPlay(ctrl, front.ToArray());
		}

		if (back.Count != 0) {
            backSprite.AttachPartPlay(ctrl, back.ToArray());
		}
	}

	/// <summary>
	/// Names are lower-cased before matching, so the search string must be lower case. A matching
	/// child contributes every T in its subtree, including itself, and is not searched further. A
	/// child that does not match is searched recursively.
	/// </summary>
	void GetComponentsInChildContains<T>(string name, Transform parent, List<T> list) where T : MonoBehaviour {
		if (parent == null) return;


		foreach (Transform val in parent) {
			if (val.name.ToLower().Contains(name)) {
				list.AddRange(val.GetComponentsInChildren<T>());
			} else {
				GetComponentsInChildContains(name, val, list);
			}
		}
	}
    #endregion


    #region inner calculate

    /// <summary>
    /// These three forward to the sub-mission achievement info of ed.
    /// </summary>
    public void AddSubAchivement(GameConfig.SubMissionConditionType conditionType, int value)
    {
        ed.subMissionAchievementInfo.AddAchievementValue(conditionType, value);
    }

    public void SetSubAchivement(GameConfig.SubMissionConditionType conditionType, int value)
    {
        ed.subMissionAchievementInfo.SetAchievementValue(conditionType, value);
    }

    public void SetMaxSubAchivement(GameConfig.SubMissionConditionType conditionType, int value)
    {
        ed.subMissionAchievementInfo.SetAchievementMaxValue(conditionType, value);
    }

    /// <summary>
    /// Keeps the highest value seen. Example: 120 followed by 80 leaves 120.
    /// </summary>
    public void SetMaxDamage(int value)
    {
        maxDamage.Value = Mathf.Max(value, maxDamage.Value);
    }
    #endregion

    #region gimmick

	/// <summary>
	/// Converts pixel coordinates, 32 px per cell with integer division and 1-based cells, into
	/// screen space. Cells are 37.5 wide and mapFieldHeight/20 high. X is centred in its cell from
	/// the left edge, and y runs downward from the top edge. Example: x = 64 gives cell 1 and posX
	/// = 56.25 - width/2, while y = 32 gives posY = height/2.
	/// </summary>
	public Vector2 ConvertMapPosition(int x, int y)
	{
		const int basePx = 32;

		var mapGridW = 37.5f;
        var mapGridH = container.mapFieldHeight / 20f;
		var offsetX = (x / basePx) - 1;
		var offsetY = (y / basePx) - 1;

        var posX = offsetX * mapGridW - SystemConfig.virtualScreenWidth * 0.5f + mapGridW * 0.5f;
        var posY = offsetY * -mapGridH + SystemConfig.virtualScreenHeight * 0.5f;

        return new Vector2(posX, posY);
	}
    #endregion

    #region System.Thread

    public int GetTargetEmUnitCount()
    {
        return this.waveMng.GetTargetEmUnitCount();
    }

    /// <summary>
    /// Only an enemy parent is replaced: a wave unit of the same enemy type is built, initialised
    /// through Change(parent), and reported to the map manager.
    /// </summary>
    public void ChangeEmUnit(CharacterUnit parent, uint characterId, uint level)
    {
        if (parent is CharacterEnemy)
        {
            var createChild = CreateWaveUnit(characterId, level, parent.enemyType, null, (x) => {
                x.Change((CharacterEnemy)parent);
            });
            mapManager.ReceiveEnemyIsChange(createChild);
        }
    }

    /// <summary>
    /// Revives every dead enemy with the given character id.
    /// </summary>
    public void ResurrectEmUnit(uint characterId)
    {
        foreach (var enemy in GetAllEmUnits())
        {
            if (enemy.unitData.chara_id == characterId && !enemy.isAlive)
            {
                this.ResurrectEmUnit(enemy);
            }
        }
    }

    /// <summary>
    /// The map manager is told first, then the enemy revives, resets its wave turn and is emitted
    /// to the enemy deck again. Units that are not CharacterEnemy are ignored.
    /// </summary>
    public void ResurrectEmUnit(CharacterUnit enemy)
    {
        if (enemy is CharacterEnemy)
        {
            mapManager.ReceiveEnemyIsResurrect(enemy);
            ((CharacterEnemy)enemy).Ressurect();
            enemy.WaveTurn();
            this.waveMng.EmDeckEmit(enemy);
        }
    }

    /// <summary>
    /// Spawns up to max children, stopping as soon as the attacker count exceeds the limit, so a
    /// count equal to the limit still allows one more. Create receives the summed radii plus 20 and
    /// plus 100.
    /// </summary>
    public void CreateEmUnit(CharacterUnit parent, uint characterId, uint level, uint max)
    {
        for (int ii=0; ii < max; ++ii)
        {
            if (mapManager.GetTargetAttackerCount() > MapManager.maxTargetAttacker) return;

            if (parent is CharacterEnemy)
            {
                var createChild = CreateWaveUnit(characterId, level, parent.enemyType, null, (x) =>
                {
                    var colSize = x.radius + parent.radius;
                    x.Create((CharacterEnemy)parent, colSize + 20f, colSize + 100f);
                });
                mapManager.ReceiveEnemyIsCreate(createChild);
            }
        }
    }

    /// <summary>
    /// Buffs the alive enemies with the given id and returns them, or an empty list when none
    /// match.
    /// </summary>
    public List<CharacterUnit> BuffEmUnit(uint characterId, int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn)
    {
        var result = new List<CharacterUnit>();
        foreach (var enemy in GetAllEmUnits())
        {
            if (enemy.unitData.chara_id == characterId && enemy.isAlive && enemy is CharacterEnemy)
            {
                ((CharacterEnemy)enemy).Buff(atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn);
                result.Add(enemy);
            }
        }

        return result;
    }

    /// <summary>
    /// Null actions and stoppers are ignored rather than stored.
    /// </summary>
    public void SetSyncAction(System.Action action)
    {
        if (action == null) return;
        syncActions.Add(action);
    }

    public void SetSyncStopper(Func<bool> stopper)
    {
        if (stopper == null) return;
        syncStopper.Add(stopper);
    }

    /// <summary>
    /// 現状の状態を無視して強制的なバディ変更
    /// </summary>
    public bool ForcedChangeBuddy(BuddyUnit buddy)
    {
        // The true flag marks the change as forced.
        return this.changeMng.SetChangeBuddy(buddy, true);
    }

    public void ReportUnit(CharacterUnit unit)
    {
        process.Report(unit.computeResult);
    }

    /// <summary>
    /// Fills targets and gimmicks through ref. A plain attack from a unit whose buff blocks normal
    /// attacks yields empty lists, reusing any lists passed in.
    /// </summary>
    public static void SearchUnit(CharacterUnit unit, Vector2 searchP, float searchRot, Vector2 selectP, CharacterUnit.AttackParamInfo pInfo, IEnumerable<CharacterUnit> targetDeck, IEnumerable<Gimmick.IGimmick> targetGimmick, ref List<CharacterUnit> targets, ref List<Gimmick.IGimmick> gimmicks)
    {
        if (pInfo.atkType == CharacterBase.UseAttackType.Attack && !unit.buff.isNormalAttack())
        {
            if (targets == null) targets = new List<CharacterUnit>();
            else targets.Clear();

            if (gimmicks == null) gimmicks = new List<Gimmick.IGimmick>();
            else gimmicks.Clear();

            return;
        }

        // Both ref variables are reassigned to whatever the range search returns.
        targets = GameUtility.SearchRange_Custom(pInfo.circle, searchP, searchRot, targetDeck);
        gimmicks = GameUtility.SearchRange_Custom(pInfo.circle, searchP, searchRot, targetGimmick);

        if (pInfo.isSingle)
        {
            // The nearest unit and the nearest gimmick are found separately, and a player unit
            // cannot choose itself.
            var unitTarget = GameUtility.GetNearTarget(selectP, targets, unit);
            var gimTarget = GameUtility.GetNearTarget(selectP, gimmicks, null);

            if (unitTarget == unit && unit.isPlayer)
            {
                unitTarget = null;
            }

            targets.Clear();
            gimmicks.Clear();
            // Of the two candidates, only the one nearer to selectP is kept, in its own list.
            var nearlyTarget = GameUtility.GetNearModule(selectP, new GameUtility.IModuleAccessor[] { unitTarget, gimTarget });

            if (nearlyTarget != null)
            {
                if (nearlyTarget.Equals(unitTarget)) targets.Add(unitTarget);
                if (nearlyTarget.Equals(gimTarget)) gimmicks.Add(gimTarget);
            }
        }

        // This also applies after single selection, so a no-self skill that picked its own unit
        // ends with no unit target.
        if (pInfo.isNoSelf && targets.Contains(unit)) targets.Remove(unit);
    }

    #endregion

    #region System.Load

    /// <summary>
    /// Start loading reports progress out of 19 steps and next-map loading out of 9. The current
    /// step is the enum's integer value.
    /// </summary>
    private void SetProgress(ProgressStartLoad progress)
    {
        this.loadProgressCurrent = (int)progress;
        this.loadProgressMax = 19;
    }

    private void SetProgress(ProgressNextLoadMap progress)
    {
        this.loadProgressCurrent = (int)progress;
        this.loadProgressMax = 9;
    }

    /// <summary>
    /// Hands the loading page a snapshot of the current progress values.
    /// </summary>
    private CommonPageManager.CommonPageConnecting.ProgressResult ProgressCallback()
    {
        var result = new CommonPageManager.CommonPageConnecting.ProgressResult();

        result.current = this.loadProgressCurrent;
        result.max     = this.loadProgressMax;

        return result;
    }

    public void LoadRuntimeEffect(System.Action callback)
    {
        // The callback runs after the effect loading coroutine has finished.
        base.StartCoroutine(LoadRuntimeEffectCoroutine(callback));
    }

    private IEnumerator LoadRuntimeEffectCoroutine(System.Action callback)
    {
        yield return base.StartCoroutine(srm.Load_Effect());
        callback();
    }

    #endregion

    #region System.Common.UI

    /// <summary>
    /// 戦闘中マルチスタンプを開くかどうかの判定を開始する
    /// </summary>
    public void OpenMultiStampMenu()
    {
        // The pause-time update flag follows whether the stamp menu actually opened.
        this.updateUnderPause = this.multiStampMenu.IsOpenMultiStampMenu();
    }

    /// <summary>
    /// 戦闘中マルチスタンプを閉じた時の処理
    /// </summary>
    public void CloseMultiStampMenu()
    {
        this.updateUnderPause = false;
    }

    /// <summary>
    /// Acts only on a change. A change from true to false calls the close callback, and an
    /// unchanged value does nothing.
    /// </summary>
    public void OnUpdateUnderPause(bool _isOpenMultiStampMenu, Action _closeCallback)
    {
        if (this.updateUnderPause != _isOpenMultiStampMenu)
        {
            this.updateUnderPause = _isOpenMultiStampMenu;
            if (!this.updateUnderPause)
            {
                _closeCallback();
            }
        }
    }
    #endregion

    #region System.Common.UI
	/// <summary>
	/// Any transit mode other than the main battle mode counts as an open menu.
	/// </summary>
	public bool isOpenMenuWindow { get { return bpMng.transitMode != TransitMode.Battle_Main; } }
	#endregion

    #region blind

    /// <summary>
    /// スキル演出中の暗転開始
    /// </summary>
    private void SkillBeginBlind()
    {
        // Boss layers keep their look. Other sorts get the blind colour with an alpha of 1 for
        // back objects and 0 for the rest. Effects, potions, cards and the boost display are
        // hidden, and units and gimmicks enter their blind state.
        blind = true;
        process.blind = true;

        var color = GameBattle.GameUtility.cBlindColor;

        foreach (MapObjSort back in mapManager.mapObjBacks)
        {
            switch (back.format)
            {
            case MapObj.Format.Texture:
                back.objTexture.color = color;
                break;
            case MapObj.Format.SpriteStudio:
                back.spriteController.mulColor = color;
                break;
            }
        }

        foreach (MapObjSort sort in mapManager.mapObjSorts)
        {
            if (sort.layer == MapObj.Layer.FoeBoss || sort.layer == MapObj.Layer.FriendBoss) continue;

            // Color is a struct, so this changes only the local copy and the shared blind colour
            // stays as it is.
            color.a = sort.isBackObj ? 1f : 0f;
            switch (sort.format)
            {
            case MapObj.Format.Texture:
                sort.objTexture.color = color;
                break;
            case MapObj.Format.SpriteStudio:
                sort.spriteController.mulColor = color;
                break;
            }
        }

        foreach (MapObjSort mos in mapManager.mapObjGimmicks)
        {
            if (!mos.effect) continue;
            mos.effect.show = false;
        }

        foreach (var unit in GetAllUnits())
        {
            unit.BlindBegin();
        }

        foreach (var gimmick in gimmicks)
        {
            gimmick.BlindBegin();
        }

        foreach (BattleItemPotion potion in itemMng)
        {
            potion.SetView(false);
        }

        for (int ii = cards.Count - 1; 0 <= ii; --ii)
        {
            cards[ii].SetView(false);
        }

        boostMng.SetActive(false);
    }

    /// <summary>
    /// スキル演出中の暗転終了
    /// </summary>
    private void SkillEndBlind()
    {
        // Reverses SkillBeginBlind: textures return to white and sprite multiply colours are
        // cleared to null. Boss layers stay untouched, as before.
        blind = false;
        process.blind = false;

        foreach (MapObjSort back in mapManager.mapObjBacks)
        {
            switch (back.format)
            {
            case MapObj.Format.Texture:
                back.objTexture.color = Color.white;
                break;
            case MapObj.Format.SpriteStudio:
                back.spriteController.mulColor = null;
                break;
            }
        }

        foreach (MapObjSort sort in mapManager.mapObjSorts)
        {
            if (sort.layer == MapObj.Layer.FoeBoss || sort.layer == MapObj.Layer.FriendBoss) continue;

            switch (sort.format)
            {
            case MapObj.Format.Texture:
                sort.objTexture.color = Color.white;
                break;
            case MapObj.Format.SpriteStudio:
                sort.spriteController.mulColor = null;
                break;
            }
        }

        foreach (MapObjSort mos in mapManager.mapObjGimmicks)
        {
            if (!mos.effect) continue;
            mos.effect.show = true;
        }

        foreach (var unit in GetAllUnits())
        {
            unit.BlindEnd();
        }

        foreach (var gimmick in gimmicks)
        {
            gimmick.BlindEnd();
        }

        foreach (BattleItemPotion potion in itemMng)
        {
            potion.SetView(true);
        }

        for (int ii = cards.Count - 1; 0 <= ii; --ii)
        {
            cards[ii].SetView(true);
        }

        boostMng.SetActive(true);
    }

    /// <summary>
    /// 終了演出の暗転開始
    /// </summary>
    private void FinishBeginBlind()
    {
        // Potions and cards are fixed hidden only when no skill blind is active. Boss sprites are
        // always unpaused. Unlike SkillBeginBlind, units get no blind call here.
        if (!blind)
        {
            foreach (BattleItemPotion potion in itemMng)
            {
                potion.SetViewFix(false);
            }

            for (int ii = cards.Count - 1; 0 <= ii; --ii)
            {
                cards[ii].SetViewFix(false);
            }
        }

        var color = new Color(0.3f, 0.3f, 0.3f, 1f);

        foreach (MapObjSort sort in mapManager.mapObjSorts)
        {
            if (sort.layer == MapObj.Layer.FoeBoss || sort.layer == MapObj.Layer.FriendBoss)
            {
                if (sort.format == MapObj.Format.SpriteStudio)
                {
                    sort.spriteController.Pause(false);
                }
                continue;
            }

            // During a skill blind, sorts keep the skill tint and skip the grey.
            if (blind) continue;

            color.a = sort.isBackObj ? 1f : 0f;
            switch (sort.format)
            {
            case MapObj.Format.Texture:
                sort.objTexture.color = color;
                break;
            case MapObj.Format.SpriteStudio:
                sort.spriteController.mulColor = color;
                break;
            }
        }

        foreach (MapObjSort mos in mapManager.mapObjGimmicks)
        {
            if (!mos.effect) continue;
            mos.effect.show = false;
        }

        foreach (var gimmick in gimmicks)
        {
            gimmick.BlindBegin();
        }
    }

    #endregion
}
