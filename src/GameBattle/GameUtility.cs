/*
 * Holds the battle scene's shared constants, lazily translated label handles and static helpers
 * that game code calls without creating any object. DefaultSetting must run before most helpers
 * are used, because it loads the player parameter values, fills the 121-cell grid that
 * GradeSearchPoint scores, and binds every label property to a language id. GlobalUpdate is meant
 * to run once per frame to drive the pulsing alpha of the target and select colors. The range
 * helpers all read a CircleData the same way (type, width, param, circleAngle and an offset), and
 * use it to build meshes, run hit tests, filter units, score the best aim point and pick random
 * points. The nested types add copy and serialization support, lazy string and shader-id lookup,
 * eased interpolation, and the IModuleAccessor view of a unit that the target selectors work on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameBattle
{
	// Battleで使用する共通処理などを行う便利クラス
	public static partial class GameUtility
	{
		// 下画面キャラ比率
		public const float cUnderFrameScale = 0.64f;

		// 攻撃判定終了時刻
		public const float cAtkMoveEndT = 0.45f;
		// この距離以下なら何もしない
		public const float cAtkTeleportNear = 200f;

		/// <summary>
		/// Squared so callers can compare it with a sqrMagnitude and skip the square root: 200 ×
		/// 200 = 40000.
		/// </summary>
		public const float cAtkTeleportNearPow = cAtkTeleportNear * cAtkTeleportNear;
		// Globalオーダー順
		public const int cMapGimmickBackOffsetQueue = -1;

		public const int cGimmickOffsetQueue = 1;

		public const int cShadowOffsetQueue = 2;

		public const int cBackUnitOffsetQueue = 350;
		public const int cLabelDamageFrame = 60;

		public const int cLabelUniqueDamageFrame = 90;

		public const int cLabelCriticalDamageFrame = 60;

		public const int cLabelHealFrame = 60;

		public const int cLabelMissFrame = 60;

		public const int cLabelRiseFrame = 60;

		public const int cLabelComboFrame = 360;

		public const int cLabelHitsFrame = 60;

		public const float cLabelDamageRandomLength = 30.0f;

		public const float cLabelDamageUp = 50.0f;

		public const float cLabelDamageOffsetRange = 100.0f;

		public const float cLabelCriticalDamageUp = 50.0f;

		public const float cLabelHealUp = 50.0f;

		public const float cLabelMissUp = 100.0f;

		public const float cLabelComboPositionX = -250f;

		public const float cLabelComboPositionY = 520f;

		public const float cLabelHitsPositionX = 250f;

		public const float cLabelHitsPositionY = 470f;

		public const float cSpriteHitsPositionX = 254.0f;

		public const float cSpriteHitsPositionY = 445.0f;

		public const float cLabelStatusScale = 0.6f;

		public const float cItemMapConvertX = 1.171875f;

		public const float cItemMapConvertY = 1.640625f;

		public const float cFinishTimeScale = 0.2f;

		public const float cHoldStartTime = 0.3f;

		public const float cActionSelectTime = 0.5f;

		public const int cBuddyMember = 3;

		/// <summary>
		/// Evaluates to 0.03125.
		/// </summary>
		public const float cCriticalBase = 2f / 64f;

		public const float cSubAttributeMulti = 0.3f;

		public const float cPolyLineWidth = 16f;

		public const float cTouchThreShold = 30f;

		/// <summary>
		/// Squared touch threshold, 30 × 30 = 900, for comparing with squared distances.
		/// </summary>
		public const float cTouchThreSholdPow = cTouchThreShold * cTouchThreShold;

		public const int cMultiWarningTouchTime = 10;

		public const int cPvPWarningTurn = 3;

		public const float cCameraFarScale = 1.25f;

		public const float cCameraNearScale = 0.5f;

		public const float cChainEmitWait = 0.4f;

		public const float cChainWait = 0.045f;
		// Frieldレベル差最大上限値
		public const int cFieldLevel = 5;

		// Fiend発達スキル成立確率獲得のレベル差ペナルティ
		public const int cFieldLevelDonwPercent = 10;

		// Frield差貫通スケール
		public const float cFieldLevelScale = 0.2f;

		// 他1体の性能が反映される率(50なら25%ずつ、重複すると対象分注入)
		public const float cFieldBlendSkill = 0.3f;

		// ボーン取得情報
		private const long cMotionTypeOffset = 1000000000L;    // モーション情報の置き場
		/// <summary>
		/// GetUnitMotionId packs motion type, bone type and motion number into one long with these
		/// steps; GetGimmickEffectId packs folder and id with the two gimmick steps below.
		/// </summary>
		private const long cBoneTypeOffset = 100000L;          // ボーン情報の置き場
		private const long cMotionOffset = 1L;                 // モーション情報の置き場
		private const int cGimmickIdOffset = 1;                // ギミック情報の置き場
		private const int cGimmickFolderOffset = 1000;         // ギミックフォルダ情報の置き場
		private const int cGradeWidth = 10;
		private const int cGradeHeight = 10;
		private const float cInvGradeW = 1.0f / cGradeWidth; // 0.1f
		private const float cInvGradeH = 1.0f / cGradeHeight;
		private const int cGradeBaseEqual = 1000;

		// タッチ半径
		public const float cTouchRadius = 60f;

		// タッチ位置調整上
		public const float cTouchUpY = 55f;
		/// <summary>
		/// Squared touch radius (60 × 60 = 3600); GetTouchTarget compares squared offsets against
		/// it.
		/// </summary>
		public const float cTouchSqrtRadius = cTouchRadius * cTouchRadius;
		/// <summary>
		/// GetTouchTarget multiplies the vertical offset by this before the radius test, so the
		/// touch area is an ellipse: 60 units across in x but about 60 / 0.5909 ≈ 101.5 units in y.
		/// </summary>
		public const float cTouchYMultiScale = 0.59090906f;

		public const float cTurnAddTimeInv = 2f;
		public const float cAttackAddSpeed = 0.5f;
		public const float cAttackEndEffectWait = 0.3f;
		public const float cComboChakraPlateScale = 1.05f;
		public const float cFieldYDepth = 100f;
		public const float cTwiceDamageScale = 1f;
		public const float cNormalDamageScale = 0.9f;
		public const float cReliefDamageScale = 0.8f;
		public const float cCriticalStartScale = 3f;
		public const float cCriticalInScale = 0.8f;
		public const float cCriticalTwiceScale = 0.9f;
		public const float cCriticalReliefScale = 0.7f;
		public const float cCriticalYOffset = 70f;
		public const int cCircleRangeOffset = -20;
		public const int cBlockRangeOffset = -70;
		public const int cCrossRangeOffset = -30;
		public const int cCrossWidthOffset = -40;
		public const int cCollisionMarginSpace = 30;
		public const float cMarkerFloorHeight = 35f;
		public const float cMarkerUnitHeight = 80f;
		public const float cMarkerItemHeight = 55f;
		public const float cAtkCameraFollowW = 130f;
		public const int cFollowFontSize = 28;
		/// <summary>
		/// GlobalUpdate advances its timer by deltaTime × 2.5 and wraps at 1, so one pulse cycle
		/// lasts 0.4 seconds.
		/// </summary>
		private const float cLoopTimeInv = 2.5f;

		/// <summary>
		/// This property and the ones below are written only in DefaultSetting, so until it runs
		/// they read as 0 or false.
		/// </summary>
		public static int SpecialChainHit { get; private set; }

		public static float CriticalUp { get; private set; }

		public static float BuildUpLimit { get; private set; }

		public static float MapRootY { get; private set; }

		public static float PointMarkerTime { get; private set; }

		public static float StampViewInv { get; private set; }

		public static bool isSendMarker { get; private set; }

		public static bool isFollowPlayer { get; private set; }

		public static bool isFollowEnemy { get; private set; }

		/// <summary>
		/// Scratch list of 11 × 11 candidate cells for GradeSearchPoint; DefaultSetting refills it
		/// with 121 entries, and GradeSearchPoint indexes it directly, so calling that search
		/// before DefaultSetting goes past the end of the list.
		/// </summary>
		static private List<GradeData> gradeList = new List<GradeData>();

		// ====================================================================
		// スキル要因バフコメント

		public static Vector3 SkillMotionBack { get; private set; }

		// 攻防変化 (攻撃力アップ)
		public static LngString AtkUpLabel { get; private set; }

		// 攻防変化 (防御のブレーキ)
		public static LngString ProtectLabel { get; private set; }

		// 攻防変化 (防御ブレーキ)
		public static LngString BarrierLabel { get; private set; }

		// 攻防変化 (攻撃力ブレーキ)
		public static LngString ScapeGoatLabel { get; private set; }

		// 攻防変化 (属性効果変更)
		public static LngString CircleChangeLabel { get; private set; }
		// スキル要因バフコメント 頭
		// ====================================================================

		// ====================================================================
		// レジスト

		// レジスト (攻撃力ブレーキ無効)
		public static LngString ResAtkDownLabel { get; private set; }

		// レジスト (スリップ無効)
		public static LngString ResSlipLabel { get; private set; }

		// レジスト (回復グリップ無効)
		public static LngString ResHealBindLabel { get; private set; }

		// レジスト (絆無効)
		public static LngString ResBindLabel { get; private set; }

		// レジスト (技グリップ無効)
		public static LngString ResSkillBindLabel { get; private set; }

		// レジスト (変更グリップ無効)
		public static LngString ResChangeBindLabel { get; private set; }

		// レジスト (チャクラグリップ無効)
		public static LngString ResChakraBindLabel { get; private set; }

		// レジスト (スピードブレーキ無効)
		public static LngString ResSpeedDownLabel { get; private set; }

		// レジスト (回復反転無効)
		public static LngString ResInvertHealLabel { get; private set; }

		// レジスト(攻撃制限無効)
		public static LngString ResRestrictAttackLabel { get; private set; }
		// レジスト 頭
		// ====================================================================

		////////// 状態異常コメント

		// ====================================================================
		// 状態異常

		// 状態異常 (攻撃力ブレーキ)
		public static LngString AtkDownLabel { get; private set; }

		// 状態異常 (スリップ)
		public static LngString SlipLabel { get; private set; }

		// 状態異常 (回復グリップ)
		public static LngString HealBindLabel { get; private set; }

		// 状態異常 (絆)
		public static LngString BindLabel { get; private set; }

		// 状態異常 (技グリップ)
		public static LngString SkillBindLabel { get; private set; }

		// 状態異常 (変更グリップ)
		public static LngString ChangeBindLabel { get; private set; }

		// 状態異常 (チャクラグリップ)
		public static LngString ChakraBindLabel { get; private set; }

		// (スピードアップ)
		public static LngString SpeedUpLabel { get; private set; }

		// (スピードダウン)
		public static LngString SpeedDownLabel { get; private set; }

		// (ターン回復狂化)
		public static LngString TurnHealLabel { get; private set; }
		// 状態異常
		// ====================================================================
		////////// 状態異常コメント 頭

		// ====================================================================
		// 吸収自パラメーター (攻撃力無効)
		public static LngString InvalidateAtkLabel { get; private set; }

		// ====================================================================
		// 吸収自パラメーター (秘技無効)
		public static LngString InvalidateSklScrtLabel { get; private set; }

		// ====================================================================
		// カウンター (救済カウンター)
		public static LngString ReliefLabel { get; private set; }
		// カウンター (救済カウンター) 頭

		////////// 属性コメント

		// ====================================================================
		// 属性

		// (属性アップ)
		public static LngString AdvantageUpLabel { get; private set; }

		// (属性ダウン)
		public static LngString DisadvantageUpLabel { get; private set; }
		// 属性 頭
		// ====================================================================

		// ====================================================================
		// 相克スキル要因やられ

		// (強火)
		public static LngString AttrKiller1Label { get; private set; }

		// (激流)
		public static LngString AttrKiller2Label { get; private set; }

		// (乱芯)
		public static LngString AttrKiller3Label { get; private set; }

		// (遊離)
		public static LngString AttrKiller4Label { get; private set; }

		// (白明)
		public static LngString AttrKiller5Label { get; private set; }

		// (属性変更)
		public static LngString ChangeAttributeLabel { get; private set; }

		// (回復反転)
		public static LngString InvertHealLabel { get; private set; }

		// (攻撃制限)
		public static LngString RestrictAttackLabel { get; private set; }

		// (攻撃制限場所)
		public static LngString RestrictAreaLabel { get; private set; }
		// 相克スキル要因やられ 頭
		// ====================================================================

		// ====================================================================
		// 特殊攻撃ダメージ (クリティカル発生率アップ)
		public static LngString CriticalRiseLabel { get; private set; }

		// ====================================================================
		// 特殊攻撃ダメージ (クリティカル追加ダメージ)
		public static LngString CriticalDamageLabel { get; private set; }
		// 相性 特殊攻撃ダメージ 頭

		// ====================================================================
		// (効果なし)
		public static LngString IneffLabel { get; private set; }

		// (逆方向判定)
		public static LngString LineBackLabel { get; private set; }
		// 相性関連 頭

		// ====================================================================
		// 行動不可確認
		public static LngString HelpBind { get; private set; }

		// スキルチャクラ不足確認
		public static LngString HelpSkillLack { get; private set; }

		// スキル行動不可確認
		public static LngString HelpSkillBind { get; private set; }

		// 変更行動不可確認
		public static LngString HelpChangeBind { get; private set; }

		// 単体選択
		public static LngString HelpSingleTarget { get; private set; }

		// 対戦選択
		public static LngString HelpMultiPlayer { get; private set; }

		// 対戦選択中
		public static LngString HelpConnectWait { get; private set; }

		// 画面をタップして進む
		public static LngString HelpNextTap { get; private set; }

		// 救済カウンター解説
		public static LngString HelpExCounter { get; private set; }

		// 絆使用時
		public static LngString HelpBindOperator { get; private set; }

		// 攻撃制限解説
		public static LngString HelpRestrictAttack { get; private set; }
		// ヘルプ解説メッセージ関連 頭

		// ====================================================================
		// AIレベル1名称
		public static LngString AIName1 { get; private set; }

		// AIレベル2名称
		public static LngString AIName2 { get; private set; }

		// AIレベル3名称
		public static LngString AIName3 { get; private set; }

		// AIレベル4名称
		public static LngString AIName4 { get; private set; }

		// AIレベル5名称
		public static LngString AIName5 { get; private set; }

		// AIレベル6名称
		public static LngString AIName6 { get; private set; }

		// AIレベル7名称
		public static LngString AIName7 { get; private set; }

		// AIレベル8名称
		public static LngString AIName8 { get; private set; }

		// AIレベル9名称
		public static LngString AIName9 { get; private set; }

		// AIレベル10名称
		public static LngString AIName10 { get; private set; }

		// AIレベル11名称
		public static LngString AIName11 { get; private set; }

		// AIレベル12名称
		public static LngString AIName12 { get; private set; }
		// [AIパターン名称] 頭
		// ====================================================================


		// 切断メッセージ
		public static LngString DisconnectUser { get; private set; }

		// ====================================================================
		// システム文章(ギミック名) ポイズン
		public static LngString GimmickLabel_Poison { get; private set; }

		// システム文章(ギミック名) チャクラDMG
		public static LngString GimmickLabel_ChakraDmg { get; private set; }

		// システム文章(ギミック名) 技ブレーキ
		public static LngString GimmickLabel_ChangeBind { get; private set; }

		// システム文章(ギミック名) 行動不能
		public static LngString GimmickLabel_Bind { get; private set; }

		// システム文章(ギミック名) 通常ダメージ
		public static LngString GimmickLabel_Damage { get; private set; }

		// システム文章(ギミック名) 通常回復
		public static LngString GimmickLabel_Heal { get; private set; }

		// システム文章(ギミック名) 属性変更
		public static LngString GimmickLabel_AttrBoost { get; private set; }

		// システム文章(ギミック名) 行動不能
		public static LngString GimmickLabel_Invalid { get; private set; }

		// システム文章(ギミック名) バリア付与
		public static LngString GimmickLabel_Barrier { get; private set; }

		// システム文章(ギミック名) 身代わり
		public static LngString GimmickLabel_ScapeGoat { get; private set; }

		// システム文章(ギミック名) チャクラ回復
		public static LngString GimmickLabel_ChakraHeal { get; private set; }

		// システム文章(ギミック名) デバフ解除
		public static LngString GimmickLabel_ResetDebuff { get; private set; }

		// システム文章(ギミック名) ランダムバフ
		public static LngString GimmickLabel_RandomBuff { get; private set; }

		// システム文章(ギミック名) ランダムデバフ
		public static LngString GimmickLabel_RandomDeBuff { get; private set; }
		// システム文章 頭
		// ====================================================================

		// ====================================================================
		// ヘルプ関連

		// 吹き飛ばし確率
		public static LngString BlowProbLabel { get; private set; }

		// 引き寄せ
		public static LngString FollowLabel { get; private set; }

		// 吹き飛ばし無効
		public static LngString BlowInvalidLabel { get; private set; }

		// 引き寄せ無効
		public static LngString FollowInvalidLabel { get; private set; }
		// ヘルプ関連 頭
		// ====================================================================

		// 属性名称
		public static LngString[] AttrLabels { get; private set; }

		// バックアップ場所
		public static readonly Vector3 BackPosition = Vector3.right * 20000f;

		public static readonly Vector2 cMapGridOffset = new Vector2(37.5f, 52.5f);
		// マップ展開時のオフセット
		public static readonly Vector2 cMapDeployOffset = new Vector2(0.0f, 0.0f);
		// ターゲットカーソルの中心位置
		public static readonly Vector2 cCenterOffset = new Vector2(0f, -80f);

		// タッチ時の上
		public static readonly Vector2 cTouchUpOffset = new Vector2(0f, -55f);
		// HPバーの表示オフセット(対象の中心から)
		public static readonly Vector3 cHpBarViewOffset = new Vector3(0f, -10f, 0f);
		// ターン表示オフセット(対象の中心から)
		public static readonly Vector3 cTurnLabelViewOffset = new Vector3(40f, -10f, 0f);
		// 上背景位置合わせ
		public static readonly Vector2 cTopPositionOffset = new Vector2(0f, 100f);
		// メニューシフトスペース
		public static readonly Vector3 cMenuShiftSpace = new Vector3(142f, 0f, 0f);

		// スタンプ表示
		public static readonly Vector3 cStampSpriteOffset = new Vector3(0, 54f, 0);
		// ピンク
		public static readonly Color cPink = new Color32(255, 192, 203, 255);
		// ライトシアン水色
		public static readonly Color cLightCyan = new Color32(224, 255, 255, 255);
		// ダークシアン濃い水色
		public static readonly Color cDarkCyan = new Color32(0, 139, 139, 255);
		// ペールターコイズ薄い青緑
		public static readonly Color cPaleTurquoise = new Color32(175, 238, 238, 255);
		// ペール緑薄い緑
		public static readonly Color cPaleGreen = new Color32(152, 251, 152, 255);
		// スカイブルー薄い青
		public static readonly Color cSkyBlue = new Color32(135, 206, 235, 255);
		// 蒼色
		public static readonly Color cRoyalBlue = new Color32(65, 105, 225, 255);
		public static readonly Color cAliceBlue = new Color32(240, 248, 255, 255);
		public static readonly Color cLightBlue = new Color32(173, 216, 230, 255);
		public static readonly Color cPurple = new Color32(128, 0, 128, 255);
		// 金色
		public static readonly Color cGold = new Color32(255, 215, 0, 255);

		// オレンジ
		public static readonly Color cOrange = new Color32(255, 165, 0, 255);

		// クリア緑
		public static readonly Color cClearGreen = new Color32(138, 255, 164, 255);

		public static readonly Color cBeige = new Color32(244, 236, 199, 255);

		public static readonly Color cLightGray = new Color32(204, 204, 204, 255);

		//α白
		public static readonly Color cTranslucent = new Color(1, 1, 1, 0.25f);

		public static readonly Color cClearWhite = new Color(1, 1, 1, 0);

		public static readonly Color cHalfClear = new Color(1, 1, 1, 0.5f);

		public static readonly Color cBlindColor = new Color(0.3f, 0.3f, 0.3f);

		public static readonly Color cTwiceColor = new Color32(255, 252, 11, 255);

		public static readonly Color cReliefColor = new Color32(72, 247, 255, 255);

		public static readonly Color cDamageTColor = new Color32(255, 64, 0, 255);

		public static readonly Color cDamageNColor = new Color32(255, 255, 255, 255);

		public static readonly Color cDamageRColor = new Color32(19, 146, 244, 255);

		public static readonly Color CSlipColor = new Color32(157, 50, 191, 255);

		public static readonly Color cInvalidColor = new Color32(238, 238, 238, 255);

		public static readonly Color cInvalidOutline = new Color32(0, 102, 102, 255);

		public static readonly Color cFollowOutline = new Color32(255, 238, 0, 255);

		public static readonly Color cFollowColor = new Color32(51, 17, 17, 255);

		public static readonly Color DefeatColor = new Color32(0, 147, 201, 255);

		/// <summary>
		/// When true, GetRangePolygon negates the x offset of the range mesh so it is drawn
		/// mirrored.
		/// </summary>
		public static bool mirrorWorld = false;

		public static readonly Color[] cAttrColors = new Color[]
		{
			new Color32(255, 11, 11, 255), new Color32(49, 255, 11, 255), new Color32(11, 150, 255, 255), new Color32(255, 252, 11, 255), new Color32(206, 11, 255, 255)
		};

		public static readonly Vector3 cTwiceHitScale = Vector3.one * 1.3f;

		public static readonly Vector3 cReliefHitScale = Vector3.one * 0.8f;

		/// <summary>
		/// Starts at 1 so AttributeConflict gives neutral multipliers until DefaultSetting loads
		/// the real values from the player parameters.
		/// </summary>
		private static float AttrTwice = 1.0f;

		private static float AttrAlleviate = 1.0f;

		/// <summary>
		/// Packs the three parts as type × 1,000,000,000 + bone × 100,000 + id. Each part is
		/// clamped so it cannot spill into the next: the bone part tops out at 9999 × 100000 =
		/// 999,900,000. Example: Attack (1), bone 25, id 7 gives 1,000,000,000 + 2,500,000 + 7 =
		/// 1,002,500,007.
		/// </summary>
		public static long GetUnitMotionId(MotionType motionType, int boneType, int id)
		{
			return (Mathf.Clamp((int)motionType, 0, 9) * cMotionTypeOffset) +
				(Mathf.Clamp(boneType, 0, 9999) * cBoneTypeOffset) +
				(Mathf.Clamp(id, 0, 99999) * cMotionOffset);
		}

		/// <summary>
		/// Packs folder × 1000 + id, with id clamped to 0..999 so it stays in the low three digits;
		/// folder 12, id 34 gives 12034.
		/// </summary>
		public static int GetGimmickEffectId(int folderId, int id)
		{
			return (Mathf.Clamp(folderId, 0, 9999) * cGimmickFolderOffset) +
				(Mathf.Clamp(id, 0, 999) * cGimmickIdOffset);
		}

		/// <summary>
		/// Shared phase of the color pulse, kept in [0, 1) by GlobalUpdate.
		/// </summary>
		private static float updateColorTimer = 0;

		private static Color targetColor = Color.white;

		/// <summary>
		/// Read-only view of the pulsing target color; only the alpha changes, between 0 and 0.5.
		/// </summary>
		public static Color updateTargetColor
		{
			get { return targetColor; }
		}

		private static Color selectColor = Color.white;

		public static Color updateSelectColor
		{
			get { return selectColor; }
		}

		/// <summary>
		/// Call once per frame: both colors are derived from the same timer, so a second call in a
		/// frame speeds up the pulse.
		/// </summary>
		public static void GlobalUpdate()
		{
			// Mathf.Repeat wraps the phase into [0, 1), so the timer never grows without bound
			// however long the battle runs.
			updateColorTimer = Mathf.Repeat(updateColorTimer + Time.deltaTime * cLoopTimeInv, 1);
			// EaseCircle goes 0 → 1 → 0 over one phase, so the alpha peaks at 0.5 halfway through
			// each 0.4 s cycle.
			targetColor.a = EaseCircle(updateColorTimer) * 0.5f;
			// Doubling the phase gives the select color two pulses in the time the target color
			// takes for one.
			selectColor.a = EaseCircle(updateColorTimer * 2) * 0.5f;
		}


		/// <summary>
		/// Loads the battle tuning values from ExternalData's player parameters and binds every
		/// label property to its language id. Run it before battle helpers read these properties,
		/// before GradeSearchPoint and before any AttributeConflict call that should use loaded
		/// multipliers. Running it again resets the grade grid and rebinds labels to fresh
		/// LngString objects, so any cached translations are dropped.
		/// </summary>
		public static void DefaultSetting()
		{
			ExternalData ex = SingleObject<ExternalData>.instance;
			PlayerParamInfo pinfo = SingleObject<ExternalData>.instance.playerParamInfo;

			AttrTwice = pinfo.attrTwice;
			AttrAlleviate = pinfo.attrAlleviate;
			SpecialChainHit = pinfo.comboChakraLine;
			BuildUpLimit     = pinfo.BuildUpLimit;
			CriticalUp = pinfo.criticalRate;
			SkillMotionBack = Vector3.right * pinfo.skillMotionBack;
			// Half of the vertical space left between the virtual screen and the map field, scaled
			// by cCameraFarScale; for example a virtual height of 1136 and a field height of 736
			// give (400 × 0.5) × 1.25 = 250.
			MapRootY = ((SystemConfig.virtualScreenHeight - GameManager.instance.container.mapFieldHeight) * 0.5f) * cCameraFarScale;
			PointMarkerTime = pinfo.pointMarkerTime;
			// The divisor is floored at 0.01, so a stamp time of 0 or less gives 100 instead of a
			// division by zero.
			StampViewInv = 1f / Mathf.Max(0.01f, pinfo.stampTime);
			isSendMarker = pinfo.isSendMarker;
			isFollowPlayer = pinfo.isFollowPlayer;
			isFollowEnemy = pinfo.isFollowEnemy;

			// Clears and rebuilds the 121 cells (11 × 11) that GradeSearchPoint reuses on every
			// search instead of allocating new ones.
			gradeList.Clear();
			for (int i = 121; 0 < i; i--)
			{
				gradeList.Add(new GradeData());
			}
			// ====================================================================
			// スキル要因バフコメント 頭

			// 攻防変化 (攻撃力アップ)
			AtkUpLabel = "common_name_406";
			// 攻防変化 (防御上昇)
			ProtectLabel = "common_name_407";
			// 攻防変化 (防御ブレーキ)
			BarrierLabel = "common_name_408";
			// 攻防変化状態異常 (攻撃力ブレーキ)
			ScapeGoatLabel = "ability_name_8";
			// 攻防変化無効
			CircleChangeLabel = "ability_name_97";

			// スキル要因バフコメント 頭
			// ====================================================================

			// ====================================================================
			// レジスト 頭

			// レジスト (攻撃力ブレーキ無効)
			ResAtkDownLabel = "ability_name_30";
			// レジスト (スリップ無効)
			ResSlipLabel = "ability_name_31";
			// レジスト (回復グリップ無効)
			ResHealBindLabel = "ability_name_32";
			// レジスト (絆無効)
			ResBindLabel = "ability_name_33";
			// レジスト (技グリップ)
			ResSkillBindLabel = "ability_name_34";
			// レジスト (変更グリップ)
			ResChangeBindLabel = "ability_name_35";
			// レジスト (チャクラグリップ)
			ResChakraBindLabel = "ability_name_36";
			// レジスト (スピードブレーキ)
			ResSpeedDownLabel = "ability_name_144";
			// レジスト 頭
			// ====================================================================


			////////// 状態異常コメント

			// ====================================================================
			// 状態異常

			// 状態異常 (攻撃力ブレーキ)
			AtkDownLabel = "common_name_409";
			// 状態異常 (スリップ)
			SlipLabel = "common_name_410";
			// 状態異常 (回復グリップ)
			HealBindLabel = "common_name_411";
			// 状態異常 (絆)
			BindLabel = "common_name_412";
			// 状態異常 (技グリップ)
			SkillBindLabel = "common_name_413";
			// 状態異常 (変更グリップ)
			ChangeBindLabel = "common_name_414";
			// 状態異常 (チャクラグリップ)
			ChakraBindLabel = "common_name_415";

			// (スピードアップ)
			SpeedUpLabel = "common_name_742";

			// (スピードダウン)
			SpeedDownLabel = "common_name_743";

			// (ターン回復狂化)
			TurnHealLabel = "system_871";
			// 状態異常
			// ====================================================================
			////////// 状態異常コメント 頭

			// ====================================================================
			// 吸収自パラメーター (攻撃力無効)
			InvalidateAtkLabel = "system_883";

			// 吸収自パラメーター (秘技無効)
			InvalidateSklScrtLabel = "system_884";
			// ====================================================================

			// ====================================================================
			// カウンター (救済カウンター)
			ReliefLabel = "system_882";
			// カウンター (救済カウンター) 頭

			////////// 属性コメント

			// ====================================================================
			// 属性

			// (属性アップ)
			AdvantageUpLabel = "common_name_805";

			// (属性ダウン)
			DisadvantageUpLabel = "common_name_806";
			// 属性 頭
			// ====================================================================

			// ====================================================================
			// 特殊属性コメント

			// (強火)
			AttrKiller1Label = "ability_name_126";

			// (激流)
			AttrKiller2Label = "ability_name_127";

			// (乱芯)
			AttrKiller3Label = "ability_name_128";

			// (遊離)
			AttrKiller4Label = "ability_name_129";

			// (白明)
			AttrKiller5Label = "ability_name_130";

			// (属性変更)
			ChangeAttributeLabel = "common_name_807";

			// (回復反転)
			InvertHealLabel = "ability_name_invertheal";
			// The resist labels for heal inversion and attack restriction are bound here next to
			// their effect labels, not in the resist block above.
			ResInvertHealLabel = "ability_name_resinvertheal";

			// (攻撃制限)
			RestrictAttackLabel = "ability_name_restrictattack";
			ResRestrictAttackLabel = "ability_name_resrestrictattack";

			// (攻撃制限場所)
			RestrictAreaLabel = "ability_name_restrictarea";
			// 相克スキル要因やられ 頭
			// ====================================================================

			// ====================================================================
			// 特殊攻撃ダメージ (クリティカル発生率アップ)
			CriticalRiseLabel = "ability_name_2";

			// (クリティカル追加ダメージ)
			CriticalDamageLabel = "ability_name_criticaldamage";
			// 相性 特殊攻撃ダメージ 頭
			// ====================================================================

			// ====================================================================
			// (効果なし)
			IneffLabel = "system_546";

			// (逆方向判定)
			LineBackLabel = "system_872";
			// 相性関連 頭
			// ====================================================================

			// ====================================================================
			// ヘルプ解説メッセージ関連

			// 行動不可確認
			HelpBind = "system_416";

			// スキルチャクラ不足確認
			HelpSkillLack = "system_602";

			// スキル行動不可確認
			HelpSkillBind = "system_417";

			// 変更行動不可確認
			HelpChangeBind = "system_418";

			// 単体選択
			HelpSingleTarget = "system_543";

			// 対戦選択
			HelpMultiPlayer = "system_544";

			// 対戦選択中
			HelpConnectWait = "system_545";

			// 画面をタップして進む
			HelpNextTap = "system_271";

			// 救済カウンター解説
			HelpExCounter = "system_678";

			// 絆使用時
			HelpBindOperator = "system_1039";

			// 攻撃制限解説
			HelpRestrictAttack = "system_help_restrict_attack";
			// ヘルプ解説メッセージ関連 頭
			// ====================================================================

			// ====================================================================
			// [AIパターン名称]
			// AIレベル1名称
			AIName1 = "ai_name_1";
			// AIレベル2名称
			AIName2 = "ai_name_2";
			// AIレベル3名称
			AIName3 = "ai_name_3";
			// AIレベル4名称
			AIName4 = "ai_name_4";
			// AIレベル5名称
			AIName5 = "ai_name_5";
			// AIレベル6名称
			AIName6 = "ai_name_6";
			// AIレベル7名称
			AIName7 = "ai_name_7";
			// AIレベル8名称
			AIName8 = "ai_name_8";
			// AIレベル9名称
			AIName9 = "ai_name_9";
			// AIレベル10名称
			AIName10 = "ai_name_10";
			// AIレベル11名称
			AIName11 = "ai_name_11";
			// AIレベル12名称
			AIName12 = "common_name_126";
			// [AIパターン名称] 頭
			// ====================================================================


			// 切断
			DisconnectUser = "system_559";

			// ====================================================================
			// システム文章
			// システム文章(ギミック名) ポイズン
			GimmickLabel_Poison = "system_688";

			// システム文章(ギミック名) チャクラDMG
			GimmickLabel_ChakraDmg = "system_689";

			// システム文章(ギミック名) 技ブレーキ
			GimmickLabel_ChangeBind = ChangeBindLabel;

			// システム文章(ギミック名) 行動不能
			GimmickLabel_Bind = BindLabel;

			// システム文章(ギミック名) 通常ダメージ
			GimmickLabel_Damage = "system_690";

			// システム文章(ギミック名) 通常回復
			GimmickLabel_Heal = AIName2;

			// システム文章(ギミック名) 属性変更
			GimmickLabel_AttrBoost = "system_691";

			// システム文章(ギミック名) 行動不能
			GimmickLabel_Invalid = "system_692";

			// システム文章(ギミック名) バリア付与
			GimmickLabel_Barrier = BarrierLabel;

			// システム文章(ギミック名) 身代わり
			GimmickLabel_ScapeGoat = "system_693";

			// システム文章(ギミック名) チャクラ回復
			GimmickLabel_ChakraHeal = "system_718";

			// システム文章(ギミック名) デバフ解除
			GimmickLabel_ResetDebuff = "system_1019";

			// システム文章(ギミック名) ランダムバフ
			GimmickLabel_RandomBuff = "system_1031";

			// システム文章(ギミック名) ランダムデバフ
			GimmickLabel_RandomDeBuff = "system_1032";
			// システム文章 頭
			// ====================================================================

			// 吹き飛ばし確率
			BlowProbLabel = "system_761";

			// 引き寄せ
			FollowLabel = "system_764";

			// 吹き飛ばし無効
			BlowInvalidLabel = "system_768";

			// 引き寄せ無効
			FollowInvalidLabel = "system_769";

			// 属性アイコン名称
			AttrLabels = new LngString[]
			{
				// 属性
				"common_name_96",
				"common_name_97",
				"common_name_98",
				"common_name_99",
				"common_name_100",
			};
		}

		/// <summary>
		/// Attributes are 1-based: 1..5 map to AttrLabels[0..4]. Zero, negatives, values past the
		/// array, or a call before DefaultSetting has filled AttrLabels all return an empty string
		/// rather than throwing.
		/// </summary>
		public static string GetAttributeLabel(int attribute)
		{
			attribute--;
			if (AttrLabels == null
				|| attribute < 0
				|| AttrLabels.Length <= attribute)
			{
				return string.Empty;
			}

			return AttrLabels[attribute];
		}


		/// <summary>
		/// True only when rarity is above 5 and the owned character has at least the unit's ability
		/// count and has reached its maximum level.
		/// </summary>
		public static bool isRareChara(Unit unitData, Net.CharaData charaData)
		{
			return unitData.rare > 5 &&
				unitData.abilityCount <= charaData.ability_count &&
				unitData.GetMaxLevel() <= charaData.chara_level;
		}

		/// <summary>
		/// True only when luck and all four plus values each reach the GameConfig threshold for
		/// this unit's rarity; the rarity is used as an array index, so it must be within those
		/// arrays.
		/// </summary>
		public static bool isPlusLimit(Unit unitData, Net.CharaData charaData)
		{
			var rare = unitData.rare;
			return GameConfig.rareLuckValues[rare] <= charaData.luck &&
				GameConfig.rarePlusSValues[rare] <= charaData.plus_s &&
				GameConfig.rarePlusAValues[rare] <= charaData.plus_a &&
				GameConfig.rarePlusDValues[rare] <= charaData.plus_d &&
				GameConfig.rarePlusSPValues[rare] <= charaData.plus_sp;
		}

		// モーション作成
		public static UnitSpriteCreate.OrderInfo OrderCreate(Unit unitData, params Skill[] skillsData)
		{
			// Builds the sprite creation request for a unit: image ids, a set of motion ids all
			// keyed on the unit's bone id, then one spell motion per skill plus the gimmick
			// effects its scripts need.
			UnitSpriteCreate.OrderInfo orderInfo = new UnitSpriteCreate.OrderInfo();

			orderInfo.mock_id = unitData.boneId;                   // モック識別ID
			orderInfo.sprite_id = unitData.imageId;                 // キャラクター画像識別ID
			orderInfo.cutin_id = unitData.cutInImageId;              // カットイン画像識別ID
			orderInfo.rare = false;
			// ダミーモーション生成
			orderInfo.stand_id = GetUnitMotionId(MotionType.Normal, orderInfo.mock_id, 1);    // ニュートラル値モーション指定ID
			orderInfo.stand_exId = GetUnitMotionId(MotionType.Stand, orderInfo.mock_id, unitData.standBoneId);   // ニュートラルうごき
			orderInfo.move_id = GetUnitMotionId(MotionType.Normal, orderInfo.mock_id, 2);     // バック値モーション指定ID
			orderInfo.hit_id = GetUnitMotionId(MotionType.Normal, orderInfo.mock_id, 3);      // ダメージ値モーション指定ID
			orderInfo.chain_id = GetUnitMotionId(MotionType.Normal, orderInfo.mock_id, 4);     // 挟み値モーション指定ID

			orderInfo.mount_id = GetUnitMotionId(MotionType.Normal, orderInfo.mock_id, 10); // 騎上専用
			orderInfo.attack_id = GetUnitMotionId(MotionType.Attack, orderInfo.mock_id, unitData.attackBoneId);   // 攻撃値モーション指定ID
			orderInfo.stand_sExId = GetUnitMotionId(MotionType.Stand, orderInfo.mock_id, unitData.standbySkillId); // スキル補助待機モーション追加
			orderInfo.stand_ssExId = GetUnitMotionId(MotionType.Stand, orderInfo.mock_id, unitData.standbySSkillId);  // 秘技補助待機モーション追加

			// Each skill adds one entry to ex_ids and one to ex_efs, so the two lists stay in step
			// with the order of the skills passed in.
			foreach (Skill skillData in skillsData)
			{
				orderInfo.ex_ids.Add(GetUnitMotionId(MotionType.Spell, orderInfo.mock_id, skillData.skillBoneId));   // スキル値モーション指定ID
				orderInfo.ex_efs.Add((uint)skillData.skillBoneId);

				// Walks every parsed script entry of the skill; a counter script turns on useFake,
				// and any entry with a gimmick id of 0 or more adds that id, so the same id can
				// appear more than once if several entries name it.
				foreach (var apply in new BattleScript.Param(skillData.script))
				{
					// 救済カウンターだった場合
					if (apply is BattleScript.Script_CounterSkill)
					{
						orderInfo.useFake = true;
					}

					var gimmickId = apply.gimmickId;
					if (0 <= gimmickId)
					{
						orderInfo.gimmickIds.Add(gimmickId);
					}
				}
			}

			return orderInfo;
		}

		// 攻撃属性色ラインカラー取得
		public static Color GetAtkLineColor(CharacterBase.UseAttackType atktype)
		{
			// Only secret attacks get purple; skills and every other attack type get white.
			switch (atktype)
			{
				case CharacterBase.UseAttackType.Skill:
					return Color.white;

				case CharacterBase.UseAttackType.Secret:
					return cPurple;

				default:
					return Color.white;
			}
		}

		// ベクトル回転
		public static Vector2 VectorRotate(Vector2 v, float rot)
		{
			// A zero angle returns the input unchanged and skips the trigonometry.
			if (rot == 0.0f)
			{
				return v;
			}

			float rad = rot * Mathf.Deg2Rad;
			float s = Mathf.Sin(rad);
			float c = Mathf.Cos(rad);

			// Rotation turns +y toward +x: with rot = 90, (0, 1) becomes (1, 0) and (1, 0) becomes
			// (0, -1).
			return new Vector2((v.x * c) + (v.y * s), (-v.x * s) + (v.y * c));
		}

		public static Vector3 VectorRotate(Vector3 v, float rot)
		{
			if (rot == 0.0f)
			{
				return v;
			}

			float rad = rot * Mathf.Deg2Rad;
			float s = Mathf.Sin(rad);
			float c = Mathf.Cos(rad);

			return new Vector3((v.x * c) + (v.y * s), (-v.x * s) + (v.y * c), v.z);
		}

		/// <summary>
		/// Same rotation as VectorRotate but takes radians; the Vector2 result is widened to a
		/// Vector3 with z = 0.
		/// </summary>
		public static Vector3 VectorRotateRad(Vector2 v, float rad)
		{
			if (rad == 0f)
			{
				return v;
			}

			float s = Mathf.Sin(rad);
			float c = Mathf.Cos(rad);

			return new Vector2((v.x * c) + (v.y * s), (-v.x * s) + (v.y * c));
		}

		/// <summary>
		/// Treats up as a precomputed (sin, cos) pair, so passing (sin θ, cos θ) rotates by θ
		/// without calling trigonometry; a vector that is not unit length also scales the result.
		/// </summary>
		public static Vector2 VectorRotate(Vector2 v, Vector2 up)
		{
			float s = up.x;
			float c = up.y;

			return new Vector2((v.x * c) + (v.y * s), (-v.x * s) + (v.y * c));
		}

		public static Vector3 VectorRotate(Vector3 v, Vector2 up)
		{
			float s = up.x;
			float c = up.y;

			return new Vector3((v.x * c) + (v.y * s), (-v.x * s) + (v.y * c), v.z);
		}

		// タッチ対象検索関係
		public static CharacterUnit GetTouchTarget(Vector2 position
			, CharacterUnit frontUnit
			, IEnumerable<CharacterUnit> units)
		{
			// Holds the squared distance of the best candidate so far; infinity lets the first
			// unit inside the radius win.
			float nearPow = float.PositiveInfinity;
			CharacterUnit nearUnit = null;

			// 優先度：前面のユニットがタッチ範囲内ならそれを返す
			if (frontUnit)
			{
				// The front unit is checked first and wins whenever it is inside the touch
				// ellipse, even if another unit is closer to the touch point.
				Vector2 offsetPosition = frontUnit.mapPosition + cTouchUpOffset;
				offsetPosition -= position;
				// Squeezing the y offset before the squared-radius test is what stretches the
				// touch area vertically (see cTouchYMultiScale).
				offsetPosition.y *= cTouchYMultiScale;
				float katamuki = offsetPosition.sqrMagnitude;
				if (katamuki < cTouchSqrtRadius)
				{
					return frontUnit;
				}
			}

			// 検査ユニットがヒットしているか
			foreach (CharacterUnit unit in units)
			{
				// 比較対象と検査対象が一致した場合作業できない
				if (frontUnit == unit)
				{
					// The front unit was already tested above, so it is skipped here.
					continue;
				}

				// 対象を取得し、タッチ範囲に入っているか
				Vector2 offsetPosition = unit.mapPosition + cTouchUpOffset;
				// Each unit is tested at its map position shifted by cTouchUpOffset, the same
				// shift used for the front unit.
				offsetPosition -= position;
				offsetPosition.y *= cTouchYMultiScale;
				float katamuki = offsetPosition.sqrMagnitude;
				// Keeps the closest unit inside the radius; with equal distances the first unit in
				// enumeration order stays, and null is returned when no unit is inside.
				if (katamuki < cTouchSqrtRadius && katamuki < nearPow)
				{
					nearUnit = unit;
					nearPow = katamuki;
				}
			}

			// タッチ有効半径内敵がいない
			return nearUnit;
		}


		/// <summary>
		/// Returns the non-null module closest to the position; null entries are skipped and ties
		/// keep the earlier one. Returns null when every entry is null or none are passed.
		/// </summary>
		public static IModuleAccessor GetNearModule(Vector2 position, params IModuleAccessor[] modules)
		{
			float pow = float.PositiveInfinity;
			IModuleAccessor result = null;
			foreach (IModuleAccessor module in modules)
			{
				if (module == null)
				{
					continue;
				}

				float katamuki = (module.mapPosition - position).sqrMagnitude;
				if (pow <= katamuki)
				{
					continue;
				}

				result = module;
				pow = katamuki;
			}

			return result;
		}

		/// <summary>
		/// Closest module to the position, leaving out lastSelectOrNoUnit; see GetTarget for what
		/// happens when that is the only candidate.
		/// </summary>
		public static T GetNearTarget<T>(Vector2 position, IEnumerable<T> modules, T lastSelectOrNoUnit)
			where T : class, IModuleAccessor
		{
			return GetTarget<T>(position, modules, lastSelectOrNoUnit, true);
		}

		/// <summary>
		/// Farthest module from the position, with the same exclusion rule as GetNearTarget.
		/// </summary>
		public static T GetFarTarget<T>(Vector2 position, IEnumerable<T> modules, T lastSelectOrNoUnit)
			where T : class, IModuleAccessor
		{
			return GetTarget<T>(position, modules, lastSelectOrNoUnit, false);
		}

		/// <summary>
		/// One loop serves both searches: when near is false the squared distance is negated, so
		/// "smallest" becomes "farthest". Every entry in modules must be non-null, because Equals
		/// is called on each.
		/// </summary>
		private static T GetTarget<T>(Vector2 position, IEnumerable<T> modules, T lastSelectOrNoUnit, bool near)
			where T : class, IModuleAccessor
		{
			float pow = float.PositiveInfinity;
			T result = null;
			bool find = false;
			foreach (T module in modules)
			{
				// The excluded module is skipped but remembered, so it can be returned when
				// nothing else is available.
				if (module.Equals(lastSelectOrNoUnit))
				{
					find = true;
					continue;
				}

				// For a far search, squared distances of 100 and 400 become -100 and -400, and
				// -400 wins, selecting the farther module.
				float katamuki = (module.mapPosition - position).sqrMagnitude * (near ? 1 : -1);
				if (katamuki < pow)
				{
					result = module;
					pow = katamuki;
				}
			}

			// If another module was found it is returned; if the excluded module was the only
			// entry it is returned so the selection stays put; if it was not in the list at all,
			// or the list is empty, the result is null.
			return result != null || !find
				? result
				: lastSelectOrNoUnit;
		}

		/// <summary>
		/// Returns the module with the lowest current hp, the first one on ties, or null for an
		/// empty list.
		/// </summary>
		public static T GetLowHPTarget<T>(Vector2 position, IEnumerable<T> modules)
			where T : class, IModuleAccessor
		{
			int pow = int.MaxValue;
			T result = null;
			foreach (T module in modules)
			{
				// Strict comparison keeps the earliest module among equal hp values.
				if (module.hp >= pow)
				{
					continue;
				}

				result = module;
				pow = module.hp;
			}

			return result;
		}

		/// <summary>
		/// Same as GetLowHPTarget but compares maxHp.
		/// </summary>
		public static T GetLowMaxHPTarget<T>(Vector2 position, IEnumerable<T> modules)
			where T : class, IModuleAccessor
		{
			int pow = int.MaxValue;
			T result = null;
			foreach (T module in modules)
			{
				if (module.maxHp >= pow)
				{
					continue;
				}

				result = module;
				pow = module.maxHp;
			}

			return result;
		}

		// 特定属性からの最も近い対象抽出
		public static T GetAttrNearTarget<T>(Vector2 position, AIPattern.AIType.Type type, IEnumerable<T> modules, T lastSelectOrNoUnit)
			where T : class, IModuleAccessor
		{
			// Only the five attribute AI types filter by attribute; any other type falls through
			// to a plain nearest search.
			int attr = 0;

			switch (type)
			{
				case AIPattern.AIType.Type.Attr1:
					attr = 1;
					break;

				case AIPattern.AIType.Type.Attr2:
					attr = 2;
					break;

				case AIPattern.AIType.Type.Attr3:
					attr = 3;
					break;

				case AIPattern.AIType.Type.Attr4:
					attr = 4;
					break;

				case AIPattern.AIType.Type.Attr5:
					attr = 5;
					break;

				default:
					return GetNearTarget(position, modules, lastSelectOrNoUnit);
			}

			// Collects modules whose attribute equals the requested one; if none match, the
			// nearest search runs on the full list instead of returning nothing.
			List<T> attrs = new List<T>();
			foreach (T module in modules)
			{
				if (module.attribute != attr)
				{
					continue;
				}

				attrs.Add(module);
			}

			return GetNearTarget(position, attrs.Count != 0 ? attrs : modules, lastSelectOrNoUnit);
		}

		// 範囲狭/広
		public static T GetCircleTarget<T>(bool minCircle, IEnumerable<T> modules, T exclusionModule)
			where T : class, IModuleAccessor
		{
			// Starts at int.MaxValue so the first non-excluded module always sets the baseline.
			int pow = int.MaxValue;
			// Multiplier 1 picks the smallest range; -1 negates ranges so the largest becomes the
			// smallest. For ranges 120 and 300 with minCircle false, -300 < -120 selects the 300
			// unit.
			int powSpace = !minCircle ? -1 : 1;
			T result = null;
			foreach (T module in modules)
			{
				if (module.Equals(exclusionModule))
				{
					continue;
				}

				int katamuki = module.range * powSpace;
				if (katamuki < pow)
				{
					result = module;
					pow = katamuki;
				}
			}

			return result;
		}

		/// <summary>
		/// Uses each unit's own attack circle, because no override circle is passed.
		/// </summary>
		public static List<CharacterUnit> SearchChainUnit<T>(IEnumerable<CharacterUnit> units, IEnumerable<T> targets)
			where T : IModuleAccessor
		{
			return SearchChainUnit<T>(units, targets, null);
		}

		/// <summary>
		/// 攻撃範囲内に対象を含むユニットを抽出する。
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="units"></param>
		/// <param name="targets"></param>
		/// <param name="chainCircle"></param>
		/// <returns></returns>
		public static List<CharacterUnit> SearchChainUnit<T>(IEnumerable<CharacterUnit> units,
			IEnumerable<T> targets,
			CircleData chainCircle)
			where T : IModuleAccessor
		{
			// Keeps the units that could join a chain: not a boss part, able to make a normal
			// attack, and with at least one target inside the override circle or, when none is
			// given, the unit's own attack circle placed at its map position.
			List<CharacterUnit> result = new List<CharacterUnit>();
			foreach (CharacterUnit defenceUnits in units)
			{
				if (defenceUnits.isBossParts) { continue; }
				
				// 通常攻撃ができない時は
				if (!defenceUnits.buff.isNormalAttack())
				{
					continue;
				}

				// SearchRange_Simple builds a full hit list, and only its count is checked here.
				if (SearchRange_Simple<T>(chainCircle != null ? chainCircle : defenceUnits.attackInfo.circle,
						defenceUnits.mapPosition,
						targets)
					.Count == 0)
				{
					continue;
				}

				result.Add(defenceUnits);
			}

			return result;
		}

		/// <summary>
		/// Position overload without an override circle, so each unit's own attack circle is used.
		/// </summary>
		public static List<CharacterUnit> SearchChainUnit(IEnumerable<CharacterUnit> units, Vector2 position)
		{
			return SearchChainUnit(units, position, null);
		}

		/// <summary>
		/// Same filters as the target-list overload but tests one point: the unit's attack circle
		/// is placed at its map position and checked against the given position.
		/// </summary>
		public static List<CharacterUnit> SearchChainUnit(IEnumerable<CharacterUnit> units, Vector2 position, CircleData chainCircle)
		{
			List<CharacterUnit> result = new List<CharacterUnit>();
			foreach (CharacterUnit defenceUnits in units)
			{
				if (defenceUnits.isBossParts) { continue; }
				
				// 通常攻撃ができない時は
				if (!defenceUnits.buff.isNormalAttack())
				{
					continue;
				}

				// IsRange takes the tested point first and the circle's base second, so the
				// position is the target and the unit is the origin.
				if (!IsRange(chainCircle != null ? chainCircle : defenceUnits.attackInfo.circle, position, defenceUnits.mapPosition))
				{
					continue;
				}
				else
				{
					result.Add(defenceUnits);
				}
			}

			return result;
		}

		// 対象範囲取得(mapTargetがnullなら対象のみ)
		public static void GetTargetArea<T>(out Vector2 min, out Vector2 max, T mapTarget, IEnumerable<T> targets)
			where T : IModuleAccessor
		{
			// Seeds are the largest and smallest floats so any position narrows them; with a null
			// mapTarget and no targets, min and max stay at these extremes.
			min = new Vector2(float.MaxValue, float.MaxValue);
			max = new Vector2(float.MinValue, float.MinValue);
			if (mapTarget != null)
			{
				// A non-null mapTarget seeds the box with its own position, so it is always inside
				// the result.
				min = max = mapTarget.mapPosition;
			}
			foreach (var t in targets)
			{
				var p = t.mapPosition;
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}

		// カーソル中心座標取得
		public static Vector2 GetAveragePoint<T>(T mapTarget, IEnumerable<T> targets)
			where T : IModuleAccessor
		{
			// Gives the center of the bounding box, not the mean: points (0,0), (10,0) and (2,8)
			// give the box (0,0)–(10,8) and the point (5,4).
			Vector2 min, max;
			GetTargetArea<T>(out min, out max, mapTarget, targets);
			return (max + min) * 0.5f;
		}

		// ベクトル正規化
		public static Vector3 GetNormalize_Lite(Vector3 vector)
		{
			// Snaps the vector to one of eight unit directions instead of normalizing it:
			// axis-aligned input gives an axis vector, anything else gives a 45° diagonal in the
			// matching quadrant. A zero vector returns up.
			if (vector.x != 0)
			{
				if (vector.y != 0)
				{
					// XY
					float spin = ((vector.x < 0 ? 0.75f : 0.25f) * Mathf.PI);
					if (vector.y < 0)
					{
						spin *= -1f;
					}

					return new Vector3(Mathf.Cos(spin), Mathf.Sin(spin), 0);
				}
				else
				{
					// X
					return vector.x < 0
						? Vector3.left
						: Vector3.right;
				}
			}
			else
			{
				// Y
				return vector.y < 0
					? Vector3.down
					: Vector3.up;
			}
		}

		/// <summary>
		/// Builds a mesh outline for the range shape (vertices, per-vertex normals and triangle
		/// indices) centered at (x, y) plus the circle's offset. Unknown types fall back to the
		/// circle shape through the default label.
		/// </summary>
		public static void GetRangePolygon(CircleData circleInfo, float x, float y, out Vector3[] vtxs, out Vector3[] nols, out int[] tris)
		{
			Vector3 offset;
			// In a mirrored world both the circle's offset and the passed x are negated so the
			// mesh appears on the opposite side.
			offset.x = !mirrorWorld ? circleInfo.circleOffsetX + x : -circleInfo.circleOffsetX - x;
			offset.y = circleInfo.circleOffsetY + y;
			offset.z = 0;

			switch (circleInfo.type)
			{
				// The default label shares the Circle branch, so any unrecognized type value
				// builds a circle.
				default:
				case (int)CircleData.RangeType.Circle:
					CirclePolygon(circleInfo, offset, out vtxs, out nols, out tris);
					break;

				case (int)CircleData.RangeType.Box:
					BoxPolygon(circleInfo, offset, out vtxs, out nols, out tris);
					break;

				case (int)CircleData.RangeType.Cross:
					CrossPolygon(circleInfo, offset, out vtxs, out nols, out tris);
					break;

				case (int)CircleData.RangeType.Hole:
					HolePolygon(circleInfo, offset, out vtxs, out nols, out tris);
					break;
			}
		}

		// ポリゴン生成
		private static void CirclePolygon(CircleData circleInfo, Vector3 offset
			, out Vector3[] vtxs, out Vector3[] nols, out int[] tris)
		{
			// 作業前処理
			int angle = Mathf.Min(360, circleInfo.param);

			// 分割数は最低32、半径に応じて増やす
			int sides = Mathf.CeilToInt(Mathf.Max(32, (int)((circleInfo.width * Mathf.PI * 2) / 20)) * (angle / 360f));

			// Angle per side; for width 200 and param 90: 2π × 200 / 20 = 62 sides for a full
			// circle, 62 × 90/360 = 15.5, rounded up to 16 sides of 5.625° each.
			float oneSide = angle / (float)sides;

			// 面数
			vtxs = new Vector3[sides + 2];
			// There are sides + 2 vertices: the center plus sides + 1 rim points, because an arc
			// needs one more point than it has segments.
			nols = new Vector3[sides + 2];
			tris = new int[(sides * 3)];

			// 中心座標
			vtxs[0] = offset;
			nols[0] = Vector3.zero;

			// 外周回転
			float sPos = circleInfo.circleAngle - (angle * 0.5f);
			// The drawn radius is 30 units smaller than the hit radius, so the outline stays
			// inside the area that actually hits.
			float space = circleInfo.width - cCollisionMarginSpace; // -30 // 描画時は端っこちゃんでるのでこういう処理を加えます
			// Rim points use x = sin and y = cos, so angle 0 points along +y and the arc is
			// centered on circleAngle from sPos = circleAngle − angle/2.
			for (int i = sides; 1 <= i; i--)
			{
				// 頂点位置取得
				float rad = (sPos + (oneSide * i) - oneSide) * Mathf.Deg2Rad;
				nols[i] = new Vector3(Mathf.Sin(rad) * space, Mathf.Cos(rad) * space, 0);
				vtxs[i] = nols[i] + offset;
				nols[i] = ((Vector2)nols[i]).normalized;

				// 三角形化
				int set = (i * 3) - 3;
				// Each triangle fans from the center vertex 0 to rim points i and i + 1; the last
				// one uses index sides + 1, filled below.
				tris[set] = 0;
				tris[set + 1] = i;
				tris[set + 2] = i + 1;
			}

			// Closes the arc with its final rim point at sPos + angle, the vertex that the last
			// fan triangle refers to.
			float lrad = (sPos + angle) * Mathf.Deg2Rad;
			nols[sides + 1] = new Vector3(Mathf.Sin(lrad) * space, Mathf.Cos(lrad) * space, 0);
			vtxs[sides + 1] = nols[sides + 1] + offset;
			nols[sides + 1] = ((Vector2)nols[sides + 1]).normalized;
		}

		/// <summary>
		/// Builds a two-triangle rectangle of width × param, shrunk by the 30-unit margin, then
		/// rotated by circleAngle and moved to the offset.
		/// </summary>
		private static void BoxPolygon(CircleData circleInfo, Vector3 offset
			, out Vector3[] vtxs, out Vector3[] nols, out int[] tris)
		{
			// 角面
			// Y+
			// 0 1
			// 2 3
			// X

			float x = Mathf.Max(new int[] { circleInfo.width - cCollisionMarginSpace }) * 0.5f; // -30 // 描画時は端っこちゃんでるのでこういう処理を加えます
			// Half extents: width 200 and param 100 give x = (200 − 30) × 0.5 = 85 and y = (100 −
			// 30) × 0.5 = 35.
			float y = Mathf.Max(new int[] { circleInfo.param - cCollisionMarginSpace }) * 0.5f; // -30 // 描画時は端っこちゃんでるのでこういう処理を加えます

			vtxs = new Vector3[] {
				new Vector3(-x, y, 0), new Vector3(x, y, 0),
				new Vector3(-x, -y, 0), new Vector3(x, -y, 0)
			};
			nols = new Vector3[4];

			// Two triangles, 0-1-3 and 3-2-0, cover the quad with the vertex layout drawn above.
			tris = new int[] { 0, 1, 3, 3, 2, 0 };

			// The normal is taken from the unrotated corner before the vertex is moved, so each
			// corner gets a diagonal direction that is then rotated to match.
			for (int i = 3; 0 <= i; i--)
			{
				nols[i] = vtxs[i];
				vtxs[i] = VectorRotate(vtxs[i], circleInfo.circleAngle) + offset;
				nols[i] = VectorRotate(GetNormalize_Lite(nols[i]), circleInfo.circleAngle);
			}
		}

		/// <summary>
		/// Builds a plus shape from the longer and shorter of width and param, both shrunk by the
		/// 30-unit margin and clamped at zero, using 12 vertices and five quads.
		/// </summary>
		private static void CrossPolygon(CircleData circleInfo, Vector3 offset
			, out Vector3[] vtxs, out Vector3[] nols, out int[] tris)
		{
			// 角面
			//     0 1
			// 2 3 4 5
			// 6 7 8 9
			//     A B

			float x = Mathf.Max(0, Mathf.Max(circleInfo.width, circleInfo.param) - cCollisionMarginSpace) * 0.5f; // -30 // 描画時は端っこちゃんでるのでこういう処理を加えます
			// x is the arm's half length and y its half thickness; width 300 and param 100 give x
			// = 135 and y = 35.
			float y = Mathf.Max(0, Mathf.Min(circleInfo.width, circleInfo.param) - cCollisionMarginSpace) * 0.5f; // -30 // 描画時は端っこちゃんでるのでこういう処理を加えます
			// Vertex order follows the grid above: the top arm end, the row through the left and
			// right arm tops, the row through their bottoms, then the bottom arm end.
			vtxs = new Vector3[] {
				new Vector3(-y, x, 0), new Vector3(y, x, 0),
				new Vector3(-x, y, 0), new Vector3(-y, y, 0), new Vector3(y, y, 0), new Vector3(x, y, 0),
				new Vector3(-x, -y, 0), new Vector3(-y, -y, 0), new Vector3(y, -y, 0), new Vector3(x, -y, 0),
				new Vector3(-y, -x, 0), new Vector3(y, -x, 0)
			};
			nols = new Vector3[12];
			for (int i = 11; 0 <= i; i--)
			{
				nols[i] = vtxs[i];
				vtxs[i] = VectorRotate(vtxs[i], circleInfo.circleAngle) + offset;
				nols[i] = VectorRotate(GetNormalize_Lite(nols[i]), circleInfo.circleAngle);
			}

			// Five quads of two triangles each: top arm, left arm, center square, right arm and
			// bottom arm, 30 indices in all.
			tris = new int[] { 0, 1, 4, 4, 3, 0, 2, 3, 7, 7, 6, 2, 3, 4, 8, 8, 7, 3, 4, 5, 9, 9, 8, 4, 7, 8, 11, 11, 10, 7 };
		}

		/// <summary>
		/// Builds a ring between the larger and smaller of width and param, with no edge margin.
		/// </summary>
		private static void HolePolygon(CircleData circleInfo, Vector3 offset
			, out Vector3[] vtxs, out Vector3[] nols, out int[] tris)
		{
			// 作業前処理
			int max = Mathf.Max(circleInfo.width, circleInfo.param);
			// Width and param may come in either order; the ring always runs from min to max.
			int min = Mathf.Min(circleInfo.width, circleInfo.param);

			// 分割数は最低32、半径に応じて増やす
			int sides = Mathf.Max(32, (int)((max * Mathf.PI * 2) / 20));

			// Step as a fraction of a full turn; each step places one outer and one inner vertex.
			float oneSide = 1.0f / sides;

			// 面数
			int vtxLength = sides * 2;
			// Two triangles per step, each joining this step's outer and inner vertices to the
			// next step's.
			int trisLength = sides * 2 * 3;
			vtxs = new Vector3[vtxLength + 16];
			nols = new Vector3[vtxLength + 16];
			tris = new int[trisLength];

			// 外周回転
			for (int i = 0; i < sides; i++)
			{
				// Angle 0 points along +y as in CirclePolygon.
				float rad = (i * oneSide) * Mathf.PI * 2.0f;
				float sin = Mathf.Sin(rad);
				float cos = Mathf.Cos(rad);
				int trisSpace = i * 2;
				int vtxSpace = i * 6;
				// Even indices are outer points at radius max and odd indices are inner points at
				// radius min.
				vtxs[trisSpace] = new Vector3(sin * max, cos * max, 0) + offset;
				vtxs[trisSpace + 1] = new Vector3(sin * min, cos * min, 0) + offset;
				nols[trisSpace] = new Vector3(sin, cos, 0);
				// Inner normals point toward the center, the inside edge of the ring.
				nols[trisSpace + 1] = new Vector3(-sin, -cos, 0);

				// Indices trisSpace + 2 and + 3 refer to the next step's pair; for the last step
				// these run past the ring and are rewritten below.
				tris[vtxSpace] = trisSpace;
				tris[vtxSpace + 1] = trisSpace + 2;
				tris[vtxSpace + 2] = trisSpace + 1;
				tris[vtxSpace + 3] = trisSpace + 3;
				tris[vtxSpace + 4] = trisSpace + 1;
				tris[vtxSpace + 5] = trisSpace + 2;
			}

			// Rewrites the last step's next-pair references (2·sides and 2·sides + 1) to vertices
			// 0 and 1 so the ring closes onto its first pair.
			tris[trisLength - 5] = 0;
			tris[trisLength - 3] = 1;
			tris[trisLength - 1] = 0;
		}

		// 当たり判定
		public static bool IsRange(CircleData circleInfo, Vector2 targetPosition, Vector2 basePosition)
		{
			// The circle's offset moves its origin away from the base position before the shape
			// test.
			basePosition.x += circleInfo.circleOffsetX;
			basePosition.y += circleInfo.circleOffsetY;

			switch (circleInfo.type)
			{
				default:
				case (int)CircleData.RangeType.Circle:
					// Here param * 0.5 is passed as the half arc, as in SearchCircle and
					// GradeSearchCircle.
					return IsHitCircle(targetPosition, basePosition, circleInfo.circleAngle, circleInfo.width, circleInfo.param * 0.5f);

				case (int)CircleData.RangeType.Box:
					// The box axis is up rotated by circleAngle and passed through FlipY, the same
					// axis SearchBox and GradeSearchBox use.
					return IsHitBox(
						targetPosition,
						basePosition,
						Vector2Extensions.FlipY(VectorRotate(Vector2.up, circleInfo.circleAngle)),
						circleInfo.width,
						circleInfo.param
					);

				case (int)CircleData.RangeType.Cross:
					return IsHitCross(
						targetPosition,
						basePosition,
						Vector2Extensions.FlipY(VectorRotate(Vector2.up, circleInfo.circleAngle)),
						circleInfo.width,
						circleInfo.param
					);

				case (int)CircleData.RangeType.Hole:
					return IsHitHole(targetPosition, basePosition, circleInfo.circleAngle, circleInfo.width, circleInfo.param);
			}
		}

		// 範囲当たり判定(キャラクターのみ)
		public static List<T> SearchRange_Simple<T>(CircleData circleInfo, Vector2 position, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			// Like IsRange, applies the circle offset to the origin before dispatching to the
			// shape search; unknown types search as a circle.
			position.x += circleInfo.circleOffsetX;
			position.y += circleInfo.circleOffsetY;

			switch (circleInfo.type)
			{
				default:
				case (int)CircleData.RangeType.Circle:
					return SearchCircle(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Box:
					return SearchBox(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Cross:
					return SearchCross(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Hole:
					return SearchHole(position, circleInfo.circleAngle, circleInfo.width, circleInfo.param, modules);
			}
		}

		/// <summary>
		/// Unlike SearchRange_Simple, applies no circle offset and replaces circleAngle with rot,
		/// so the caller controls both origin and facing.
		/// </summary>
		public static List<T> SearchRange_Custom<T>(CircleData circleInfo, Vector2 position, float rot, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			// Same dispatch as SearchRange_Simple, with the default label again falling into the
			// Circle branch.
			switch (circleInfo.type)
			{
				default:
				case (int)CircleData.RangeType.Circle:
					return SearchCircle(position, rot, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Box:
					return SearchBox(position, rot, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Cross:
					return SearchCross(position, rot, circleInfo.width, circleInfo.param, modules);

				case (int)CircleData.RangeType.Hole:
					return SearchHole(position, rot, circleInfo.width, circleInfo.param, modules);
			}
		}

		// 判定時につかわれる各判定
		private static List<T> SearchCircle<T>(Vector2 position, float rot, int param1, int param2, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			// param2 is the full arc width, so it is halved before IsHitCircle; an arc of 90
			// accepts targets within ±45°.
			List<T> result = new List<T>();
			foreach (T module in modules)
			{
				if (!IsHitCircle(module.mapPosition, position, rot, param1, param2 * 0.5f))
				{
					continue;
				}

				result.Add(module);
			}

			return result;
		}

		private static List<T> SearchBox<T>(Vector2 position, float rot, int param1, int param2, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			List<T> result = new List<T>();
			// The axis is computed once per search instead of once per module.
			Vector2 up = Vector2Extensions.FlipY(VectorRotate(Vector2.up, rot));
			foreach (T module in modules)
			{
				if (!IsHitBox(module.mapPosition, position, up, param1, param2))
				{
					continue;
				}

				result.Add(module);
			}

			return result;
		}

		private static List<T> SearchCross<T>(Vector2 position, float rot, int param1, int param2, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			List<T> result = new List<T>();
			Vector2 up = Vector2Extensions.FlipY(VectorRotate(Vector2.up, rot));
			foreach (T module in modules)
			{
				if (!IsHitCross(module.mapPosition, position, up, param1, param2))
				{
					continue;
				}

				result.Add(module);
			}

			return result;
		}

		private static List<T> SearchHole<T>(Vector2 position, float rot, int param1, int param2, IEnumerable<T> modules)
			where T : IModuleAccessor
		{
			List<T> result = new List<T>();

			// Ensures param1 is the larger radius by swapping the two with XOR, so width and param
			// can be given in either order.
			if (param1 < param2)
			{
				// The XOR swap exchanges two ints without a temporary: for 50 and 120 the three
				// steps leave 120 and 50.
				param1 = param1 ^ param2;
				param2 = param2 ^ param1;
				param1 = param1 ^ param2;
			}

			foreach (T module in modules)
			{
				if (!IsHitHole(module.mapPosition, position, rot, param1, param2))
				{
					continue;
				}

				result.Add(module);
			}

			return result;
		}

		// 判定式
		public static bool IsHitCircle(Vector2 targetPosition, Vector2 basePosition, float rot, int length, float halfArc)
		{
			Vector2 offset = targetPosition - basePosition;
			// Distance check first: a target farther than length is rejected before the angle
			// work. The boundary counts as inside.
			if (length * length < offset.sqrMagnitude) { return false; }

			// The offset goes through FlipY and is rotated back by the facing angle so the arc can
			// be tested around a fixed direction.
			offset = VectorRotate(Vector2Extensions.FlipY(offset), -rot);
			// Atan2(x, y) measures the angle from +y toward +x in degrees, in (−180, 180]; a
			// target is inside when it lies within ±halfArc of that axis.
			float degrees = Mathf.Atan2(offset.x, offset.y) * Mathf.Rad2Deg;
			if (degrees < -halfArc || halfArc < degrees) { return false; }

			return true;
		}

		/// <summary>
		/// Tests an oriented rectangle: length runs along normal and width along the perpendicular,
		/// both full sizes centered on the base.
		/// </summary>
		public static bool IsHitBox(Vector2 targetPosition, Vector2 basePosition, Vector2 normal, float width, float length)
		{
			Vector2 offset = targetPosition - basePosition;

			// Twice the projection is compared with the full length, which is the same as
			// comparing the projection with half the length; the edge counts as inside.
			float dot = Mathf.Abs(Vector2.Dot(offset, normal)) * 2;
			if (length < dot) { return false; }

			// Example with normal (0, 1), width 100, length 200: offset (40, 90) gives 180 ≤ 200
			// along the axis and 80 ≤ 100 across, so it hits.
			dot = Mathf.Abs(Vector2.Dot(new Vector2(normal.y, -normal.x), offset)) * 2;
			if (width < dot) { return false; }

			return true;
		}

		/// <summary>
		/// A cross is the union of two boxes: one along normal with width and length swapped, and
		/// the same box turned 90°.
		/// </summary>
		public static bool IsHitCross(Vector2 targetPosition, Vector2 basePosition, Vector2 normal, float width, float length)
		{
			// Returns early on the first box, so the second box is tested only for targets outside
			// the first.
			if (IsHitBox(targetPosition, basePosition, normal, length, width)) { return true; }

			return IsHitBox(targetPosition, basePosition, new Vector2(normal.y, -normal.x), length, width);
		}

		/// <summary>
		/// Inclusive ring test on squared distances: min² ≤ d² ≤ max². The angle argument plays no
		/// part.
		/// </summary>
		public static bool IsHitHole(Vector2 targetPosition, Vector2 basePosition, float rot, int max, int min)
		{
			// Squared distances avoid a square root; for max 120 and min 50 a target at distance
			// 100 gives 10000, inside 2500..14400.
			float pow = (targetPosition - basePosition).sqrMagnitude;
			if (max * max < pow) { return false; }
			if (pow < min * min) { return false; }

			return true;
		}

		// 範囲内で最も多く対象を含む位置の検索
		public static Vector2? GradeSearchPoint(CircleData circleInfo, CharacterUnit baseTarget, IEnumerable<CharacterUnit> units)
		{
			// A missing base target returns (0, 0) as a value rather than null, so callers cannot
			// tell it apart from a real point by a null check.
			if (!baseTarget)
			{
				return new Vector2(0, 0);
			}

			Vector2 targetPosition = baseTarget.mapPosition;
			Vector2 rate = Vector2.zero;
			// Scores an 11 × 11 grid of candidate range centers around the base target, each
			// shifted by −0.5..+0.5 of the range size in steps of 0.1.
			for (int x = 10; 0 <= x; x--)
			{
				for (int y = 10; 0 <= y; y--)
				{
					// Cells are addressed by position in the list, not by identity; every cell is
					// reset below, so the reordering done by the previous Sort does no harm.
					GradeData grade = gradeList[x + (y * 11)];
					grade.point = 0;
					grade.position = targetPosition;
					// x = 0 gives −0.5 and x = 10 gives +0.5, so the middle cell (5, 5) sits on
					// the base target.
					rate.x = x * 0.1f - 0.5f;
					rate.y = y * 0.1f - 0.5f;
					switch (circleInfo.type)
					{
						case (int)CircleData.RangeType.Circle:
							GradeSearchCircle(grade, rate, circleInfo, baseTarget, units);
							break;

						case (int)CircleData.RangeType.Box:
							GradeSearchBox(grade, rate, circleInfo, baseTarget, units);
							break;

						case (int)CircleData.RangeType.Cross:
							GradeSearchCross(grade, rate, circleInfo, baseTarget, units);
							break;

						case (int)CircleData.RangeType.Hole:
							GradeSearchHole(grade, rate, circleInfo, baseTarget, units);
							break;
					}
				}
			}

			// Sorts cells by descending score; List.Sort is not stable, so among equal scores the
			// winning cell does not depend on grid order.
			gradeList.Sort(new GradeData.Comparer());

			// before holds the previous qualifying score, and extend turns true once two
			// qualifying cells differ in score.
			int before = -1;
			bool extend = false;
			Vector2? result = null;
			foreach (GradeData foo in gradeList)
			{
				// Only cells whose range covers the base target qualify, since covering it adds
				// 1000 to the score.
				if (foo.point < cGradeBaseEqual)
				{
					continue;
				}

				// If all qualifying cells score the same, moving the center gains nothing, and the
				// search reports null below.
				extend |= before != -1 && before != foo.point;
				before = foo.point;
				if (result != null)
				{
					continue;
				}

				// The first qualifying cell, the best after sorting, gives the result; the
				// circle's offset is subtracted so the point is where the range's owner should
				// stand for the shape to land on that cell.
				result = foo.position - circleInfo.OffsetToVector2();
			}

			// Example: covering the target plus two units scores 1003 and covering only the target
			// scores 1001; the scores differ, so the 1003 cell's point is returned.
			return extend ? result : null;
		}

		private static void GradeSearchCircle(GradeData grade, Vector2 rate, CircleData circle, CharacterUnit baseTarget, IEnumerable<CharacterUnit> units)
		{
			// Circles shift the same fraction of width on both axes and ignore the facing for the
			// shift.
			grade.position.x += rate.x * circle.width;
			grade.position.y += rate.y * circle.width;
			foreach (CharacterUnit unit in units)
			{
				if (!IsHitCircle(unit.mapPosition, grade.position, circle.circleAngle, circle.width, circle.param * 0.5f))
				{
					continue;
				}

				grade.point += GradePointCompute(unit, baseTarget);
			}
		}

		private static void GradeSearchBox(GradeData grade, Vector2 rate, CircleData circle, CharacterUnit baseTarget, IEnumerable<CharacterUnit> units)
		{
			Vector2 up = Vector2Extensions.FlipY(VectorRotate(Vector2.up, circle.circleAngle));
			// The shift is turned by the box's facing, then scaled by width on x and param on y.
			rate = VectorRotate(rate, circle.circleAngle);
			grade.position.x += rate.x * circle.width;
			grade.position.y += rate.y * circle.param;
			foreach (CharacterUnit unit in units)
			{
				if (!IsHitBox(unit.mapPosition, grade.position, up, circle.width, circle.param))
				{
					continue;
				}

				grade.point += GradePointCompute(unit, baseTarget);
			}
		}

		private static void GradeSearchCross(GradeData grade, Vector2 rate, CircleData circle, CharacterUnit baseTarget, IEnumerable<CharacterUnit> units)
		{
			Vector2 up = Vector2Extensions.FlipY(VectorRotate(Vector2.up, circle.circleAngle));
			rate = VectorRotate(rate, circle.circleAngle);
			grade.position.x += rate.x * circle.width;
			grade.position.y += rate.y * circle.param;
			foreach (CharacterUnit unit in units)
			{
				if (!IsHitCross(unit.mapPosition, grade.position, up, circle.width, circle.param))
				{
					continue;
				}

				grade.point += GradePointCompute(unit, baseTarget);
			}
		}

		private static void GradeSearchHole(GradeData grade, Vector2 rate, CircleData circle, CharacterUnit baseTarget, IEnumerable<CharacterUnit> units)
		{
			int max = circle.width;
			int min = circle.param;

			// Same XOR swap as SearchHole, so max is always the outer radius.
			if (max < min)
			{
				max = max ^ min;
				min = min ^ max;
				max = max ^ min;
			}

			grade.position.x += rate.x * max;
			grade.position.y += rate.y * max;
			foreach (CharacterUnit unit in units)
			{
				if (!IsHitHole(unit.mapPosition, grade.position, circle.circleAngle, max, min))
				{
					continue;
				}

				grade.point += GradePointCompute(unit, baseTarget);
			}
		}

		/// <summary>
		/// Each unit in range scores 1 and the base target scores 1001, so any cell covering the
		/// base target outranks every cell that does not.
		/// </summary>
		private static int GradePointCompute(CharacterUnit unit, CharacterUnit target)
		{
			int result = 0;
			if (unit == target)
			{
				result += cGradeBaseEqual;
			}

			result++;
			return result;
		}

		// Transform
		public static void SetTransIdentity(this Transform child, Transform parent)
		{
			// Quietly does nothing when either transform is missing.
			if (!child || !parent)
			{
				return;
			}

			child.parent = parent;
			// Local position is (0, 0, −1), not zero, which places the child one unit in front of
			// its parent along z.
			child.localPosition = Vector3.back;
			child.localScale = Vector3.one;
			child.localRotation = Quaternion.identity;
		}

		public static void SetTransFakeIdentity(Transform child, Transform parent)
		{
			if (!child || !parent)
			{
				return;
			}

			// 移動、回転、スケールだけ見合わせ
			child.position = parent.position;
			// Copies world position and rotation but the parent's local scale, and leaves the
			// child's parent unchanged.
			child.localScale = parent.localScale;
			child.rotation = parent.rotation;
		}

		// オートレンジ用
		public static Vector2 GetAutoRangeRandomPoint(CircleData circleInfo, Vector2 point, float value)
		{
			// Subtracts the circle offset, the reverse of IsRange, so the returned point is an
			// origin whose offset range lands around the given point.
			point.x -= circleInfo.circleOffsetX;
			point.y -= circleInfo.circleOffsetY;

			switch (circleInfo.type)
			{
				default:
				case (int)CircleData.RangeType.Circle:
					return point + GetRandomCircleRange(circleInfo, value);

				case (int)CircleData.RangeType.Box:
					return point + GetRandomBoxRange(circleInfo, value);

				case (int)CircleData.RangeType.Cross:
					return point + GetRandomCrossRange(circleInfo, value);

				case (int)CircleData.RangeType.Hole:
					return point + GetRandomHoleRange(circleInfo, value);
			}
		}

		private static Vector2 GetRandomCircleRange(CircleData circleInfo, float value)
		{
			GameManager gm = GameManager.instance;
			// A negative value asks for a random distance between 0.5 and 1 times the width;
			// otherwise value is used as a fraction of the width.
			float rand = (value < 0 ? gm.RandomValue * 0.5f + 0.5f : value) * circleInfo.width;
			// The direction is random within ±param/2 degrees of circleAngle, matching the arc the
			// circle hit test accepts.
			float spin = (gm.RandomValue - 0.5f) * circleInfo.param + circleInfo.circleAngle;

			if (1 <= rand) { rand -= 1; }

			return VectorRotate(Vector2.down * rand, spin);
		}

		private static Vector2 GetRandomBoxRange(CircleData circleInfo, float value)
		{
			GameManager gm = GameManager.instance;
			// Both factors start uniform in about −0.5..0.5 of the box's width and param.
			float r1 = gm.RandomValue - 0.5f;
			float r2 = gm.RandomValue - 0.5f;
			// With a value of 0 or more, one randomly chosen axis is pushed to ±value keeping its
			// sign, so 0.5 places the point on an edge of the box.
			if (0 <= value)
			{
				if (gm.RandomBool)
				{
					r1 = r1 < 0 ? -value : value;
				}
				else
				{
					r2 = r2 < 0 ? -value : value;
				}
			}

			return VectorRotate(new Vector2(r1 * circleInfo.width
				, r2 * circleInfo.param)
				, circleInfo.circleAngle);
		}

		private static Vector2 GetRandomCrossRange(CircleData circleInfo, float value)
		{
			GameManager gm = GameManager.instance;

			int a, b;
			// Picks one of the two arms at random by swapping which size goes on which axis.
			if (gm.RandomBool)
			{
				a = circleInfo.width;
				b = circleInfo.param;
			}
			else
			{
				a = circleInfo.param;
				b = circleInfo.width;
			}

			float r1 = gm.RandomValue - 0.5f;
			float r2 = gm.RandomValue - 0.5f;
			if (0 <= value)
			{
				if (gm.RandomBool)
				{
					r1 = r1 < 0 ? -value : value;
				}
				else
				{
					r2 = r2 < 0 ? -value : value;
				}
			}

			return VectorRotate(new Vector2(r1 * a, r2 * b), circleInfo.circleAngle);
		}

		private static Vector2 GetRandomHoleRange(CircleData circleInfo, float value)
		{
			int min = Mathf.Min(circleInfo.width, circleInfo.param);
			int span = Mathf.Max(circleInfo.width, circleInfo.param) - min;

			GameManager gm = GameManager.instance;
			// The radius runs from min to max: a random fraction when value is negative, otherwise
			// value × span + min, so 0 gives the inner edge and 1 the outer edge.
			float rand = ((value < 0 ? gm.RandomValue : value) * span) + min;
			float spin = (gm.RandomValue - 0.5f) * 360f;

			return VectorRotate(Vector2.down * rand, spin);
		}

		// 属性相性倍率
		public static float? AttributeConflict(int attack, int defence, float boost, bool invalid)
		{
			// An attack attribute outside 1..5 returns null, telling the caller there is no
			// attribute result at all.
			if (attack != Mathf.Clamp(attack, 1, 5))
			{
				return null;
			}

			// An attack with a valid attribute against an unknown defence attribute is neutral.
			if (defence != Mathf.Clamp(defence, 1, 5))
			{
				return 1f;
			}

			// boost scales only the advantage multiplier; invalid forces the disadvantage
			// multiplier to 1.
			float twice = AttrTwice * boost;
			float alleviate = invalid ? 1f : AttrAlleviate;

			// Zero-based from here: attributes 1..3 become 0..2, and 4 and 5 become 3 and 4.
			attack--;
			defence--;

			// AttributeType.Type4(3) 以降は虚属性なので等価の優位性を有しません
			bool attackErr = 3 <= attack;
			// The three base attributes form a cycle in which each beats the next: attack 1
			// against defence 2 gives (0 + 1) % 3 = 1, advantage; attack 2 against defence 1 gives
			// 2 ≠ 0, disadvantage. When both attributes are 4 or 5 and differ, the attack always
			// gets the advantage, so 4 beats 5 and 5 beats 4.
			bool defenceErr = 3 <= defence;

			// 属性同一
			if (attack == defence) { return 1f; }

			// 以降属性が異なる
			// どちらかが虚属性
			if (attackErr ^ defenceErr) { return 1f; }

			// 攻撃が虚属性
			if (attackErr) { return twice; }

			// 相性判定
			return (attack + 1) % 3 == defence ? twice : alleviate;
		}

		/// <summary>
		/// Parents child under sample with an identity local transform, gives it the sample's type
		/// and size, makes it transparent, and draws it one depth above so it sits exactly over the
		/// sample.
		/// </summary>
		public static void CopyChildSprite(UIBasicSprite sample, UIBasicSprite child)
		{
			child.cachedTransform.parent = sample.cachedTransform;
			child.cachedTransform.localPosition = Vector3.zero;
			child.cachedTransform.localScale = Vector3.one;
			child.cachedTransform.localRotation = Quaternion.identity;
			child.cachedGameObject.SetActive(true);
			child.type = sample.type;
			child.width = sample.width;
			child.height = sample.height;
			child.color = Color.clear;
			// One depth above the sample, so the copy draws on top of it.
			child.depth = sample.depth + 1;
		}

		/// <summary>
		/// Makes a UITexture show the same atlas region as a sprite: the same texture, the sprite's
		/// pixel rectangle turned into UV coordinates, and its nine-slice border.
		/// </summary>
		public static void ReplaceUITexture(UISprite s, UITexture t)
		{
			string svalue = s.spriteName;
			UISpriteData sDat = s.GetAtlasSprite();
			Texture stex;
			Texture mainsTex = s.mainTexture;
			t.mainTexture = mainsTex;
			stex = mainsTex;

			// A sprite with no name gets an empty UV rectangle and no border.
			if (string.IsNullOrEmpty(svalue))
			{
				s.spriteName = svalue;
				t.uvRect = new Rect();
				t.border = Vector4.zero;
			}
			else
			{
				// ConvertToTexCoords turns the pixel rectangle into 0..1 UVs using the texture
				// size; a missing texture or sprite entry falls back to zero sizes.
				t.uvRect = NGUIMath.ConvertToTexCoords(
					sDat != null ? new Rect(sDat.x, sDat.y, sDat.width, sDat.height) : new Rect(),
					stex != null ? stex.width : 0, stex != null ? stex.height : 0
				);
				// The border is laid out left, bottom, right, top.
				t.border = sDat == null ? Vector4.zero : new Vector4(sDat.borderLeft, sDat.borderBottom, sDat.borderRight, sDat.borderTop);
			}
		}

		public static void SetAddTextureChild(UISprite s, UITexture t, Shader shader)
		{
			CopyChildSprite(s, t);
			ReplaceUITexture(s, t);
			// A null shader falls back to the named custom blend shader, looked up at each call.
			t.shader = shader ?? Shader.Find("Custom/NT/MinusAddBlend Colored");
		}

		/// <summary>
		/// Texture-to-texture variant: it copies texture, UVs and border straight from the source
		/// texture.
		/// </summary>
		public static void SetAddTextureChild(UITexture s, UITexture t, Shader shader)
		{
			CopyChildSprite(s, t);
			t.shader = shader ?? Shader.Find("Custom/NT/MinusAddBlend Colored");
			t.mainTexture = s.mainTexture;
			t.uvRect = s.uvRect;
			t.border = s.border;
		}

		// WidgetをUIPanelへ再添付
		public static void ReattachUIPanel(UIWidget widget, UIPanel panel)
		{
			// Detaches the widget from its current panel first; with a null panel it stays
			// detached and is not registered anywhere.
			if (widget)
			{
				widget.RemoveFromPanel();
				widget.panel = panel;
				// Registration steps run only for a real panel: notify the parent change, add the
				// widget, check its layer, then invalidate so it redraws in the new panel.
				if (panel)
				{
					widget.ParentHasChanged();
					panel.AddWidget(widget);
					widget.CheckLayer();
					widget.Invalidate(true);
				}
			}
		}

		// UIPanel登録オーダー番号取得
		public static int GetOrderLayerValue(OrderLayer layer)
		{
			// Maps each layer to a panel sorting order: Normal 0, Middle −10, Back −20, BackUnder
			// −25, Finish −30, Ground −35; lower values sort further back. Back and Finish read
			// their values from cCircleRangeOffset and cCrossRangeOffset.
			switch (layer)
			{
				default: return 0;
				case OrderLayer.Normal: return 0;
				case OrderLayer.Middle: return -10;
				case OrderLayer.Back: return cCircleRangeOffset;
				case OrderLayer.BackUnder: return -25;
				case OrderLayer.Finish: return cCrossRangeOffset;
				case OrderLayer.Ground: return -35;
			}
		}

		// TransformからGameObjectが持つUIPanelのオーダー番号設定
		public static void SetOrderUIPanel(OrderLayer layer, Transform transform)
		{
			if (!transform)
			{
				return;
			}

			int value = GetOrderLayerValue(layer);
			// The false argument tells Find not to create a panel, so the order is set only when
			// one already exists.
			UIPanel panel = UIPanel.Find(transform, false, transform.gameObject.layer);
			if (panel)
			{
				panel.sortingOrder = value;
			}
		}

		// 円のテクスチャ生成
		public static Texture2D CreateCircleTexture(int range, float alpha)
		{
			// Integer half size, so an odd range loses one pixel: range 5 gives wh = 2 and a 4 × 4
			// texture.
			var wh = range / 2;
			Texture2D tex = new Texture2D(wh * 2, wh * 2);
			// DontSave keeps the texture out of saved scenes; it is not destroyed with any scene,
			// so the caller must destroy it, for example with SafeDestroy.
			tex.hideFlags = HideFlags.DontSave;
			var refRange = wh * wh;
			Color col = Color.white;
			col.a = alpha;
			for (int h = -wh; h < wh; h++)
			{
				for (int w = -wh; w < wh; w++)
				{
					// A pixel gets the tinted white when h² + w² ≤ wh², and is transparent outside
					// that disc.
					tex.SetPixel(w + wh, h + wh,
						(h * h + w * w) > refRange ? Color.clear : col
					);
				}
			}

			// Apply uploads the pixels set above to the GPU; without it the texture would not show
			// them.
			tex.Apply();

			return tex;
		}

		/// <summary>
		/// Returns a uniform scale of at least 1 that grows when the screen is wider than the
		/// virtual aspect ratio. Example: a base of 0.5625 and a 0.75 screen give 1.333; narrower
		/// screens give 1.
		/// </summary>
		public static Vector3 FitScaleScreenWidth()
		{
			float baseScreen = SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight;
			// Taking the larger aspect before dividing keeps the scale at 1 for narrower screens,
			// so content is only ever scaled up.
			var scale = Mathf.Max((float)Screen.width / Screen.height, baseScreen) / baseScreen;
			return new Vector3(scale, scale, 1.0f);
		}

		/// <summary>
		/// Squash-and-stretch curve for t in 0..1 that starts and ends at (1, 1, 1); at t = 0.25 it
		/// gives x ≈ 1.19 and y ≈ 0.53.
		/// </summary>
		public static Vector3 RankUpLerpToVec3(float t)
		{
			Vector3 value;
			// Easing the phase pulls the widest x earlier in the animation than the y dip.
			value.x = 1.0f + Mathf.Sin(EaseOutQuad(t) * 2 * Mathf.PI) * 0.5f; //見づらかったので少し大きく振る
			value.y = 1.0f - Mathf.Sin(t * 2 * Mathf.PI) * (1 - EaseInQuad(t)) * 0.5f;
			value.z = 1;

			return value;
		}

		public static void SafeDestroyGameObject<T>(ref T obj) where T : Component
		{
			if (obj)
			{
				// Destroys the whole GameObject, not just the component. Unity finishes the
				// destroy at the end of the frame, while the reference is cleared at once.
				UnityEngine.Object.Destroy(obj.gameObject);
			}

			obj = null;
		}

		/// <summary>
		/// Destroys the object itself when it exists, and always clears the caller's reference so
		/// it is not reused.
		/// </summary>
		public static void SafeDestroy<T>(ref T obj) where T : UnityEngine.Object
		{
			if (obj)
			{
				UnityEngine.Object.Destroy(obj);
			}

			obj = null;
		}

		public static void SafeRelease<T>(ref T obj) where T : UnityEngine.Object
		{
			if (obj)
			{
				// Unloads the asset from memory rather than destroying it, then clears the
				// reference.
				UnityEngine.Resources.UnloadAsset(obj);
			}

			obj = null;
		}

		// 最大値取得
		public static uint Max(uint a, uint b)
		{
			// Equal values return b, which is the same number.
			return a <= b ? b : a;
		}

		public static uint Max(params uint[] values)
		{
			// Starts at 0, so an empty list returns 0, which is also the smallest uint.
			uint result = 0;
			for (var i = values.Length - 1; 0 <= i; i--)
			{
				result = Max(values[i], result);
			}

			return result;
		}

		/// <summary>
		/// Unclamped: t outside 0..1 extrapolates, so from 10 to 20 at t = 1.5 gives 25.
		/// </summary>
		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * t;
		}

		// t は 0 ~ 1

		public static float EaseMiddleCubic(float t)
		{
			// Centered cubic: maps 0, 0.5 and 1 to 0, 0.5 and 1, flat around the middle and steep
			// at both ends; t = 0.25 gives 0.4375.
			t = (t * 2) - 1;
			return (t * t * t) * 0.5f + 0.5f;
		}

		/// <summary>
		/// Mirrors EaseInQuad: t = 0.5 gives 0.75, fast at the start and slowing toward 1.
		/// </summary>
		public static float EaseOutQuad(float t)
		{
			t = 1.0f - t;

			return 1.0f - (t * t);
		}

		public static float EaseOutCubic(float t)
		{
			t = 1.0f - t;
			return 1.0f - (t * t * t);
		}

		public static float EaseOutQuart(float t)
		{
			t = 1.0f - t;
			return 1.0f - (t * t * t * t);
		}

		public static float EaseOutQuint(float t)
		{
			t = 1.0f - t;
			return 1.0f - (t * t * t * t * t);
		}

		public static float EaseOutBack(float t)
		{
			t = 1.0f - t;
			// Back easing with the usual 1.70158 overshoot: the curve rises slightly above 1
			// before it settles at 1.
			return 1.0f - (t * t * ((2.70158f * t) - 1.70158f));
		}

		public static float EaseInQuad(float t)
		{
			return t * t;
		}

		public static float EaseInCubic(float t)
		{
			return t * t * t;
		}

		public static float EaseInQuart(float t)
		{
			return t * t * t * t;
		}

		public static float EaseInQuint(float t)
		{
			return t * t * t * t * t;
		}

		/// <summary>
		/// Dips below 0 before rising: t = 0.5 gives about −0.088.
		/// </summary>
		public static float EaseInBack(float t)
		{
			return t * t * ((2.70158f * t) - 1.70158f);
		}

		/// <summary>
		/// The first half runs EaseInQuad over double speed scaled to 0..0.5, the second half
		/// EaseOutQuad scaled to 0.5..1, so the curve meets at 0.5.
		/// </summary>
		public static float EaseInOutQuad(float t)
		{
			return t < 0.5f
				? (EaseInQuad(t * 2.0f) * 0.5f)
				: (EaseOutQuad((t - 0.5f) * 2.0f) * 0.5f) + 0.5f;
		}

		public static float EaseInOutCubic(float t)
		{
			return t < 0.5f
				? (EaseInCubic(t * 2.0f) * 0.5f)
				: (EaseOutCubic((t - 0.5f) * 2.0f) * 0.5f) + 0.5f;
		}

		public static float EaseInOutQuart(float t)
		{
			return t < 0.5f
				? (EaseInQuart(t * 2.0f) * 0.5f)
				: (EaseOutQuart((t - 0.5f) * 2.0f) * 0.5f) + 0.5f;
		}

		public static float EaseInOutQuint(float t)
		{
			return t < 0.5f
				? (EaseInQuint(t * 2.0f) * 0.5f)
				: (EaseOutQuint((t - 0.5f) * 2.0f) * 0.5f) + 0.5f;
		}

		/// <summary>
		/// Goes 0 → 1 → 0 linearly: t = 0.25 and t = 0.75 both give 0.5.
		/// </summary>
		public static float EaseLinearRoundTrip(float t)
		{
			return ((t < 0.5f) ? t : (1.0f - t)) * 2;
		}

		/// <summary>
		/// Parabolic round trip peaking at t = 0.5; t = 0.25 gives 0.75.
		/// </summary>
		public static float EaseQuadRoundTrip(float t)
		{
			t = t * 2 - 1;
			return 1 - (t * t);
		}

		public static float EaseQuartRoundTrip(float t)
		{
			t = t * 2 - 1;
			return 1 - (t * t * t * t);
		}

		public static float EaseOctaRoundTrip(float t)
		{
			t = t * 2 - 1;
			return 1 - (t * t * t * t * t * t * t * t);
		}

		/// <summary>
		/// Cosine pulse: 0 at t = 0 and 1, 1 at t = 0.5, and it repeats every whole unit of t.
		/// </summary>
		public static float EaseCircle(float t)
		{
			return -Mathf.Cos(t * 2.0f * Mathf.PI) * 0.5f + 0.5f;
		}

		// 位置評価用データ
		private class GradeData
		{
			/// <summary>
			/// Score of one candidate cell; GradeSearchPoint resets it to 0 and adds points for
			/// each unit in range.
			/// </summary>
			public int point = -1;
			public Vector2 position = Vector2.zero;

			/// <summary>
			/// Sorts cells by descending score, with nulls placed first.
			/// </summary>
			public class Comparer : IComparer<GradeData>
			{
				public int Compare(GradeData a, GradeData b)
				{
					if (a == null)
					{
						return b != null ? -1 : 0;
					}

					if (b == null)
					{
						return 1;
					}

					// b − a puts the higher score first: scores 3 and 5 give 5 − 3 = 2 > 0, so the
					// 5 cell sorts ahead.
					return b.point - a.point;
				}
			}
		}

		/// <summary>
		/// A value that is either fixed (max not above min) or a range from min to max inclusive;
		/// the properties below keep min and max consistent when either is edited.
		/// </summary>
		[Serializable]
		public class RandomInt : CloneObject<RandomInt>
		{
			// ばらつき最小値
			public int min = -1;

			// ばらつき最大値
			public int max = -1;

			// 初期化関係

			public RandomInt()
			{
			}

			/// <summary>
			/// A single value sets both ends, so the range is off.
			/// </summary>
			public RandomInt(int value)
			{
				min = max = value;
			}

			public RandomInt(int min, int max)
			{
				this.min = min;
				this.max = max;
			}

			// 固有関数
			// 最小値が有効か
			public bool minValid
			{
				get
				{
					// Only a positive min counts as valid; 0 and negatives mean no minimum.
					return 0 < min;
				}
				// Flips validity by negating min through the Min setter (which also keeps max in
				// step), or when min is 0 it sets −1 or 1 to match the requested state.
				set
				{
					if (minValid ^ value)
					{
						// 符号を反転
						Min = min != 0 ? -min : !value ? -1 : 1;
					}
				}
			}

			// 最大値が有効か
			public bool maxValid
			{
				// The range is on only when max is strictly above min.
				get
				{
					return min < max;
				}
				set
				{
					// Turning the range on sets max = min + 1; turning it off collapses max onto
					// min.
					if (maxValid ^ value)
					{
						max = min + (!value ? 0 : 1);
					}
				}
			}

			// 最小値書き込み
			public int Min
			{
				set
				{
					// With an active range, max is lifted so it stays at least value + 1; without
					// one, both ends follow the new value.
					if (maxValid)
					{
						min = value;
						max = Mathf.Max(value + 1, max);
					}
					else
					{
						// どちらも同じ値
						min = max = value;
					}
				}
			}

			// 最大値書き込み
			public int Max
			{
				set
				{
					// Keeps max at least min, or min + 1 with an active range. Example: min 3 and
					// max 3 with Max = 7 gives 7; min 3 with an active range and Max = 2 gives 4.
					max = min + Mathf.Max(!maxValid ? 0 : 1, value - min);
				}
			}

			// 値参照
			public int Value
			{
				get
				{
					// A fixed value returns min; a range draws from the game's random source with
					// max + 1 passed as the upper bound.
					return
						!maxValid
							? min
							: GameManager.instance.RandomRange(min, max + 1);
				}
			}

			// 参照代入
			public void Reflect(RandomInt baseData)
			{
				min = baseData.min;
				max = baseData.max;
			}

			// 表示関数
			public override string ToString()
			{
				// Shows a range as "min~max", for example "3~7", and a fixed value as a single
				// number.
				return max > min
					? min.ToString() + "~" + max.ToString()
					: min.ToString()
					;
			}

			/// <summary>
			/// Adds offset to both ends before formatting, so 3~7 with offset 1 shows "4~8".
			/// </summary>
			public string ToString(int offset)
			{
				return max > min
					? (min + offset).ToString() + "~" + (max + offset).ToString()
					: (min + offset).ToString()
					;
			}

			// ユーティリティ
			// ハッシュ用
			public override int GetHashCode()
			{
				// XOR of both ends, so equal pairs hash the same, as Equals requires.
				return min.GetHashCode() ^ max.GetHashCode();
			}

			// 参照比較用
			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				// Objects that are not RandomInt fall back to the base comparison.
				if (!(obj is RandomInt))
				{
					return base.Equals(obj);
				}

				RandomInt b = (RandomInt)obj;
				return (b.min == min) && (b.max == max);
			}

			// == ! 比較
			public static bool operator ==(RandomInt a, RandomInt b)
			{
				// Compares by value and handles nulls on either side: two nulls are equal and null
				// never equals an instance.
				if (ReferenceEquals(a, null))
				{
					return ReferenceEquals(b, null);
				}
				else if (ReferenceEquals(b, null))
				{
					return false;
				}

				return (a.min == b.min) && (a.max == b.max);
			}

			public static bool operator !=(RandomInt a, RandomInt b)
			{
				if (ReferenceEquals(a, null))
				{
					return !ReferenceEquals(b, null);
				}
				else if (ReferenceEquals(b, null))
				{
					return true;
				}

				return (a.min != b.min) || (a.max != b.max);
			}
		}

		// ラベルの設定
		[Serializable]
		public class LabelSetting : CloneObject<LabelSetting>
		{
			/// <summary>
			/// Defaults for a centered label 600 × 36 that grows in height to fit its text.
			/// </summary>
			public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
			public UILabel.Overflow overflow = UILabel.Overflow.ResizeHeight;
			public int width = 600;
			public int height = 36;
			public int fontSize = 35;

			public LabelSetting() { }

			public void SettingUILabel(UILabel label)
			{
				// A missing label is ignored and nothing is changed.
				if (!label) { return; }

				label.fontSize = fontSize;
				label.pivot = pivot;
				label.width = width;
				label.height = height;
				label.overflowMethod = overflow;
			}
		}

		// 遅延読み込みストリング
		public class LngString
		{
			/// <summary>
			/// Cached translation, filled on first ToString.
			/// </summary>
			private string value;

			private string langId;

			/// <summary>
			/// Private so instances are created only through the implicit conversion from a
			/// language id string.
			/// </summary>
			private LngString(string langId)
			{
				this.langId = langId;
			}

			/// <summary>
			/// A null handle converts to a null string; otherwise the lookup happens at this point.
			/// </summary>
			public static implicit operator string(LngString val)
			{
				return val != null ? val.ToString() : null;
			}

			public static implicit operator LngString(string langId)
			{
				// Empty or null ids yield a null handle, so assigning "" to a label property
				// leaves it null.
				return !string.IsNullOrEmpty(langId) ? new LngString(langId) : null;
			}

			public override string ToString()
			{
				// The text is looked up on first use, so ExternalData must be ready then, not when
				// the id is assigned; a null lookup result is not cached and is looked up again
				// next time.
				return value ?? (value = SingleObject<ExternalData>.instance.GetLanguageData(langId));
			}
		}

		// 遅延読み込みプロパティID
		public class PropertyID
		{
			/// <summary>
			/// Cached shader property id; 0 means not yet looked up.
			/// </summary>
			private int id;
			private string property = string.Empty;

			private PropertyID(string property)
			{
				this.property = property;
			}

			/// <summary>
			/// Converting a null PropertyID throws NullReferenceException, since the getter is
			/// called on it.
			/// </summary>
			public static implicit operator int(PropertyID prop)
			{
				return prop.get;
			}

			public static implicit operator PropertyID(string property)
			{
				return new PropertyID(property);
			}

			// 参照しかしないからゲッタでいいはず
			private int get
			{
				// Looks up the id on first use and caches it; an id that comes back as 0 is looked
				// up again on each access.
				get { return id != 0 ? id : id = Shader.PropertyToID(property); }
			}
		}

		/// <summary>
		/// Animates a float from from to to over a set time with an optional easing; assigning a
		/// float to a CLerp creates one with that float as its duration.
		/// </summary>
		public class CLerp
		{
			private float _from;
			private float _to;
			private float t;
			private float timeInverse;

			private System.Func<float, float> easingFunc;

			private CLerp(float lerpTime)
			{
				// timeInverse is set before lerpTime so the setter below can overwrite it; the
				// easing starts as linear.
				timeInverse = 1f;
				easingFunc = defaultT;

				// A duration of 0 or less is treated as one second.
				this.lerpTime = lerpTime;
			}

			/// <summary>
			/// Assigning null restores the linear easing instead of leaving no function.
			/// </summary>
			public System.Func<float, float> easing
			{
				set
				{
					easingFunc = value ?? defaultT;
				}
			}

			/// <summary>
			/// Ends when t reaches 1; repeat wraps t below 1, so a repeating lerp never reports the
			/// end.
			/// </summary>
			public bool isEnd
			{
				get
				{
					return 1f <= t;
				}
			}

			public float next
			{
				set
				{
					// Starts from the current eased value, so retargeting mid-animation continues
					// from where the value is now without a jump.
					_from = (float)this;
					_to = value;
					t = 0f;
				}
			}

			/// <summary>
			/// Snaps to the value: from and to both become it and t is 1, so the lerp reads as
			/// finished.
			/// </summary>
			public float start
			{
				set
				{
					_from = _to = value;
					t = 1f;
				}
			}

			public float lerpTime
			{
				set
				{
					// Stores the reciprocal so per-frame updates multiply instead of divide: a
					// duration of 0.5 gives 2.
					timeInverse = 1f / (0f < value ? value : 1f);
				}
			}

			public float time
			{
				set
				{
					// Advances by deltaTime × speed / duration and clamps; at 60 fps, speed 1 and
					// duration 0.5 give about 0.033 per frame, finishing in 30 frames.
					t = Mathf.Clamp01(t + Time.deltaTime * value * timeInverse);
				}
			}

			/// <summary>
			/// Like time, but wraps t back into 0..1 so the animation loops.
			/// </summary>
			public float repeat
			{
				set
				{
					t = Mathf.Repeat(t + Time.deltaTime * value * timeInverse, 1f);
				}
			}

			/// <summary>
			/// Sets the progress directly, clamped to 0..1.
			/// </summary>
			public float lerp
			{
				set
				{
					t = Mathf.Clamp01(value);
				}
			}

			public float from
			{
				get
				{
					return _from;
				}
			}

			public float to
			{
				get
				{
					return _to;
				}
			}

			/// <summary>
			/// The current value is from + (to − from) × easing(t); with linear easing, from 10, to
			/// 20 and t 0.25 this is 12.5.
			/// </summary>
			public static implicit operator float(CLerp val)
			{
				return val._from + (val._to - val._from) * val.easingFunc(val.t);
			}

			/// <summary>
			/// The float is the duration, not a start value; from and to both start at 0.
			/// </summary>
			public static implicit operator CLerp(float val)
			{
				return new CLerp(val);
			}

			private static float defaultT(float t)
			{
				return t;
			}
		}

		// 複製用基底クラス
		[Serializable]
		public abstract class CloneObject<T> where T : CloneObject<T>
		{
			/// <summary>
			/// Shallow-copies every field with MemberwiseClone, then lets the subclass replace
			/// reference fields in DeepCopy; each call returns a new object.
			/// </summary>
			public T Clone
			{
				get
				{
					T clone = MemberwiseClone() as T;
					DeepCopy(clone);
					return clone;
				}
			}

			/// <summary>
			/// Subclasses override this to deep-copy arrays, lists or nested objects on the clone;
			/// the default copies nothing more, so reference fields stay shared.
			/// </summary>
			protected virtual void DeepCopy(T clone) { }

			// 拡張クラス用
			protected static ExT ExpandClone<ExT>(ExT sample) where ExT : T
			{
				// A null sample returns null instead of throwing.
				if (sample == null) { return null; }

				ExT clone = sample.MemberwiseClone() as ExT;
				sample.DeepCopy(clone);

				return clone;
			}

			// Deepコピー用プロセス
			// 構造体配列用
			protected static void CloneArrayStruct<ArrayT>(ArrayT[] source, ref ArrayT[] dest)
				where ArrayT : struct
			{
				// Struct elements are copied by value, so the identity mapping is enough to get an
				// independent array.
				CloneArrayT(source, ref dest, s => s);
			}

			// 文字列配列用
			protected static void CloneArrayString(string[] source, ref string[] dest)
			{
				CloneArrayT(source, ref dest, s => s);
			}

			// class用
			protected static void CloneArray<ArrayT>(ArrayT[] source, ref ArrayT[] dest)
				where ArrayT : CloneObject<ArrayT>
			{
				// Each element is cloned through its own Clone, so a null element throws
				// NullReferenceException.
				CloneArrayT(source, ref dest, s => s.Clone);
			}

			// 構造体リスト用
			protected static void CloneListStruct<ListT>(List<ListT> source, ref List<ListT> dest)
				where ListT : struct
			{
				CloneListT(source, ref dest, s => s);
			}

			protected static void CloneListString(List<string> source, ref List<string> dest)
			{
				CloneListT(source, ref dest, s => s);
			}

			protected static void CloneList<ListT>(List<ListT> source, ref List<ListT> dest)
				where ListT : CloneObject<ListT>
			{
				CloneListT(source, ref dest, s => s.Clone);
			}

			/// <summary>
			/// Always allocates a new destination of the source length; a null source throws when
			/// its Length is read.
			/// </summary>
			private static void CloneArrayT<ArrayT>(ArrayT[] source, ref ArrayT[] dest, Func<ArrayT, ArrayT> parse)
			{
				// Replaces whatever dest held, so the clone never shares the source array.
				dest = new ArrayT[source.Length];
				for (int i = 0; i < dest.Length; i++)
				{
					dest[i] = parse(source[i]);
				}
			}

			/// <summary>
			/// Builds a new list in source order, replacing dest.
			/// </summary>
			private static void CloneListT<ListT>(List<ListT> source, ref List<ListT> dest, Func<ListT, ListT> parse)
			{
				dest = new List<ListT>();
				foreach (ListT list in source)
				{
					dest.Add(parse(list));
				}
			}
		}

		// 差分判定用
		public interface IDiff<T>
		{
			/// <summary>
			/// Returns true when the argument differs from this instance.
			/// </summary>
			bool Diff(T diff);
		}

		/// <summary>
		/// Stores a color as four bytes so it can be serialized; each channel goes through 0..255
		/// and loses precision.
		/// </summary>
		[Serializable]
		public class SerializeColor : CloneObject<SerializeColor>, IDiff<SerializeColor>
		{
			/// <summary>
			/// 255 as a float, used to scale channels between 0..1 and 0..255.
			/// </summary>
			private const float BYTE = (float)byte.MaxValue;

			// 初期化
			public byte r;
			public byte g;
			public byte b;
			public byte a;

			public SerializeColor()
			{
			}

			public SerializeColor(Color color)
			{
				// The cast truncates: a channel of 0.5 becomes 127, which reads back as 127 / 255
				// ≈ 0.498.
				r = (byte)(color.r * BYTE);
				g = (byte)(color.g * BYTE);
				b = (byte)(color.b * BYTE);
				a = (byte)(color.a * BYTE);
			}

			// 色受け取り
			public Color Get()
			{
				// Divides each byte by 255 to get channels back in 0..1.
				return new Color(r / BYTE, g / BYTE, b / BYTE, a / BYTE);
			}

			// 差分描画用
			public bool Diff(SerializeColor diff)
			{
				// Exact byte comparison, so any channel change counts as a difference.
				return diff.r != r
					|| diff.g != g
					|| diff.b != b
					|| diff.a != a;
			}

			// 特殊関数
			public static implicit operator SerializeColor(Color color)
			{
				return new SerializeColor(color);
			}

			public static implicit operator Color(SerializeColor color)
			{
				// A null SerializeColor converts to white rather than throwing.
				return color != null ? color.Get() : Color.white;
			}
		}

		/// <summary>
		/// Serializable 2D vector with conversions to Unity vectors; the extra components are zero.
		/// </summary>
		[Serializable]
		public class SerializeVector2 : CloneObject<SerializeVector2>, IDiff<SerializeVector2>
		{
			// 初期化
			public float x;
			public float y;

			public SerializeVector2()
			{
			}

			public SerializeVector2(Vector2 v)
			{
				x = v.x;
				y = v.y;
			}

			// ベクトル受け取り
			public Vector2 Get2()
			{
				return new Vector2(x, y);
			}

			public Vector3 Get3()
			{
				return new Vector3(x, y, 0);
			}

			public Vector3 Get3(float z)
			{
				return new Vector3(x, y, z);
			}

			public Vector4 Get4()
			{
				return new Vector4(x, y, 0, 0);
			}

			public Vector2 Inv2()
			{
				// Component-wise reciprocal; a zero component gives infinity under float division
				// instead of throwing.
				return new Vector2(1f / x, 1f / y);
			}

			public Vector3 Inv3()
			{
				return new Vector3(1f / x, 1f / y, 0);
			}

			public Vector4 Inv4()
			{
				return new Vector4(1f / x, 1f / y, 0, 0);
			}

			// 差分描画用
			public bool Diff(SerializeVector2 diff)
			{
				return diff.x != x
					|| diff.y != y;
			}

			// 特殊関数
			public static implicit operator SerializeVector2(Vector2 v)
			{
				return new SerializeVector2(v);
			}

			public static implicit operator Vector2(SerializeVector2 v)
			{
				// A null instance converts to a zero vector rather than throwing.
				return v != null ? v.Get2() : Vector2.zero;
			}

			public static implicit operator Vector3(SerializeVector2 v)
			{
				return v != null ? v.Get3() : Vector3.zero;
			}

			public static implicit operator Vector4(SerializeVector2 v)
			{
				return v != null ? v.Get4() : Vector4.zero;
			}
		}

		/// <summary>
		/// Serializable 4D vector; conversions to smaller vectors drop the trailing components.
		/// </summary>
		[Serializable]
		public class SerializeVector4 : CloneObject<SerializeVector4>, IDiff<SerializeVector4>
		{
			// 初期化
			public float x;
			public float y;
			public float z;
			public float w;

			public SerializeVector4()
			{
			}

			public SerializeVector4(Vector4 v)
			{
				x = v.x;
				y = v.y;
				z = v.z;
				w = v.w;
			}

			// ベクトル受け取り
			public Vector2 Get2()
			{
				return new Vector2(x, y);
			}

			public Vector3 Get3()
			{
				return new Vector3(x, y, z);
			}

			public Vector4 Get4()
			{
				return new Vector4(x, y, z, w);
			}

			public Vector2 Inv2()
			{
				return new Vector2(1f / x, 1f / y);
			}

			public Vector3 Inv3()
			{
				return new Vector3(1f / x, 1f / y, 1f / z);
			}

			public Vector4 Inv4()
			{
				return new Vector4(1f / x, 1f / y, 1f / z, 1f / w);
			}

			// 差分描画用
			public bool Diff(SerializeVector4 diff)
			{
				return diff.x != x
					|| diff.y != y
					|| diff.z != z
					|| diff.w != w;
			}

			// 特殊関数
			public static implicit operator SerializeVector4(Vector4 v)
			{
				return new SerializeVector4(v);
			}

			/// <summary>
			/// Keeps only x and y; null gives zero.
			/// </summary>
			public static implicit operator Vector2(SerializeVector4 v)
			{
				return v != null ? v.Get2() : Vector2.zero;
			}

			public static implicit operator Vector3(SerializeVector4 v)
			{
				return v != null ? v.Get3() : Vector3.zero;
			}

			public static implicit operator Vector4(SerializeVector4 v)
			{
				return v != null ? v.Get4() : Vector4.zero;
			}
		}

		/// <summary>
		/// Plain serializable value holders; each larger Group derives from the smaller one, so a
		/// Group&lt;T1, T2&gt; can be passed where a Group&lt;T1&gt; is expected.
		/// </summary>
		[Serializable]
		public class Group<T1>
		{
			public T1 v1;

			public Group(T1 v1)
			{
				this.v1 = v1;
			}
		}

		/// <summary>
		/// Adds the second field while inheriting v1.
		/// </summary>
		[Serializable]
		public class Group<T1, T2> : Group<T1>
		{
			public T2 v2;

			public Group(T1 v1, T2 v2) : base(v1)
			{
				this.v2 = v2;
			}
		}

		[Serializable]
		public class Group<T1, T2, T3> : Group<T1, T2>
		{
			public T3 v3;

			public Group(T1 v1, T2 v2, T3 v3) : base(v1, v2)
			{
				this.v3 = v3;
			}
		}

		[Serializable]
		public class Group<T1, T2, T3, T4> : Group<T1, T2, T3>
		{
			public T4 v4;

			public Group(T1 v1, T2 v2, T3 v3, T4 v4) : base(v1, v2, v3)
			{
				this.v4 = v4;
			}
		}

		// 選択ルーチン
		public interface IModuleAccessor
		{
			/// <summary>
			/// The target selectors in this class read mapPosition, hp, maxHp, range and attribute
			/// from this interface.
			/// </summary>
			int uniqueId { get; }

			int hp { get; }

			int maxHp { get; }

			int power { get; }

			int def { get; }

			/// <summary>
			/// GetCircleTarget compares this value to choose the smallest or largest range.
			/// </summary>
			int range { get; }

			/// <summary>
			/// GetAttrNearTarget matches this against 1..5 for the Attr1..Attr5 AI types.
			/// </summary>
			int attribute { get; }

			int attribute2 { get; }

			// 攻撃側か
			bool isAttacker { get; }

			// 防御側か
			bool isDefender { get; }

			// 敵側か
			bool isEnemy { get; }

			// 自軍か
			bool isPlayer { get; }

			bool isFieldMount { get; }

			Vector2 dir { get; set; }

			Vector2 WaistTopPosition { get; }

			// マップ座標
			Vector2 mapPosition { get; }

			// 表示座標
			Vector2 viewPosition { get; }

			// 衝突位置
			Vector2 collisionPosition { get; }

			// 板座標
			Vector2 platePosition { get; }

			SpriteUserSettingManager.ICallObject callObject { get; }

			// 盲目エフェクト開始(終了はEnd)
			void BlindBegin();
			void BlindClear();
			void BlindRestart();
			void BlindEnd();
		}

		// 戦闘アイテムレア度
		public enum ItemLevelType
		{
			/// <summary>
			/// Max follows the last level, so it equals the number of levels, 3.
			/// </summary>
			Normal  = 0,
			Rare    = 1,
			SRare   = 2,
			Max,
		}
		
		// モーションタイプ取得
		public enum MotionType
		{
			/// <summary>
			/// The value becomes the top part of a GetUnitMotionId id, where it is clamped to 0..9.
			/// </summary>
			Normal	= 0,
			Attack	= 1,
			Spell	= 2,
			Stand	= 3,
		}

		// UIPanelオーダー層
		public enum OrderLayer
		{
			/// <summary>
			/// GetOrderLayerValue turns each layer into a panel sorting order.
			/// </summary>
			Normal		= 0,
			Middle		= 1,
			Back		= 2,
			BackUnder	= 3,
			Finish		= 4,
			Ground		= 5,
		}
	}
}
