/*
 * Keeps the battle map's potions. An ItemStatus, built from map data by the implicit conversion or
 * given directly, becomes a BattleItemPotion subclass chosen by PotionType, which gets its sprite,
 * shadow, particle factory and effect callbacks from delegates the owner sets beforehand. Live
 * potions sit in itemList; ItemRefresh moves those whose isUseItem() is false to removeList, where
 * Update keeps ticking them until CheckDestroy sees SafeDestroy succeed. When a normal potion
 * reports its result, its status is queued in statusList, and the next TurnUpdate spends one
 * repeat to place it again. League potions take a LeagueItemStatus, call prevResultPvP before
 * commit and are never queued, while MileStone snapshots and restores the potion and
 * pending-status lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//==============================================================================
/**
 * バトルアイテム管理クラス
 */
//==============================================================================
public class BattleItemManager : RoutineManagerBase, IEnumerable<BattleItemPotion>
{
	//==============================================================================
	// 構造体&列挙型
	//==============================================================================
	/**
	 * アイテム毎のステータス
	 */
	[Serializable]
	public class ItemStatus
	{
		/// <summary>
		/// Backing field of the wait property; nothing else in this class reads or writes it.
		/// </summary>
		private bool _wait = false;

		/// <summary>
		/// The implicit conversion from MapItemInfo leaves it at 0.
		/// </summary>
		public int uniqueId = 0;                                                 // 更新での比較で使用するID
		public int x = 0, y = 0;																                // 初期座標
		public int type = 0;                                                    // マップIDから取得した値
		/// <summary>
		/// Selects the subclass in GetPotionClass and the stage count in CreatePotion, and is the
		/// key every static effect-name helper takes.
		/// </summary>
		public BattleItemManager.PotionType potionType = PotionType.Heal;       // 魔法薬の種類
		/// <summary>
		/// The conversion from MapItemInfo never sets it, so statuses built that way keep SRare.
		/// </summary>
		public GameBattle.GameUtility.ItemLevelType maxLevel = GameBattle.GameUtility.ItemLevelType.SRare;	// アイテムの最大レベル
		public bool initPos = false;		                                        // 現在地からスタートするか
		public bool randPos = false;	                                          // ランダムポジションで指定するか
		/// <summary>
		/// The conversion copies min and max from minTurn and maxTurn of the map data.
		/// </summary>
		public GameBattle.GameUtility.RandomInt turn = new GameBattle.GameUtility.RandomInt();						// アイテムの設置可能ターン
		public GameBattle.GameUtility.RandomInt growth = new GameBattle.GameUtility.RandomInt();						// アイテムの成長ターン
		/// <summary>
		/// Counts the re-placements still owed: TurnUpdate decrements it before each one and places
		/// the potion again only while the result is 0 or more, so a status queued with repeat 2 is
		/// placed again twice (2 to 1, 1 to 0) and dropped on the third pass (0 to -1).
		/// </summary>
		public int repeat = 0;                                                  // 再設置する回数

		public bool wait
		{
			get { return _wait; }
			set { _wait = value; }
		}

		/// <summary>A copy of every field, of the same kind (a league status stays one).</summary>
		public ItemStatus Clone()
		{
			return (ItemStatus)MemberwiseClone();
		}

		/// <summary>
		/// Lets a MapItemInfo be passed wherever an ItemStatus is expected, such as AddPotion; a
		/// map item with no potion equivalent converts to null, which AddPotion returns on without
		/// adding anything.
		/// </summary>
		public static implicit operator BattleItemManager.ItemStatus(MapItemInfo val)
		{
			BattleItemManager.PotionType tmpType = PotionType.Heal;
			// Only HealHp, HealChakra, RangeUp and Dispel convert; any other main type yields null
			// rather than a Heal status.
			if (!ConvertToPotionType(val.mainType, ref tmpType)) return null;

			BattleItemManager.ItemStatus ret = new BattleItemManager.ItemStatus();

			ret.x = val.x;
			ret.y = val.y;
			ret.potionType = tmpType;
			ret.type = val.type;
			ret.initPos = val.initPos;
			ret.randPos = val.randPos;
			ret.turn.min = val.minTurn;
			ret.turn.max = val.maxTurn;
			// Drawn once per conversion, so converting the same MapItemInfo twice can give
			// different counts; with an exclusive upper bound, as Unity's integer Random.Range
			// has, minRepeat 1 and maxRepeat 3 give 1, 2 or 3.
			ret.repeat = (GameManager.instance.RandomRange(val.minRepeat, val.maxRepeat + 1));
			ret.growth.min = val.minGrowthTurn;
			ret.growth.max = val.maxGrowthTurn;

			return ret;
		}
	}

