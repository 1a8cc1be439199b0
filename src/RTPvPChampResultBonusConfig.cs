/*
 * Names the point and bonus kinds of result bonuses and maps their numeric codes to Japanese
 * labels. The string arrays start with an unselected label at index 0, so the 1-based PointType
 * and BonusType values and the result codes index them directly. Each range dictionary is keyed by
 * the first value of the range its label names; for example, key 11 of attacks_segment labels 11
 * to 12 attacks.
 */
using System.Collections.Generic;


public class RTPvPChampResultBonusConfig {
	// ポイント種類
	public enum PointType : int {
		/// <summary>
		/// Values start at 1 to line up with string_point_type, whose index 0 is the unselected
		/// label.
		/// </summary>
		Tilte = 1,	// 称号ポイント
		Rank = 2,	// ランクポイント
		Gem = 3,	// 忍界コイン
		Exp = 4,	// 経験値
	};
	
	// ボーナス種類
	public enum BonusType : int {
		/// <summary>
		/// Values 1 to 7 line up with entries 1 to 7 of string_bonus_type, so adding a value means
		/// adding a label at the same position.
		/// </summary>
		Base = 1,		// 基礎点
		League_Bonus = 2,	// 所属クラスボーナス
		Attacks_Bonus = 3,	// 連撃ボーナス
		Wins_Bonus = 4,		// 連勝ボーナス
		Turns_Bonus = 5,	// 勝利ターンボーナス
		Enemys_Bonus = 6,	// 対戦相手のクラスボーナス
		Luck_Bonus = 7,		// 運ボーナス

	};
	
	// ポイント種類(略称)
	public static string[] string_point_type = {
		"未選択",
		"忍界ポイント",
		"ランクポイント",
		"忍界コイン",
		"プレイヤー経験値"
	};
	
	// ボーナス種類(略称)
	public static string[] string_bonus_type = {
		"未選択",
		"基本値",
		"所属クラスボーナス",
		"連撃ボーナス",
		"連勝ボーナス",
		"勝利ターンボーナス",
		"対戦相手レベルボーナス",
		"運ボーナス"
	};
	
	// 試合の結果(略称)
	public static string[] string_result_type = {
		"未選択",
		"勝利",
		"敗北",
		"引き分け"
	};
	
	// 試合の結果(3種)
	public static Dictionary<uint, string> result_type_3 = new Dictionary<uint, string>()
	{
		{1, "勝利"},
		{2, "敗北"},
		{3, "引き分け"},
	};
	
	// 試合の結果(2種)
	public static Dictionary<uint, string> result_type_2 = new Dictionary<uint, string>()
	{
		{1, "勝利"},
		{3, "引き分け"},
	};
	
	// 試合の勝敗理由(通常戦の場合)区分名
	public static Dictionary<uint, string> base_segment_title = new Dictionary<uint, string>()
	{
		{1, "通常戦"},
	};
	
	// 試合の勝敗理由(通常戦の場合)
	public static Dictionary<uint, string> base_segment = new Dictionary<uint, string>()
	{
		{1, "通常戦"},
		{2, "ギブアップ"},
		{3, "通信切断"},
	};
	
	// 選手のクラス区分
	public static Dictionary<uint, string> league_segment = new Dictionary<uint, string>()
	{
		{1, "Fクラス"},
		{2, "Eクラス"},
		{3, "Dクラス"},
		{4, "Cクラス"},
		{5, "Bクラス"},
		{6, "Aクラス"},
		{7, "Sクラス"},
	};
	
	// 連撃数の区分
	public static Dictionary<uint, string> attacks_segment = new Dictionary<uint, string>()
	{
		{1, "1〜10連撃"},
		{11, "11〜12連撃"},
		{13, "13〜14連撃"},
		{15, "15〜16連撃"},
		{17, "17〜18連撃"},
		{19, "19〜20連撃"},
		{21, "21〜25連撃"},
		{26, "26〜30連撃"},
		{31, "31〜35連撃"},
		{36, "36〜40連撃"},
		{41, "41〜50連撃"},
		{51, "51〜70連撃"},
	};
	
	// 勝利数の区分
	public static Dictionary<uint, string> wins_segment = new Dictionary<uint, string>()
	{
		{0, "0勝"},
		{1, "1勝"},
		{2, "2勝"},
		{3, "3勝"},
		{4, "4勝"},
		{5, "5勝"},
		{6, "6勝"},
		{7, "7勝"},
		{8, "8勝"},
		{9, "9勝"},
		{10, "10勝"},
		{11, "11〜15勝"},
		{16, "16〜20勝"},
		{21, "21〜25勝"},
		{26, "26〜30勝"},
		{31, "31〜35勝"},
		{36, "36〜40勝"},
		{41, "41〜45勝"},
		{46, "46〜50勝"},
		{51, "51勝以上"},
	};
	
	// 試合時間(ターン数)の区分
	public static Dictionary<uint, string> turns_segment = new Dictionary<uint, string>()
	{
		{1, "1〜4ターン"},
		{5, "5〜9ターン"},
		{10, "10〜14ターン"},
		{15, "15〜19ターン"},
		{20, "20ターン以上"},
	};
	
	// 選手のクラス差の区分
	public static Dictionary<uint, string> enemys_segment = new Dictionary<uint, string>()
	{
		{0, "同じレベル以下"},
		{1, "1つ上のレベル"},
		{2, "2つ上のレベル"},
		{3, "3つ上のレベル"},
		{4, "4つ上のレベル"},
		{5, "5つ上のレベル"},
		{6, "6つ上のレベル"},
		{7, "7つ上のレベル"},
		{8, "8つ上のレベル"},
		{9, "9つ上のレベル"},
		{10, "10つ上のレベル"},
	};
		
	// ランダムなボーナス区分名
	public static Dictionary<uint, string> luck_segment = new Dictionary<uint, string>()
	{
		{1, "運ボーナス"},
	};
}
