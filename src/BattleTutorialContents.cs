/*
 * Builds the scripted step lists for two battle tutorials. DefaultSetting fills the static
 * LngString fields with text keys. GetTutorial0 and GetTutorial1 then build new
 * BattleTutorialManager.BattleTutorialEvent arrays that mix inline string keys with those fields.
 * The getters read the fields at the moment they are called, so DefaultSetting has to run first;
 * otherwise every slot that takes a field gets the default value of LngString. Each entry pairs a
 * CheckPoint with an integer, a focus, a cursor and a ControlMask, and its index in the array is
 * the only ordering it carries.
 */
using System;
using UnityEngine;

using static GameBattle.GameUtility;

/// <summary>
/// Holds no instance state. The ten LngString fields are the only shared state: DefaultSetting
/// writes them, and the two getters read them.
/// </summary>
public static class BattleTutorialContents
{
	/// <summary>
	/// L1_0 through L1_5 are read only by GetTutorial0. Each one goes into a step that passes null
	/// for its inline key, so the field supplies that step's text. L1_0 sits in the first attack
	/// prompt, with CursorType.ToTarget and ControlMask.FieldAttack.
	/// </summary>
	private static LngString L1_0;
	/// <summary>
	/// L1_1 is read by the step after the icon-touch prompt. That step uses ControlMask.SkillChange
	/// with FocusType.Keep and CursorType.Keep, and the next entry waits on a ChangeSkill
	/// checkpoint.
	/// </summary>
	private static LngString L1_1;
	/// <summary>
	/// L1_2 is the only field passed with the integer 3 and CursorType.ToSkill. The step that reads
	/// it is followed by an ActionEnd step.
	/// </summary>
	private static LngString L1_2;
	/// <summary>
	/// L1_3 is the only field passed with the integer 2. It is read by a FieldAttack step that
	/// comes after the run of HpBar and Keep focus steps.
	/// </summary>
	private static LngString L1_3;
	/// <summary>
	/// L1_4 is read by two consecutive entries, one at an Event checkpoint and one at a ChangeSkill
	/// checkpoint, both with ControlMask.SkillChange. A new key here changes both steps at once.
	/// </summary>
	private static LngString L1_4;
	/// <summary>
	/// L1_5 feeds the last FieldAttack step of GetTutorial0. It is followed by an ActionEnd step
	/// and then the closing FreeExceptBuddy step.
	/// </summary>
	private static LngString L1_5;

	/// <summary>
	/// L2_0 through L2_3 are read only by GetTutorial1. L2_0 goes with ControlMask.ExAttack20 and
	/// CursorType.ToTarget, the only use of that mask in either list.
	/// </summary>
	private static LngString L2_0;
	/// <summary>
	/// L2_1 is read by the single ControlMask.BuddyChange step. The entry after it waits on the
	/// ChangeBuddy checkpoint.
	/// </summary>
	private static LngString L2_1;
	/// <summary>
	/// L2_2 is read by a FieldAttack step whose next entry is a TurnChangeStart checkpoint, not an
	/// ActionEnd one.
	/// </summary>
	private static LngString L2_2;
	/// <summary>
	/// L2_3 is read by the only ControlMask.FriendAttack step. It keeps the cursor that the
	/// preceding CursorType.ToFriend step set.
	/// </summary>
	private static LngString L2_3;


	/// <summary>
	/// コンテンツデータを一箇所で修正する為の物
	/// 使用する物を全てここに入れるのが好ましい
	/// </summary>
	public static void DefaultSetting()
	{
		// Each line assigns a string literal to a LngString field, so LngString must convert
		// implicitly from string. Running this method again only reassigns the same keys. Arrays
		// already returned by the getters keep the values they captured when they were built.
		L1_0 = "tutorial_134";
		L1_1 = "tutorial_141";
		// L1_2 is set to "tutorial_27". The step that reads it passes "tutorial_26", the key of the
		// step just before it, as its trailing argument. Keep the two in step when one of them
		// changes.
		L1_2 = "tutorial_27";
		// "tutorial_37", "tutorial_46" and "tutorial_49" fill the gaps in GetTutorial0's inline
		// keys (36 to 38, 45 to 47 and 48 to 50). Each fills the gap at the exact spot where its
		// field is read.
		L1_3 = "tutorial_37";
		L1_4 = "tutorial_46";
		L1_5 = "tutorial_49";

		// "tutorial_81" likewise fills the gap between the inline keys "tutorial_80" and
		// "tutorial_82" around the step that reads L2_2. The other L2 keys, like L1_0 and L1_1,
		// use numbers outside the inline runs.
		L2_0 = "tutorial_135";
		L2_1 = "tutorial_143";
		L2_2 = "tutorial_81";
		L2_3 = "tutorial_144";
	}