	/**
	 * プレイヤー用魔法薬の種類
	 */
	public enum PotionType
	{
		/// <summary>
		/// Below None at -1; GetPotionClass still builds a potion for it, GrowthStage gives it 0
		/// stages and IsQuickItem returns true.
		/// </summary>
		ExRandom = -1,
		/// <summary>
		/// GetPotionClass has no case for None, so a None status produces no potion and AddPotion
		/// returns null.
		/// </summary>
		None = 0,			// はじめから
		Heal,				// 回復薬
		Chakra,				// 気力回復
		AtkUp,				// 攻撃力up
		SpeedUp,			// 速度up
		AtkDown,			// 攻撃力down
		SpeedDown,			// 速度down
		ExChakra,			// 気力回復×10
		/// <summary>
		/// GrowthStage falls to its default of 1 for this type and IsQuickItem returns false.
		/// </summary>
		Multiple,			// 倍率
		ChangeRange,		// 視界変更
		ResetDebuff,		// 回復とデバフの削除
		/// <summary>
		/// Built by GetPotionClass and immediate per IsQuickItem, but GetEmitEffectName and
		/// GetLevelUpEffectName have no case for it.
		/// </summary>
		Bind,				// 視線移動禁止
	}

	// 成長段階数(GrowthStageの戻り値)
	public enum GrowthType { Drug, BigDrug, Syrup, TabletShape }

	// リーグ魔法薬のランク指定でItemLevelTypeに続く値(ランダムで決まる)
	public enum ItemUseType { Overlap = (int)GameBattle.GameUtility.ItemLevelType.Max, Bonus, Possibility, Super }

	//==============================================================================
	// リソース
	//==============================================================================
	private System.Func<UISprite>                                              createImage	  = null;				// 画像生成関数
	/// <summary>
	/// createImage, createShadow and setPoint are invoked directly and must be set before the first
	/// potion is created, or calling the null delegate throws; createParticle is handed to the
	/// potion uncalled.
	/// </summary>
	private System.Func<SpriteEffectController>                                createShadow   = null;        // シャドウ生成関数
	private System.Func<BattleParticle>		                                     createParticle= null;				// パーティクル生成行動
	/// <summary>
	/// Gives the placement point for a status; CreatePotion, CreateLeaguePotion, AddPotion,
	/// AddLeaguePotion and TurnUpdate all call it.
	/// </summary>
	private System.Func<ItemStatus, Vector2>                                   setPoint	    = null;				// 座標変換関数
	/// <summary>
	/// The four effect factories are given to each potion as the delegate value current at
	/// creation, so a later SetCreate call does not reach potions already built.
	/// </summary>
	private System.Func<PotionType, SpriteEffectController> 	                 createEmit	  = null;				// 出現エフェクト
	private System.Func<PotionType, SpriteEffectController> 	                 createMount	= null;				// 設置エフェクト
	private System.Func<PotionType, SpriteEffectController> 	                 createLevelUp= null;				// レベルアップ時のエフェクト
	private System.Func<PotionType, SpriteEffectController> 	                 createUse	  = null;				// 消滅時エフェクト
	/// <summary>
	/// Unlike the effect factories, commit and result are read through lambdas when a potion fires
	/// them, so a later SetCommit or SetResult also applies to existing potions, and both must be
	/// non-null by then.
	/// </summary>
	private System.Action<PotionType, GameBattle.GameUtility.ItemLevelType>    commit		    = null;				// ヘッダチップ反映処理
	private System.Action<PotionType, GameBattle.GameUtility.ItemLevelType, Vector2> result = null;			// 結果反映処理
	/// <summary>
	/// Live potions: counted by getItemCount, enumerated by GetEnumerator, ticked by Update and
	/// TurnUpdate, and the only ones LevelUpItem accepts.
	/// </summary>
	private BetterList<BattleItemPotion>				itemList	= new BetterList<BattleItemPotion>();				// 魔法薬リスト
	/// <summary>
	/// Potions taken out by ItemRefresh; still updated each frame and dropped only once their
	/// SafeDestroy returns true in CheckDestroy.
	/// </summary>
	private BetterList<BattleItemPotion>				removeList	= new BetterList<BattleItemPotion>();				// 削除予定魔法薬リスト
	/// <summary>
	/// Statuses whose normal potion reported a result; the next TurnUpdate empties this list,
	/// spending a repeat to place a potion again where one is left.
	/// </summary>
	private BetterList<ItemStatus>						statusList	= new BetterList<ItemStatus>();						// 設置予定魔法薬リスト
	/// <summary>
	/// Set by SetPrevResultPvP and called only from a league potion's commit callback, before
	/// commit, with the league status that built the potion.
	/// </summary>
	private System.Action<BattleItemManager.LeagueItemStatus>                  prevResultPvP = null;


