/*
 * Describes the combatant data that a battle calculation reads: stats, rates, buff sources,
 * attributes, character types and map position. push and lineBack are its only writable
 * properties. Its methods commit a computation, report with a shared id, query an extra attack
 * boost and record reactive flags for the AI.
 */
using UnityEngine;

namespace BattleCompute {
	public interface ICalculateObject {
		ComputeResult 		computeResult	{ get; }
		BuffStatus			buff			{ get; }
		BattleScript.AbilityBuff ability { get; }
		BattleScript.ConnectBuff[] connectBuff { get; }
		BattleScript.PassiveStatus passive { get; }
		
		BossBoostData		bossBoost		{ get; }
		
		int attribute { get; }
		int attribute2 { get; }
		uint[] charaTypes { get; }
		float chainRate { get; }
		float followRate { get; }
		int getCurrentExId { get; }
		Vector2 push { get; set; }
		bool isAttacker { get; }
		bool isDefender { get; }
		bool isEnemy { get; }
		bool	isPlayer { get; }
		bool	isBossParts { get; }
		int			hp { get; }
		int			power { get; }
		int 		def { get; }
		float		atkRate { get; }
		float		defRate { get; }
		float		riseRate { get; }
		/// <summary>
		/// lineBack has only a setter, so callers can assign it but cannot read it through this
		/// interface.
		/// </summary>
		int 		lineBack { set; }
		float		criticalDamage { get; }
		bool		ComputeCommit();
		/// <summary>
		/// The id is passed by ref, so an implementation can advance it for the caller.
		/// </summary>
		void		CalculateReport(ref uint id);
		bool		IsExAtkUp();
		float		GetExAtkUp();
		float getOtherAttackRate { get; }
		
		Vector2		mapPosition			{ get; }
		GameBattle.GameUtility.IModuleAccessor	getModule	{ get; }
		
		void		AddReactiveType( AIPattern.AIReactiveType.Flag flag );
	}
}
