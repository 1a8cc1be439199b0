using System;
using UnityEngine;

[Serializable]
public class CommonSkillConfig
{
	/// <summary>
	/// 効果タイプ
	/// </summary>
	public enum EffectType : int
	{
		HpUp = 0,          // HP上昇値
		HpPlusUp,          // HP倍率
		AtkUp,             // 攻撃力上昇値
		AtkPlusUp,         // 攻撃力倍率
		ChakraMapMoves,    // チャクラマス移動確率
		Avoidance,         // 回避率(1～100)
		Immune,            // 無効化
		AtkRange,          // 攻撃範囲
		DiseaseRate,       // 状態異常効果時間
		/// <summary>
		/// Values for this effect are divided per auto skill, so the smaller value is the one to
		/// set.
		/// </summary>
		ChakraUp,          // チャクラ値の上昇率(オートスキル事に除算されるので、結果的に同じ値を設定する場合は小さい方を設定する)
		AttrDamageCut,     // 指定属性からのダメージ量を減少させる
		ComboRate,         // コンボ数増加確率
		StartChakra,       // オートスキルで所有
		AffDamageUp,       // 指定の「陣営」に対してダメージ量を増加させる
	}

	/// <summary>
	/// 効果ごとに参照する効果値の列挙数
	/// </summary>
	public static readonly int[] EffectNum = {
		1,	// HpUp = 0,
		1,	// HpPlusUp,
		1,	// AtkUp,
		1,	// AtkPlusUp,
		1,	// ChakraMapMoves,
		1,	// Avoidance,
		1,	// Immune,
		1,	// AtkRange,
		1,  // DiseaseRate,
		1,  // ChakraUp,
		2,  // AttrDamageCut,
		1,  // ComboRate,
		1, 	// StartChakra,
		2,  // AffDamageUp,
	};
	
	/// <summary>
	/// 無効化の種類
	/// </summary>
	public enum ImmuneType : int
	{
		DownAtk = 0,	// 攻撃力低下
		SlipDamage,		// ダメージ効果
		NotHealHp,		// HP回復無効
		NotAction,		// 行動不可(硬直不可)
		NotSkill,		// スキル攻撃不可
		NotChange,		// 交代不可
		NotHealChakra,	// チャクラ回復無効
	}

	/// <summary>
	/// 条件
	/// </summary>
	public enum LimitedType : int
	{
		/// <summary>
		/// Starts at 1, so a stored 0 matches no named condition.
		/// </summary>
		And = 1,
		Or,
		Not,
	}

	/// <summary>
	/// 条件の種類
	/// </summary>
	public enum StateType : int
	{
		/// <summary>
		/// Starts at 1; ConnectSkill defaults stateType to Range.
		/// </summary>
		Range = 1,
		Attribute,
		Affiliation,
		Rarity
	}

	/// <summary>
	/// 条件ごとリストの最大数
	/// </summary>
	public static readonly int StateParamListMax = 5;
	
	/// <summary>
	/// 制限値ごとリストの最大数
	/// </summary>
	public static readonly int LimitedListMax = 1;
}

/// <summary>
/// common window base.
/// ・上部にオプションボタンが無い共通スキルウインドウ.
/// ・<see cref="CommonDialogBase.container"/> の <see cref="ContainerCollections.Common.SkillDetail"/>をクリアすれば良い.
/// </summary>
public class CommonWindowBase : CommonDialogBase
{
	/// <summary>
	/// スキル倍率表示に
	/// 上部に"スキル"と書いてある黒い板のついたコンテナ.
	/// </summary>
	public GameObject titleBox;
}
