/*
 * Lets GameManager read and drive whichever battle process is running through one set of members.
 * These cover battle state such as phase, result code, turn and combo count; the ally decks, the
 * current selection and the enemies; and the network, sync and auto-mode flags. They also cover
 * the per-frame hooks, handlers for incoming info, markers and stamps, and map, wave and boss
 * progression. The rest handle restore after an interruption, potions, HP bars, effects, and the
 * game-over or give-up exits.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What GameManager asks of the running battle process (solo, multi, PvE, league or tower).
/// </summary>
public interface IBattleProcessAccessor
{
	GameManager.Phase phase { get; set; }
	GameManager.ResultCode resultCode { get; }
	IEnumerable<GameManager.BuddyUnit> deck { get; }
	IEnumerable<GameManager.BuddyUnit> deck2 { get; }
	IEnumerable<GameManager.BuddyUnit> view { get; }
	IEnumerable<CharacterUnit> enemies { get; }
	List<CharacterUnit> enemyList { get; }
	GameManager.BuddyUnit[] deckList { get; }
	GameManager.BuddyUnit selectBuddy { get; }
	bool selector { get; }
	int selectIndex { get; }
	int selectDeck { get; }
	int maxCombo { get; set; }
	int turn { get; }
	int changeMapId { get; }
	int deadBossId { get; }
	int alertHP { get; }
	string BossBGM { get; }
	bool isNetwork { get; }
	bool isSyncWait { get; }
	bool isMountOffset { get; }
	bool isAutoMode { get; }
	bool isBattleStateChange { get; }
	/// <summary>
	/// blind has only a setter, so callers can set it but never read it back through this
	/// interface.
	/// </summary>
	bool blind { set; }

	void Update();
	void PrevFixedUpdate(bool battleUpdate);
	void FixedUpdate(bool battleUpdate);
	void ReceiveInfo(BattleInfoConnecter.ConnectInfo info);
	void ReceiveMarker(int index, Vector2 point);
	void ReceiveStamp(int index, int stampId);
	void Next();
	bool DisconnectCheck();
	void NextLoadMap();
	void NextLoadEnd();
	void SetMapGimmick();
	void IsWaveTurn();
	void NextBossSetting(CharacterUnit unit);
	void InterruptedSetUp();
	void InterruptedInternal(Net.BattleInterruptedData interruptedData);
	void UsePotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel);
	void GetPotion(BattleItemManager.PotionType type, GameBattle.GameUtility.ItemLevelType itemLevel, Vector2 position);
	void Report(BattleCompute.ComputeResult result);
	HpBar CreateHpBar();
	SpriteEffectController CreateShadowEffect(CharacterUnit unit);
	bool BeatOffEnemy(CharacterUnit unit);
	void HealHPBarEffect();
	void AddComboChakra(GameBattle.GameUtility.IModuleAccessor module);
	void EmitComboChakra(GameBattle.GameUtility.IModuleAccessor module, Vector2 position);
	void FadeOutWhiteBoard();
	void CallGameOver();
	void GiveUpBattleExit();
	void Destroy();
}