	//==============================================================================
	/**
	 * プロパティ
	 */
	//==============================================================================
	/**
	 * アイテムの数を取得
	 */
	public int getItemCount { get { return itemList.size; } }

	//==============================================================================
	/**
	 * 初期化処理
	 */
	//==============================================================================
	public void Initialize(){}

	//==============================================================================
	/**
	 * 画像生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateImage(System.Func<UISprite> callback) { createImage = callback; }

	//==============================================================================
	/**
	 * @brief シャドウ生成デリゲート設定
	 * @param[in] callback  生成デリゲート
	 */
	//==============================================================================
	public void SetCreateShadow(System.Func<SpriteEffectController> callback) { createShadow = callback; }

	//==============================================================================
	/**
	 * バトルパーティクル生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateParticle(System.Func<BattleParticle> callback) { createParticle = callback; }

	//==============================================================================
	/**
	 * 座標設定デリゲート設定
	 * @param [in] 変換デリゲート
	 */
	//==============================================================================
	public void SetPointCallback(System.Func<ItemStatus, Vector2> callback) { setPoint = callback; }

	//==============================================================================
	/**
	 * 出現エフェクト生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateEmit(System.Func<PotionType, SpriteEffectController> callback) { createEmit = callback; }

	//==============================================================================
	/**
	 * 設置エフェクト生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateMount(System.Func<PotionType, SpriteEffectController> callback) { createMount = callback; }

	//==============================================================================
	/**
	 * レベルアップエフェクト生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateLevelUp(System.Func<PotionType, SpriteEffectController> callback) { createLevelUp = callback; }

	//==============================================================================
	/**
	 * 消滅エフェクト生成デリゲート設定
	 * @param [in] 生成デリゲート
	 */
	//==============================================================================
	public void SetCreateUse(System.Func<PotionType, SpriteEffectController> callback) { createUse = callback; }

	//==============================================================================
	/**
	 * PvP用コミット前処理デリゲート
	 */
	//==============================================================================
	public void SetPrevResultPvP(Action<LeagueItemStatus> callback) { prevResultPvP = callback; }

	//==============================================================================
	/**
	 * コミット処理デリゲート
	 * @param [in] 再生成デリゲート
	 */
	//==============================================================================
	public void SetCommit(System.Action<PotionType, GameBattle.GameUtility.ItemLevelType> callback) { commit = callback; }

