/*
 * Describes the bosses in a boss battle. Each BossList entry holds a boss id, HP percentage
 * thresholds, an enabled flag and one BossBoost. BossListData owns the list of entries and clones
 * it entry by entry. BossListAsset is a MonoBehaviour that wraps one BossListData and supplies the
 * fixed prefab and binary paths. BossBoost sorts its boost types into turn-based and other kinds,
 * and turns sets of immune types into bitmasks.
 */
using System;
using System.Collections.Generic;

#region BossListData

/// <summary>
/// ボブブースト情報.
/// </summary>
[Serializable]
public class BossBoost
{
	/// <summary>
	/// ブーストタイプ.
	/// </summary>
	public BoostType boostType;
	public int boostParam1;
	public int boostParam2;
	public int boostParam3;
	public int boostParam4;
	/// <summary>
	/// Starts at -1 rather than 0.
	/// </summary>
	public int boostTurn = -1;

	/// <summary>
	/// Boostの種類
	/// </summary>
	public enum BoostType
	{
		NoUseChakra = 0,
		HealHp,
		ImmuneDebuff,
		DoubleHealChakra,
		MultiplyDamage,
		Barrier,
		FullHeal,
		FullChakra,
	}

	/// <summary>
	/// 無効にする状態異常の種類
	/// </summary>
	public enum ImmuneType
	{
		/// <summary>
		/// Each value is a bit position for GetImmuneMask: DownAtk is bit 0 (mask 1) and
		/// RestrictArea is bit 11 (mask 2048).
		/// </summary>
		DownAtk = 0,
		SlipDamage,
		NotHealHp,
		NotAction,
		NotSkill,
		NotChange,
		NotHealChakra,
		Decelerator,
		Disadvantage,
		Undead,
		RestrictAttack,
		RestrictArea,
	}

	/// <summary>
	/// Boostの種類のユーティリティー.
	/// </summary>
	public static class Utility
	{
		public static readonly string[] ImmuneLangIds = new string[]
		{
			"common_name_409",
			"common_name_410",
			"common_name_411",
			"common_name_412",
			"common_name_413",
			"common_name_414",
			"common_name_415",
			"common_name_743",
			string.Empty,
		};
	}
	public BossBoost()
	{
	}

	/// <summary>
	/// ブースト発生をターン発生で定義しているかどうかを返す
	/// </summary>
	public bool IsBoostTypeAtTurn()
	{
		// The first five boost types return true. Barrier, FullHeal, FullChakra and any value
		// outside the enum reach default and return false.
		switch( boostType )
		{
		case BoostType.NoUseChakra:
		case BoostType.HealHp:
		case BoostType.ImmuneDebuff:
		case BoostType.DoubleHealChakra:
		case BoostType.MultiplyDamage:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// 状態異常無効のビットマスクを返し足す.
	/// </summary>
	public static int GetImmuneMask( params ImmuneType[] types )
	{
		// Example: GetImmuneMask(NotAction, NotSkill) gives (1 << 3) | (1 << 4) = 8 | 16 = 24.
		// Repeated types leave the result unchanged because of the OR, and no arguments give 0.
		int result = 0;
		foreach( var immuneType in types )
		{
			result |= ( 1 << (int)immuneType );
		}
		return result;
	}

	public BossBoost Clone()
	{
		// All fields are value types, so the clone is independent of the original.
		BossBoost clone = ( BossBoost )this.MemberwiseClone();

		return clone;
	}
}

/// <summary>
/// ボス情報.
/// </summary>
[Serializable]
public class BossList
{
	/// <summary>
	/// 発現する強敵ID
	/// </summary>
	public int bossId;

	/// <summary>
	/// ブーストが有効かがどっか
	/// </summary>
	public bool boostEnabled = false;

	/// <summary>
	/// 危険度 警戒
	/// </summary>
	public int warningHpRate = 50;

	/// <summary>
	/// 危険度 危険
	/// </summary>
	public int dangerHpRate = 20;

	/// <summary>
	/// ブースト情報
	/// </summary>
	public BossBoost boost = new BossBoost();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BossList()
	{
	}

	public BossList Clone()
	{
		// MemberwiseClone copies the boost reference, so the clone and the original share one
		// BossBoost object.
		BossList clone = ( BossList )this.MemberwiseClone();

		return clone;
	}
}

/// <summary>
/// ボスリストデータ
/// </summary>
[Serializable]
public class BossListData
{
	/// <summary>
	/// ボスデータの構成データリスト
	/// </summary>
	public List<BossList> bosses = new List<BossList>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BossListData()
	{
	}

	public BossListData Clone()
	{
		// Builds a new list and clones each entry, so adding or removing entries does not touch
		// the source. Because BossList.Clone shares boosts, each cloned entry still refers to the
		// original boost.
		BossListData clone = new BossListData();
		clone.bosses = new List<BossList>();
		foreach( BossList list in bosses )
		{
			clone.bosses.Add( list.Clone() );
		}
		return clone;
	}
}

#endregion

#region BossListAsset

[Serializable]
public class BossListAsset : UnityEngine.MonoBehaviour
{
	public BossListData	bld	= new BossListData();

	#region AssetPath

	/// <summary>
	/// アセットへのパスを返す
	/// </summary>
	public static string GetAssetPath()
	{
		// Gives "Assets/SourceResources/BossBattle/BossList.prefab"; GetAssetName already includes
		// the extension.
		return GetAssetDir() + GetAssetName();
	}

	/// <summary>
	/// アセットのディレクトリを返す
	/// </summary>
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/BossBattle/";
	}

	/// <summary>
	/// アセット名を返す
	/// </summary>
	public static string GetAssetName()
	{
		return "BossList.prefab";
	}

	#endregion

	#region BinPath

	/// <summary>
	/// バイナリアセットを保存するファイルのパスを返す
	/// </summary>
	public static string GetBinSavePath()
	{
		// Gives "Assets/ImportAssets/BossBattleBin/BossList.bytes".
		return GetBinDir() + GetBinName();
	}

	/// <summary>
	/// バイナリアセットのあるディレクトリを返す
	/// </summary>
	public static string GetBinDir()
	{
		return "Assets/ImportAssets/BossBattleBin/";
	}

	/// <summary>
	/// バイナリアセットのファイル名を返す
	/// </summary>
	public static string GetBinName()
	{
		return "BossList.bytes";
	}

	#endregion
}

#endregion
