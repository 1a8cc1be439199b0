/*
 * Describes the contract every battle gimmick implements, on top of four inherited interfaces for
 * lost data, sprite-setting calls, damage calculation and module access. Separate entry points set
 * a gimmick up from map info, from a wave, or as a trap with an owner, a range and defender and
 * attacker lists. The turn methods, Update and the Set...Call methods plug a gimmick into the
 * battle loop. The Set...Call methods hand in callbacks for damage, hit, slip, heal and miss
 * display, and for removing the gimmick. GetPolygonCount and SetPolygon take ref counters, so a
 * caller can total vertex and triangle counts and then pass running offsets into shared arrays.
 * Alongside the interface sit enums for area expansion, offset, affected side and gimmick kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gimmick
{
	public enum ExpandType
	{
		None,
		Horizontal,
		Vertial,
		Cross,
	}

	public enum OffsetType
	{
		Front,
		Center,
		Back,
	}

	public enum Target
	{
		Defender,
		Attacker,
		All,
	}

	/// <summary>
	/// Inside namespace Gimmick the bare name Type resolves to this enum rather than System.Type,
	/// even though System is imported above.
	/// </summary>
	public enum Type
	{
		Poison,
		ChakraDmg,
		ChangeBind,
		Bind,
		Damage,
		Heal,
		AttrBoost,
		Invalid,
		Barrier,
		ScapeGoat,
		ChakraHeal,
		ResetDebuff,
		RandomBuff,
		DamageReduce,
		RandomDebuff,
	}

	public interface IGimmick
		: GameManager.ILostData
		, SpriteUserSettingManager.ICallObject
		, BattleCompute.ICalculateObject
		, GameBattle.GameUtility.IModuleAccessor
	{
		Status status { get; }
		MapObjSort mos { get; }
		bool isUpdateDraw { get; set; }
		bool enabled { get; set; }
		bool isSupport { get; }
		Effect.Type effectType { get; }
		bool isMapGimmick { get; }

		void MapInit(Info info, IEnumerable<CharacterUnit> targetList);
		void WaveInit(Data data, Wave wave, Vector2 point, bool isLast, Controller ctrl);
		void TrapInit(Data data, CircleData range, CharacterUnit owner, Vector2 point, IEnumerable<CharacterUnit> defenderList, IEnumerable<CharacterUnit> attackerList);
		void Reflect(Status status, IEnumerable<CharacterUnit> targetList);
		void Record();
		void AddLoadList();
		void LoadEndAttachObject(List<MapObjSort> mapObjList, Func<int, Vector2, MapObjSort> creater);
		IEnumerator SetFloorEffect(GameManager.delegate_CreateMapGimmickEffect floorCreate);
		void SetUseImageData(Func<HpBar> createHp, Func<UILabel> createLabel);
		bool CurrentTarget();
		bool DamageRefresh();
		void Update();
		void CurrentMark();
		void TurnDecrement();
		void Simulate(CharacterUnit unit, Vector2 mapPosition);
		void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn);
		bool TurnRefresh();
		void CheckViewUpdateController();
		string GetDetail(CharacterUnit unit, Vector2 mapPosition);
		void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps);
		void CheckGrant(bool valid);
		void GetPolygonCount(ref int vtx, ref int tri);
		void SetPolygon(ref int currentVtx, ref int currentTri, Vector3[] vtxs, Vector3[] nols, int[] tris, Color[] cols);
		void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> callback);
		void SetHitEmitCall(Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> callback);
		void SetSlipEmitCall(Action<int, int, GameBattle.GameUtility.IModuleAccessor> callback);
		void SetHealEmitCall(Action<int, Vector2> callback);
		void SetMissEmitCall(Action<Vector2> callback);
		void SetHitTypeCall(Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback);
		void SetRemoveGimmick(Action<IGimmick> callback);
	}
}