	//==============================================================================
	/**
	 * 反映処理デリゲート
	 * @param [in] 結果デリゲート
	 */
	//==============================================================================
	public void SetResult(System.Action<PotionType, GameBattle.GameUtility.ItemLevelType, Vector2> callback) { result = callback; }

	//==============================================================================
	/**
	 * アイテム追加
	 * @param [in] アイテムステータス
	 * @return 生成ポーション
	 */
	//==============================================================================
	public BattleItemPotion AddPotion(ItemStatus status)
	{
		// A null status adds nothing and returns null; so does a type GetPotionClass has no
		// subclass for.
		if (status == null) return null;
		BattleItemPotion tPotion = CreatePotion(status);
		if (tPotion == null) return null;
		tPotion.SetStatus(status, setPoint(status));
		itemList.Add(tPotion);

		return tPotion;
	}

	//==============================================================================
	/**
	 * PvP用アイテム追加
	 * @param [in] アイテムステータス
	 * @return 生成ポーション
	 */
	//==============================================================================
	public BattleItemPotion AddLeaguePotion(LeagueItemStatus status)
	{
		if (status == null) return null;
		// Same path as AddPotion, but CreateLeaguePotion reads status.item.info, so item must be
		// assigned first.
		BattleItemPotion tPotion = CreateLeaguePotion(status);
		if (tPotion == null) return null;
		tPotion.SetStatus(status, setPoint(status));
		itemList.Add(tPotion);

		return tPotion;
	}

	//==============================================================================
	/**
	 * @brief 成長段階数取得
	 * @param[in] potionType   魔法薬の種類
	 * @return 成長段階数
	 */
	//==============================================================================
	public static int GrowthStage( BattleItemManager.PotionType potionType)
	{
		// Heal, Chakra and the four stat up/down types grow through 3 stages, ChangeRange and
		// ResetDebuff through 2, ExChakra and ExRandom through 0, and every other value, such as
		// Multiple, Bind or None, through 1; CreatePotion uses this, CreateLeaguePotion does not.
		switch( potionType )
		{
		case PotionType.Heal:
		case PotionType.Chakra:
		case PotionType.AtkUp:
		case PotionType.SpeedUp:
		case PotionType.AtkDown:
		case PotionType.SpeedDown:
			return 3;
		case PotionType.ChangeRange:
		case PotionType.ResetDebuff:
			return 2;
		case PotionType.ExChakra:
		case PotionType.ExRandom:
			return 0;
		default:
			return 1;
		}
	}

	//==============================================================================
	/**
	 * @brief 即時効果のアイテムか
	 * @param[in] potionType   魔法薬の種類
	 * @return 即時効果か否か
	 */
	//==============================================================================
	public static bool IsQuickItem( BattleItemManager.PotionType potionType)
	{
		// True only for ExRandom, Heal, Chakra, ExChakra, ResetDebuff and Bind; the stat up/down
		// types, Multiple, ChangeRange and None return false.
		switch( potionType )
		{
		case PotionType.ExRandom:
		case PotionType.Heal:
		case PotionType.Chakra:
		case PotionType.ExChakra:
		case PotionType.ResetDebuff:
		case PotionType.Bind:
			return true;
		default:
			return false;
		}
	}

	//==============================================================================
	/**
	 * ポーション生成
	 * @param [in] ステータス
	 * @return ポーションクラス
	 */
	//==============================================================================
	private BattleItemPotion CreatePotion(ItemStatus status)
	{
	    // The early return keeps the setup calls below off a null potion when the type has no
	    // subclass.
	    BattleItemPotion pPotion = GetPotionClass(status.potionType);
		if (pPotion == null) return null;
		// The stage count comes from the GrowthStage table, e.g. 3 for a Heal status.
		pPotion.SetGrowthStage(GrowthStage(status.potionType));

		pPotion.SetEmitCallback(createEmit);
		pPotion.SetMountEffectCallback(createMount);
		pPotion.SetLevelCallback(createLevelUp);
		pPotion.SetUseCallback(createUse);
		// The lambda reads the commit field when the potion commits, forwarding only the potion
		// type and the reached level.
		pPotion.SetCommitCallback((ItemStatus s, GameBattle.GameUtility.ItemLevelType l) => { commit(s.potionType, l); });
		// Besides reporting the result, the status object itself is queued in statusList, which is
		// the only way TurnUpdate gets to place it again; without this Add no repeat would ever
		// happen.
		pPotion.SetResultCallback((ItemStatus s, GameBattle.GameUtility.ItemLevelType l, Vector2 p) => { result(s.potionType, l, p); statusList.Add(s); });
		pPotion.Initialize();
		pPotion.SetStatus(status, setPoint(status));

		return pPotion;
	}