	/// <summary>
	/// 初期チュートリアル(１回目)
	/// </summary>
	public static BattleTutorialManager.BattleTutorialEvent[] GetTutorial0()
	{
		// A new array is allocated on every call, so a caller can change its copy without
		// affecting later calls. Field values are read here, at call time. The trailing
		// fifth-from-last argument pattern is as follows: every step that passes a field with
		// FieldAttack repeats, as its last argument, the inline key of the entry just before it
		// (for example, "tutorial_21" before L1_0), while the SkillChange steps pass no trailing
		// argument. A nonzero value in the second argument appears only on entries that carry a
		// field. The value in the fifth argument is the same across each run of consecutive steps.
		// Inline-key entries almost all use ControlMask.Stop; the exception is "tutorial_44",
		// which uses ChakraMax. Entries with neither a key nor a field release input with
		// FieldAttack or FreeExceptBuddy, apart from one that uses Stop with a value of 0.
		return new BattleTutorialManager.BattleTutorialEvent[]
		{
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeStart, 0, null, "tutorial_17", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_18", -100, BattleTutorialManager.FocusType.Target, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeEnd, 0, null, "tutorial_19", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_20", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_21", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 1, L1_0, null, -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToTarget, BattleTutorialManager.ControlMask.FieldAttack, "tutorial_21" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ActionEnd, 0, null, "tutorial_22", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, -200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack ),

			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeStart, 0, null, "tutorial_23", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_24", 400, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.IconTouch, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, L1_1, null, 400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.Keep, BattleTutorialManager.ControlMask.SkillChange ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ChangeSkill, 0, null, "tutorial_25", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_26", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 3, L1_2, null, 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToSkill, BattleTutorialManager.ControlMask.FieldAttack, "tutorial_26" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ActionEnd, 0, null, "tutorial_28", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),

			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_29", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_30", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_31", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.EnemyWaveBossEnd, 0, null, "tutorial_32", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_33", -400, BattleTutorialManager.FocusType.HpBar, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_34", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_35", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_36", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 2, L1_3, null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack, "tutorial_36" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ActionEnd, 0, null, "tutorial_38", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_39", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_40", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeEnd, 0, null, "tutorial_42", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_43", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_44", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.ChakraMax ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_45", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.IconTouch, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, L1_4, null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep, BattleTutorialManager.ControlMask.SkillChange ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ChangeSkill, 0, L1_4, null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep, BattleTutorialManager.ControlMask.SkillChange ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ChangeSkill, 0, null, "tutorial_47", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_48", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 1, L1_5, null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack, "tutorial_48" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ActionEnd, 0, null, "tutorial_50", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_51", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FreeExceptBuddy ),
		};
	}

	/// <summary>
	/// Builds the second tutorial script in the same shape as GetTutorial0, reading L2_0 through
	/// L2_3 at call time. It adds the ChangeBuddy and NextFloorStart checkpoints and ends with two
	/// ControlMask.Free steps, one before the NextFloorStart run and one at the end.
	/// </summary>
	public static BattleTutorialManager.BattleTutorialEvent[] GetTutorial1()
	{
		// As in GetTutorial0, each field-carrying step with an attack mask (ExAttack20,
		// FieldAttack or FriendAttack) repeats, as its trailing argument, the inline key of the
		// entry just before it. The BuddyChange step for L2_1 passes none. Only L2_0 and L2_2
		// carry the integer 1, and L2_3 carries 0. Steps that use FocusType.Keep or
		// CursorType.Keep come after a step that set a focus or cursor, such as IconAttribute,
		// Attribute, CurrentIcon, IconSlide or ToFriend. Reordering entries would separate a Keep
		// from the setting it continues.
		return new BattleTutorialManager.BattleTutorialEvent[]
		{
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeStart, 0, null, "tutorial_68", 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_69", 0, BattleTutorialManager.FocusType.IconAttribute, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_70", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_71", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_72", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_73", 0, BattleTutorialManager.FocusType.Attribute, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_74", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_75", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 1, L2_0, null, 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToTarget, BattleTutorialManager.ControlMask.ExAttack20, "tutorial_75" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeStart, 0, null, "tutorial_76", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_77", 200, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_78", 200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.IconSlide, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, L2_1, null, 200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.Keep, BattleTutorialManager.ControlMask.BuddyChange ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ChangeBuddy, 0, null, "tutorial_79", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_80", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 1, L2_2, null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.FieldAttack, "tutorial_80" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.TurnChangeStart, 0, null, "tutorial_82", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_83", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_84", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_85", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_86", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToFriend, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, L2_3, null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep, BattleTutorialManager.ControlMask.FriendAttack, "tutorial_86" ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.ActionEnd, 0, null, "tutorial_88", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_89", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_90", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_91", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_92", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_93", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Free ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.NextFloorStart, 0, null, "tutorial_94", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_95", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, "tutorial_96", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Stop ),
			new BattleTutorialManager.BattleTutorialEvent(BattleTutorialManager.CheckPoint.Event, 0, null, null, -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None, BattleTutorialManager.ControlMask.Free ),
		};
	}

}