	//==============================================================================
	/**
	 * PvP用ポーション生成
	 * @param [in] ステータス
	 * @return ポーションクラス
	 */
	//==============================================================================
	private BattleItemPotion CreateLeaguePotion(LeagueItemStatus status)
	{
	    BattleItemPotion pPotion = GetPotionClass(status.potionType);
		if (pPotion == null) return null;
		// Stage count comes from the league item data, not from the static GrowthStage table.
		pPotion.SetGrowthStage(status.item.info.GetGrowthDataStage());
		
		pPotion.SetEmitCallback(createEmit);
		pPotion.SetMountEffectCallback(createMount);
		pPotion.SetLevelCallback(createLevelUp);
		pPotion.SetUseCallback(createUse);
		// prevResultPvP receives the captured LeagueItemStatus rather than the s the potion
		// passes, and runs before commit; it must be set before any league potion commits.
		pPotion.SetCommitCallback((ItemStatus s, GameBattle.GameUtility.ItemLevelType l) => { prevResultPvP(status); commit(s.potionType, l); });
		// Nothing is queued in statusList here, so a league potion is never placed again by
		// TurnUpdate, whatever its repeat.
		pPotion.SetResultCallback((ItemStatus s, GameBattle.GameUtility.ItemLevelType l, Vector2 p) => { result(s.potionType, l, p); });
		pPotion.Initialize();
		pPotion.SetStatus(status, setPoint(status));

		return pPotion;
	}

	//==============================================================================
	/**
	 * ポーション得る
	 * @param [in] ポーションの種類
	 * @return ポーションクラス
	 */
	//==============================================================================
	private BattleItemPotion GetPotionClass(PotionType potionType)
	{
		BattleItemPotion pPotion = null;
	    // Every PotionType except None has its own subclass; None and undefined values return
	    // before any resource is created.
	    switch (potionType)
	    {
	    case PotionType.ExRandom:
			pPotion = new BattleItem.ExRandom();
			break;
	    case PotionType.Heal:
			pPotion = new BattleItem.Heal();
			break;
	    case PotionType.Chakra:
			pPotion = new BattleItem.HealChakra();
			break;
		case PotionType.Bind:
			pPotion = new BattleItem.Bind();
			break;
		case PotionType.AtkUp:
			pPotion = new BattleItem.AtkUp();
			break;
		case PotionType.SpeedUp:
			pPotion = new BattleItem.SpeedUp();
			break;
		case PotionType.AtkDown:
			pPotion = new BattleItem.AtkDown();
			break;
		case PotionType.SpeedDown:
			pPotion = new BattleItem.SpeedDown();
			break;
		case PotionType.ExChakra:
			pPotion = new BattleItem.ExtraChakra();
			break;
		case PotionType.ResetDebuff:
			pPotion = new BattleItem.ResetDebuff();
			break;
		case PotionType.Multiple:
			pPotion = new BattleItem.Multiple();
			break;
		case PotionType.ChangeRange:
			pPotion = new BattleItem.ChangeRange();
			break;
		default:
			return null;
		}
	    
	    // リソース設置
	    UISprite pImage = createImage();
	    // The image's panel is found from its transform with UIPanel.Find; createShadow is invoked
	    // now, while the createParticle factory itself is passed for the potion to call later.
	    pPotion.SetResource(pImage, UIPanel.Find( pImage.cachedTransform ), createShadow(), createParticle);

		return pPotion;
	}

	//==============================================================================
	/**
	 * 魔法薬を得られるタイプへの変換
	 * @param [in] タイプ
	 * @param [out] 魔法薬変換後値
	 * @return 魔法薬で得られるタイプか否か
	 */
	//==============================================================================
	public static bool ConvertToPotionType(MapItem.MainType type, ref PotionType result)
	{
		// Only HealHp to Heal, HealChakra to Chakra, RangeUp to ChangeRange and Dispel to
		// ResetDebuff succeed; on false, result keeps the value the caller passed in.
		switch (type)
		{
		case MapItem.MainType.HealHp:
			result = PotionType.Heal;
			return true;
		case MapItem.MainType.HealChakra:
			result = PotionType.Chakra;
			return true;
		case MapItem.MainType.RangeUp:
			result = PotionType.ChangeRange;
			return true;
		case MapItem.MainType.Dispel:
			result = PotionType.ResetDebuff;
			return true;
		}

		return false;
	}

	//==============================================================================
	/**
	 * 出現エフェクト名取得
	 * @param [in] 魔法薬の種類
	 * @return エフェクト名
	 */
	//==============================================================================
	public static string GetEmitEffectName(PotionType potionType)
	{
		// Heal and ResetDebuff share one effect, Chakra and ExChakra another, and AtkUp, SpeedUp,
		// Multiple and ChangeRange a third; Bind and None have no case and get string.Empty.
		switch (potionType)
		{
		case PotionType.Heal:
		case PotionType.ResetDebuff:
			return "sys_0010_recovery_chara";
		case PotionType.Chakra:
		case PotionType.ExChakra:
			return "sys_0014_recovery_chakra";
		case PotionType.AtkUp:
		case PotionType.SpeedUp:
		case PotionType.Multiple:
		case PotionType.ChangeRange:
			return "sys_0129_emergenceup";
		case PotionType.AtkDown:
		case PotionType.SpeedDown:
			return "sys_0130_emergencedown";
		case PotionType.ExRandom:
			return "sys_0138_hatena_start";
		}

		return string.Empty;
	}

	//==============================================================================
	/**
	 * レベルアップエフェクト名取得
	 * @param [in] 魔法薬の種類
	 * @return エフェクト名
	 */
	//==============================================================================
	public static string GetLevelUpEffectName(PotionType type)
	{
		// Same groups as GetEmitEffectName, except that ExRandom also has no case here (its
		// GrowthStage is 0).
		switch (type)
		{
		case PotionType.Heal:
		case PotionType.ResetDebuff:
			return "sys_0013_recovery_item";
		case PotionType.Chakra:
		case PotionType.ExChakra:
			return "sys_0015_recovery_chakra2";
		case PotionType.AtkUp:
		case PotionType.SpeedUp:
		case PotionType.Multiple:
		case PotionType.ChangeRange:
			return "sys_0127_itemup";
		case PotionType.AtkDown:
		case PotionType.SpeedDown:
			return "sys_0128_itemdown";
		}

		return string.Empty;
	}

	//==============================================================================
	/**
	 * 設置エフェクト名取得
	 * @param [in] 魔法薬の種類
	 * @return エフェクト名(なければ空文字)
	 */
	//==============================================================================
	public static string GetMountEffectName(PotionType type)
	{
		// Only ExRandom has a mount effect; every other type returns string.Empty.
		switch (type)
		{
			case PotionType.ExRandom:			return "sys_0139_hatena_field";
		}
		return string.Empty;
	}

	//==============================================================================
	/**
	 * 消滅エフェクト名取得
	 * @param [in] 魔法薬の種類
	 * @return エフェクト名(なければ空文字)
	 */
	//==============================================================================
	public static string GetUseEffectName(PotionType type)
	{
		// As with the mount effect, only ExRandom has a use effect.
		switch (type)
		{
			case PotionType.ExRandom:			return "sys_0137_hatena_hikari";
		}

		return string.Empty;
	}

	//==============================================================================
	/**
	 * 更新処理
	 */
	//==============================================================================
	public void Update()
	{
	    // Live potions tick first, then those already in removeList, which keep updating until
	    // CheckDestroy drops them.
	    for( int i = itemList.size - 1; i >= 0; i-- )
	    {
	        itemList[i].Update();
	    }

		for (int i = removeList.size - 1; i >= 0; i--)
	    {
	        removeList[i].Update();
		}
	}

	//==============================================================================
	/**
	 * 破棄確認
	 */
	//==============================================================================
	public void CheckDestroy()
	{
		// Runs backward so RemoveAt does not shift entries still to be visited; a potion whose
		// SafeDestroy returns false stays and is tried again on the next call.
		for ( int i = removeList.size - 1; i >= 0; i-- )
			if ( removeList[ i ].SafeDestroy() )	removeList.RemoveAt( i );
	}

	
	//==============================================================================
	/**
	 * 使用済を破棄
	 */
	//==============================================================================
	public void ItemRefresh()
	{
	    for (int i = itemList.size - 1; i >= 0; i--)
	    {
			// Potions whose isUseItem() is true stay live; every other one moves to removeList and
			// is no longer counted, enumerated or turn-updated.
			if (itemList[i].isUseItem())
				continue;

	        removeList.Add(itemList[i]);
	        itemList.RemoveAt( i );
	    }
	}

	//==============================================================================
	/**
	 * ターン単位で更新
	 */
	//==============================================================================
	public void TurnUpdate()
	{
	    // Pending statuses are handled before the live potions' TurnUpdate, so a potion placed
	    // here also gets this turn's TurnUpdate call.
	    for( int i = statusList.size - 1; i >= 0; i-- )
	    {
	        ItemStatus pStatus = statusList[i];

	        // Pre-decrement: repeat 1 becomes 0 and still places a potion, while repeat 0 becomes
	        // -1 and places none; the status leaves the list either way and returns only when the
	        // new potion reports its result.
	        if ( 0 <= --pStatus.repeat )
	        {
	            BattleItemPotion pPotion = CreatePotion( pStatus );
	            pPotion.SetStatus( pStatus, setPoint( pStatus ) );
	            itemList.Add( pPotion );
	        }

	        statusList.RemoveAt( i );
	    }

		for (int i = itemList.size - 1; i >= 0; i--)
	    {
	        itemList[i].TurnUpdate();
	    }
	}

	//==============================================================================
	/**
	 * アイテム取得時、強制レベルアップ
	 * @param [in] 取得したアイテム
	 * @return アイテムが存在したか否か
	 */
	//==============================================================================
	public bool LevelUpItem(BattleItemPotion item)
	{
		// A potion outside itemList, including one already moved to removeList, returns false
		// untouched; otherwise the result is ForceLevelUp's.
		if (!itemList.Contains(item)) return false;
		
		return item.ForceLevelUp();
	}

	//==============================================================================
	/**
	 * リセット
	 */
	//==============================================================================
	public void Reset()
	{
	    // Destroys live and retiring potions alike, then empties all three lists, so pending
	    // repeats in statusList are discarded without placing anything.
	    for( int i = itemList.size - 1; i >= 0; i-- )
	    {
	        itemList[i].Destroy();
	    }

	    for( int i = removeList.size - 1; i >= 0; i-- )
	    {
	        removeList[i].Destroy();
	    }

		itemList.Clear();
		removeList.Clear();
		statusList.Clear();
	}

	//==============================================================================
	/**
	 * 解放
	 */
	//==============================================================================
	public void Destroy()
	{
		// The delegate fields listed here are cleared first; Reset then destroys every potion and
		// empties the lists before their storage is released.
		createImage = null;
		createShadow = null;
		createParticle = null;
		setPoint = null;
		createEmit = null;
		createLevelUp = null;
		createUse = null;
		result = null;
		Reset();
		itemList.Release();
		removeList.Release();
		statusList.Release();
	}

	//==============================================================================
	/**
	 * アイテム一覧取得
	 * @return アイテム一覧
	 */
	//==============================================================================
	public IEnumerator<BattleItemPotion> GetEnumerator() { return itemList.GetEnumerator(); }
	/// <summary>
	/// Forwards to the generic form, so both enumerate only itemList, never removeList or
	/// statusList.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	//==============================================================================
	/**
	 * マイルストーン
	 */
	//==============================================================================
	[Serializable]
	public class MileStone
	{
		/// <summary>
		/// Snapshot arrays, resized by Record only when the manager's list sizes have changed.
		/// </summary>
		public BattleItemPotion.MileStone[] itemList = new BattleItemPotion.MileStone[0];
		public ItemStatus[] statusList = new ItemStatus[0];

		//==============================================================================
		/**
		 * データ取得
		 */
		//==============================================================================
		public void Record(BattleItemManager manager)
		{
			// With a stable count the same array is kept, so repeated Record calls reuse the
			// existing potion MileStone objects and fill them in place.
			if (itemList.Length != manager.itemList.size)
			{
				itemList = new BattleItemPotion.MileStone[manager.itemList.size];
			}

			if (statusList.Length != manager.statusList.size)
			{
				statusList = new ItemStatus[manager.statusList.size];
			}

			for (int i = manager.itemList.size-1; 0 <= i; --i)
			{
				// A slot left null by a new array gets a fresh MileStone; an existing one is
				// overwritten by its Record.
				BattleItemPotion.MileStone mileStone = itemList[i] ?? new BattleItemPotion.MileStone();
				mileStone.Record(manager.itemList[i]);
				itemList[i] = mileStone;
			}

			for (int i = manager.statusList.size-1; 0 <= i; --i)
			{
				// These are the live ItemStatus references, not copies; Reflect clones them on
				// restore, so the manager never gets the snapshot's own objects back.
				statusList[i] = manager.statusList[i];
			}
		}

		//==============================================================================
		/**
		 * データ反映
		 */
		//==============================================================================
		public void Reflect(BattleItemManager manager)
		{
			// The list gets a copy of the snapshot array and of each ItemStatus, so later changes
			// to statusList leave the snapshot untouched.
			ItemStatus[] copies = new ItemStatus[statusList.Length];
			for (int i = 0; i < statusList.Length; ++i) copies[i] = statusList[i]?.Clone();
			// Buffer and size are set directly, so the list's capacity equals the snapshot length,
			// and a null slot stays null.
			manager.statusList.buffer = copies;
			manager.statusList.size = statusList.Length;
			// The old potions are destroyed and cleared, and are not moved to removeList.
			// Each saved potion is rebuilt through CreateLeaguePotion when its status is a league
			// status, and through CreatePotion otherwise.
			for (int i = manager.itemList.size - 1; i >= 0; i--) manager.itemList[i].Destroy();
			manager.itemList.Clear();

			foreach (var item in itemList)
			{
				var leagueStatus = item.status as LeagueItemStatus;
				var itemPotion = (leagueStatus != null) ? manager.CreateLeaguePotion(leagueStatus) : manager.CreatePotion(item.status);
				// item.Reflect applies the saved potion state onto the fresh potion, which carries
				// the manager's current delegates, before it joins itemList.
				item.Reflect(itemPotion);
				manager.itemList.Add(itemPotion);
			}
		}
	}

	/// <summary>
	/// Status for league potions: CreateLeaguePotion reads the stage count from item.info and
	/// getTot reads item.info.time, so item must be assigned before either; Clone keeps this
	/// subclass.
	/// </summary>
	public class LeagueItemStatus : ItemStatus
	{
		public BattleItemLeagueData.Item item = null;
		public float speed = 0;

		public BattleItemLeagueData.TurnOrTime getTot
		{
			get { return item.info.time; }
		}
	}
}
