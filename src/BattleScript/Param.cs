/*
 * Turns a skill script into an ordered list of DetailScript objects. A script is a string of
 * '&'-separated entries, or an array of entries; each entry is a ':'-separated list whose first
 * token names the script type and whose other tokens are its arguments. Decipher normalizes the
 * name and looks it up in a shared name-to-number table built on first use; a switch on that
 * number picks the class to create. Recognized entries receive their arguments and are kept in
 * order, while unrecognized ones are dropped without notice. Callers then enumerate the kept
 * details with foreach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleScript;

namespace BattleScript
{
	/// <summary>
	/// Enumerating yields the parsed details in the order their entries appeared in the script.
	/// Every pass yields the same list, since parsing happens once in the constructor.
	/// </summary>
	public class Param : IEnumerable<DetailScript>, IEnumerable
	{
		/// <summary>
		/// Maps a normalized script name to the case number used by the switch in Decipher. It is
		/// static, so every Param shares one table, and it stays null until the first entry any
		/// Param parses builds it.
		/// </summary>
		private static Dictionary<string, int> fan;

		/// <summary>
		/// Holds only recognized entries, in script order; each is a new instance created for this
		/// Param.
		/// </summary>
		private List<DetailScript> details = new List<DetailScript>();

		/// <summary>
		/// Built fresh on each read and always empty, so changes a caller makes to the returned
		/// list have no effect here.
		/// </summary>
		public List<string> debug_unusedScripts
		{
			get
			{
				return new List<string>();
			}
		}

		/// <summary>
		/// Reads as string.Empty whatever the script held, including scripts with unrecognized
		/// entries.
		/// </summary>
		public string debug_paramError
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Each array element is treated as one entry and is not split on '&amp;'. An empty element
		/// still reaches Decipher, where its empty name matches no key and it is skipped. A null
		/// array throws when Decipher reads its Length.
		/// </summary>
		public Param(string[] scripts)
		{
			Decipher(scripts, isLog: true);
		}

		/// <summary>
		/// ConnectBuff builds its Param this way from the skill's script, with isLog set to true.
		/// </summary>
		public Param(string script)
			: this(script, isLog: true)
		{
		}

		/// <summary>
		/// Splits on '&amp;' and drops empty pieces, so "Heal:100&amp;&amp;Barrier:50" yields two
		/// entries, "Heal:100" and "Barrier:50". A null script throws at Split before anything is
		/// parsed.
		/// </summary>
		public Param(string script, bool isLog)
		{
			// Only '&' separates entries, so ':' and every other character stay inside each entry
			// for Decipher to split.
			string[] scripts = script.Split(new char[1]
			{
				'&'
			}, StringSplitOptions.RemoveEmptyEntries);
			Decipher(scripts, isLog);
		}

		/// <summary>
		/// Walks the entries in order, and each one produces at most one detail. For "Atk_Up:10:3"
		/// the tokens are "Atk_Up", "10" and "3", and the key becomes "atkup". The table gives 8,
		/// so the switch creates a Script_AtkUp, which receives the arguments "10" and "3" with the
		/// underscore flag set to true.
		/// </summary>
		private void Decipher(string[] scripts, bool isLog)
		{
			int num = scripts.Length;
			for (int i = 0; i < num; i++)
			{
				// Split always returns at least one element, even for an empty entry, so the
				// Dequeue below never runs on an empty queue.
				Queue<string> queue = new Queue<string>(scripts[i].Split(':'));
				// The first token is the name; whatever stays in the queue afterwards becomes the
				// arguments, in their original order.
				string text = queue.Dequeue();
				DetailScript detailScript = null;
				// Underscores are removed and letters lowered only for the lookup, so "Atk_Up",
				// "AtkUp" and "ATKUP" all reach the same class. The original text is kept because
				// the underscore check further down reads it.
				string key = text.Replace("_", string.Empty).ToLower();
				if (key != null)
				{
					// Built once, on the first entry any Param parses, and reused afterwards; the
					// table is assigned to fan only after every key has been added.
					if (fan == null)
					{
						// The capacity of 191 equals the number of keys, numbered 0 to 190.
						Dictionary<string, int> dictionary = new Dictionary<string, int>(191);
						// Every key is written lowercase and without underscores, matching the
						// normalized form; a key written any other way could never be found.
						// Dictionary.Add throws on a repeated key, so a new entry must be distinct
						// after normalization.
						dictionary.Add("attack", 0);
						dictionary.Add("absattack", 1);
						dictionary.Add("fixattack", 2);
						dictionary.Add("percentattack", 3);
						dictionary.Add("heal", 4);
						dictionary.Add("setlife", 5);
						dictionary.Add("chakraheal", 6);
						dictionary.Add("chakradamage", 7);
						dictionary.Add("atkup", 8);
						dictionary.Add("protect", 9);
						dictionary.Add("barrier", 10);
						dictionary.Add("addscapegoat", 11);
						dictionary.Add("atkdown", 12);
						dictionary.Add("slip", 13);
						dictionary.Add("healbind", 14);
						dictionary.Add("bind", 15);
						dictionary.Add("sharebind", 16);
						dictionary.Add("skillbind", 17);
						dictionary.Add("changebind", 18);
						dictionary.Add("chakrabind", 19);
						dictionary.Add("atkupreset", 20);
						dictionary.Add("protectreset", 21);
						dictionary.Add("barrierreset", 22);
						dictionary.Add("allupreset", 23);
						dictionary.Add("atkdownreset", 24);
						dictionary.Add("slipreset", 25);
						dictionary.Add("healbindreset", 26);
						dictionary.Add("bindreset", 27);
						dictionary.Add("skillbindreset", 28);
						dictionary.Add("changebindreset", 29);
						dictionary.Add("chakrabindreset", 30);
						dictionary.Add("alldownreset", 31);
						dictionary.Add("atkdownattack", 32);
						dictionary.Add("slipattack", 33);
						dictionary.Add("healbindattack", 34);
						dictionary.Add("bindattack", 35);
						dictionary.Add("skillbindattack", 36);
						dictionary.Add("changebindattack", 37);
						dictionary.Add("chakrabindattack", 38);
						dictionary.Add("addresatkdown", 39);
						dictionary.Add("addresslip", 40);
						dictionary.Add("addreshealbind", 41);
						dictionary.Add("addresbind", 42);
						dictionary.Add("addresskillbind", 43);
						dictionary.Add("addreschangebind", 44);
						dictionary.Add("addreschakrabind", 45);
						dictionary.Add("resatkdown", 46);
						dictionary.Add("resslip", 47);
						dictionary.Add("reshealbind", 48);
						dictionary.Add("resbind", 49);
						dictionary.Add("resskillbind", 50);
						dictionary.Add("reschangebind", 51);
						dictionary.Add("reschakrabind", 52);
						dictionary.Add("attackcounter", 53);
						dictionary.Add("scapegoat", 54);
						dictionary.Add("attackcountersensor", 55);
						dictionary.Add("scapegoatsensor", 56);
						dictionary.Add("protectsensor", 57);
						dictionary.Add("protectsensorattack", 58);
						dictionary.Add("atkrise", 59);
						dictionary.Add("criticalrise", 60);
						dictionary.Add("turninc", 61);
						dictionary.Add("turnincskill", 62);
						dictionary.Add("turnincsecret", 63);
						dictionary.Add("startupchakra", 64);
						dictionary.Add("startupchakrasolo", 65);
						dictionary.Add("startupchakrapvp", 66);
						dictionary.Add("atkfall", 67);
						dictionary.Add("criticalfall", 68);
						dictionary.Add("turndec", 69);
						dictionary.Add("hprise", 70);
						dictionary.Add("chakrarise", 71);
						dictionary.Add("relief", 72);
						dictionary.Add("attrrelief", 73);
						dictionary.Add("invalidateatk", 74);
						dictionary.Add("invalidatesklscrt", 75);
						dictionary.Add("atkdownkiller", 76);
						dictionary.Add("slipkiller", 77);
						dictionary.Add("healbindkiller", 78);
						dictionary.Add("bindkiller", 79);
						dictionary.Add("skillbindkiller", 80);
						dictionary.Add("changebindkiller", 81);
						dictionary.Add("chakrabindkiller", 82);
						dictionary.Add("debuffkiller", 83);
						dictionary.Add("atkdownriseup", 84);
						dictionary.Add("slipriseup", 85);
						dictionary.Add("healbindriseup", 86);
						dictionary.Add("bindriseup", 87);
						dictionary.Add("skillbindriseup", 88);
						dictionary.Add("absorption", 89);
						dictionary.Add("nextmapheal", 90);
						dictionary.Add("nextmapchakra", 91);
						dictionary.Add("nextmapdispel", 92);
						dictionary.Add("attrabs", 93);
						dictionary.Add("attrcounter", 94);
						dictionary.Add("noattrattack", 95);
						dictionary.Add("barrierpass", 96);
						dictionary.Add("barrierbreak", 97);
						dictionary.Add("chainatkup", 98);
						dictionary.Add("chaincritical", 99);
						dictionary.Add("chainheal", 100);
						dictionary.Add("chainchakraheal", 101);
						dictionary.Add("chainabsorption", 102);
						dictionary.Add("chainnoattrattack", 103);
						dictionary.Add("chainatkdown", 104);
						dictionary.Add("chainslip", 105);
						dictionary.Add("chainhealbind", 106);
						dictionary.Add("chainbind", 107);
						dictionary.Add("chainskillbind", 108);
						dictionary.Add("chainchangebind", 109);
						dictionary.Add("chainchakrabind", 110);
						dictionary.Add("instead", 111);
						dictionary.Add("status", 112);
						dictionary.Add("circlechange", 113);
						dictionary.Add("attrkiller", 114);
						dictionary.Add("counterskill", 115);
						dictionary.Add("attacklink", 116);
						dictionary.Add("gimmickpoison", 117);
						dictionary.Add("gimmickchakradmg", 118);
						dictionary.Add("gimmickdamage", 119);
						dictionary.Add("gimmickheal", 120);
						dictionary.Add("gimmickattrboost", 121);
						dictionary.Add("gimmickbarrier", 122);
						dictionary.Add("gimmickscapegoat", 123);
						dictionary.Add("gimmickchakraheal", 124);
						dictionary.Add("gimmickchangebind", 125);
						dictionary.Add("gimmickbind", 126);
						dictionary.Add("gimmickinvalid", 127);
						dictionary.Add("healboost", 128);
						dictionary.Add("skillhealboost", 129);
						dictionary.Add("secrethealboost", 130);
						dictionary.Add("dmgboost", 131);
						dictionary.Add("skilldmgboost", 132);
						dictionary.Add("secretdmgboost", 133);
						dictionary.Add("probboost", 134);
						dictionary.Add("skillprobboost", 135);
						dictionary.Add("secretprobboost", 136);
						dictionary.Add("changetargetskill", 137);
						dictionary.Add("changetargetsecret", 138);
						dictionary.Add("changeconsumeskill", 139);
						dictionary.Add("changeconsumesecret", 140);
						dictionary.Add("gimmickburst", 141);
						dictionary.Add("blowinvalid", 142);
						dictionary.Add("followinvalid", 143);
						dictionary.Add("speedup", 144);
						dictionary.Add("speeddown", 145);
						dictionary.Add("speeddownattack", 146);
						dictionary.Add("speedrise", 147);
						dictionary.Add("speedfall", 148);
						dictionary.Add("damagedchakraheal", 149);
						dictionary.Add("turnheal", 150);
						dictionary.Add("forcedchangebuddy", 151);
						dictionary.Add("ignoregimmick", 152);
						dictionary.Add("ignoregimmickpoison", 153);
						dictionary.Add("ignoregimmickchakradmg", 154);
						dictionary.Add("lineback", 155);
						dictionary.Add("firstatkup", 156);
						dictionary.Add("atkuphplessthan", 157);
						dictionary.Add("spduphplessthan", 158);
						dictionary.Add("buildup", 159);
						dictionary.Add("defeatedheal", 160);
						dictionary.Add("defeatedfrontheal", 161);
						dictionary.Add("defeateddamage", 162);
						dictionary.Add("defeatedbuildup", 163);
						dictionary.Add("typekiller", 164);
						dictionary.Add("addrelief", 165);
						dictionary.Add("chainatkupbuff", 166);
						dictionary.Add("ignorerelief", 167);
						dictionary.Add("advantageup", 168);
						dictionary.Add("disadvantageup", 169);
						dictionary.Add("addattrkiller", 170);
						// "changeattrbute" and "changeattribute" are separate keys with separate
						// numbers, so both spellings in a script are recognized.
						dictionary.Add("changeattrbute", 171);
						dictionary.Add("changeattribute", 172);
						dictionary.Add("probchakraheal", 173);
						dictionary.Add("attackedchakraheal", 174);
						dictionary.Add("resspeeddown", 175);
						dictionary.Add("addresspeeddown", 176);
						dictionary.Add("badconditionatkrise", 177);
						dictionary.Add("invertheal", 178);
						dictionary.Add("resinvertheal", 179);
						dictionary.Add("addresinvertheal", 180);
						dictionary.Add("restrictattack", 181);
						dictionary.Add("resrestrictattack", 182);
						dictionary.Add("addresrestrictattack", 183);
						dictionary.Add("restrictarea", 184);
						dictionary.Add("resrestrictarea", 185);
						dictionary.Add("addresrestrictarea", 186);
						dictionary.Add("addcriticalrise", 187);
						dictionary.Add("criticaldamageup", 188);
						dictionary.Add("addcriticaldamageup", 189);
						dictionary.Add("randomattribute", 190);
						fan = dictionary;
					}
					int value;
					// A name not in the table leaves detailScript null, and the entry is skipped
					// below.
					if (fan.TryGetValue(key, out value))
					{
						// The numbers are only the link between the table and this switch: case n
						// must create the class for the key added with value n. Renumbering one
						// side without the other would create the wrong script for a name, and a
						// number with no case would leave its entry dropped.
						switch (value)
						{
						// Every case creates a new object, so details never share state between
						// entries or between Param instances.
						case 0:
							detailScript = new Script_Attack();
							break;
						case 1:
							detailScript = new Script_AbsAttack();
							break;
						case 2:
							detailScript = new Script_FixAttack();
							break;
						case 3:
							detailScript = new Script_PercentAttack();
							break;
						case 4:
							detailScript = new Script_Heal();
							break;
						case 5:
							detailScript = new Script_SetLife();
							break;
						// Names that differ only by underscores or letter case land on the same
						// case; for example "Chakra_Heal" and "chakraheal" both reach case 6.
						case 6:
							detailScript = new Script_ChakraHeal();
							break;
						case 7:
							detailScript = new Script_ChakraDamage();
							break;
						case 8:
							detailScript = new Script_AtkUp();
							break;
						case 9:
							detailScript = new Script_Protect();
							break;
						case 10:
							detailScript = new Script_Barrier();
							break;
						case 11:
							detailScript = new Script_AddScapeGoat();
							break;
						case 12:
							detailScript = new Script_AtkDown();
							break;
						case 13:
							detailScript = new Script_Slip();
							break;
						case 14:
							detailScript = new Script_HealBind();
							break;
						case 15:
							detailScript = new Script_Bind();
							break;
						case 16:
							detailScript = new Script_ShareBind();
							break;
						case 17:
							detailScript = new Script_SkillBind();
							break;
						case 18:
							detailScript = new Script_ChangeBind();
							break;
						case 19:
							detailScript = new Script_ChakraBind();
							break;
						case 20:
							detailScript = new Script_AtkUpReset();
							break;
						case 21:
							detailScript = new Script_ProtectReset();
							break;
						case 22:
							detailScript = new Script_BarrierReset();
							break;
						case 23:
							detailScript = new Script_AllUpReset();
							break;
						case 24:
							detailScript = new Script_AtkDownReset();
							break;
						case 25:
							detailScript = new Script_SlipReset();
							break;
						case 26:
							detailScript = new Script_HealBindReset();
							break;
						case 27:
							detailScript = new Script_BindReset();
							break;
						case 28:
							detailScript = new Script_SkillBindReset();
							break;
						case 29:
							detailScript = new Script_ChangeBindReset();
							break;
						case 30:
							detailScript = new Script_ChakraBindReset();
							break;
						case 31:
							detailScript = new Script_AllDownReset();
							break;
						case 32:
							detailScript = new Script_AtkDownAttack();
							break;
						case 33:
							detailScript = new Script_SlipAttack();
							break;
						case 34:
							detailScript = new Script_HealBindAttack();
							break;
						case 35:
							detailScript = new Script_BindAttack();
							break;
						case 36:
							detailScript = new Script_SkillBindAttack();
							break;
						case 37:
							detailScript = new Script_ChangeBindAttack();
							break;
						case 38:
							detailScript = new Script_ChakraBindAttack();
							break;
						case 39:
							detailScript = new Script_AddResAtkDown();
							break;
						case 40:
							detailScript = new Script_AddResSlip();
							break;
						case 41:
							detailScript = new Script_AddResHealBind();
							break;
						case 42:
							detailScript = new Script_AddResBind();
							break;
						case 43:
							detailScript = new Script_AddResSkillBind();
							break;
						case 44:
							detailScript = new Script_AddResChangeBind();
							break;
						case 45:
							detailScript = new Script_AddResChakraBind();
							break;
						case 46:
							detailScript = new Script_ResAtkDown();
							break;
						case 47:
							detailScript = new Script_ResSlip();
							break;
						case 48:
							detailScript = new Script_ResHealBind();
							break;
						case 49:
							detailScript = new Script_ResBind();
							break;
						case 50:
							detailScript = new Script_ResSkillBind();
							break;
						case 51:
							detailScript = new Script_ResChangeBind();
							break;
						case 52:
							detailScript = new Script_ResChakraBind();
							break;
						case 53:
							detailScript = new Script_AttackCounter();
							break;
						case 54:
							detailScript = new Script_ScapeGoat();
							break;
						case 55:
							detailScript = new Script_AttackCounterSensor();
							break;
						case 56:
							detailScript = new Script_ScapeGoatSensor();
							break;
						case 57:
							detailScript = new Script_ProtectSensor();
							break;
						case 58:
							detailScript = new Script_ProtectSensorAttack();
							break;
						case 59:
							detailScript = new Script_AtkRise();
							break;
						case 60:
							detailScript = new Script_CriticalRise();
							break;
						case 61:
							detailScript = new Script_TurnInc();
							break;
						case 62:
							detailScript = new Script_TurnIncSkill();
							break;
						case 63:
							detailScript = new Script_TurnIncSecret();
							break;
						case 64:
							detailScript = new Script_StartUpChakra();
							break;
						case 65:
							detailScript = new Script_StartUpChakraSolo();
							break;
						case 66:
							detailScript = new Script_StartUpChakraPvP();
							break;
						case 67:
							detailScript = new Script_AtkFall();
							break;
						case 68:
							detailScript = new Script_CriticalFall();
							break;
						case 69:
							detailScript = new Script_TurnDec();
							break;
						case 70:
							detailScript = new Script_HpRise();
							break;
						case 71:
							detailScript = new Script_ChakraRise();
							break;
						case 72:
							detailScript = new Script_Relief();
							break;
						case 73:
							detailScript = new Script_AttrRelief();
							break;
						case 74:
							detailScript = new Script_InvalidateAtk();
							break;
						case 75:
							detailScript = new Script_InvalidateSklScrt();
							break;
						case 76:
							detailScript = new Script_AtkDownKiller();
							break;
						case 77:
							detailScript = new Script_SlipKiller();
							break;
						case 78:
							detailScript = new Script_HealBindKiller();
							break;
						case 79:
							detailScript = new Script_BindKiller();
							break;
						case 80:
							detailScript = new Script_SkillBindKiller();
							break;
						case 81:
							detailScript = new Script_ChangeBindKiller();
							break;
						case 82:
							detailScript = new Script_ChakraBindKiller();
							break;
						case 83:
							detailScript = new Script_DebuffKiller();
							break;
						case 84:
							detailScript = new Script_AtkDownRiseUp();
							break;
						case 85:
							detailScript = new Script_SlipRiseUp();
							break;
						case 86:
							detailScript = new Script_HealBindRiseUp();
							break;
						case 87:
							detailScript = new Script_BindRiseUp();
							break;
						case 88:
							detailScript = new Script_SkillBindRiseUp();
							break;
						case 89:
							detailScript = new Script_Absorption();
							break;
						case 90:
							detailScript = new Script_NextMapHeal();
							break;
						case 91:
							detailScript = new Script_NextMapChakra();
							break;
						case 92:
							detailScript = new Script_NextMapDispel();
							break;
						case 93:
							detailScript = new Script_AttrAbs();
							break;
						case 94:
							detailScript = new Script_AttrCounter();
							break;
						case 95:
							detailScript = new Script_NoAttrAttack();
							break;
						case 96:
							detailScript = new Script_BarrierPass();
							break;
						case 97:
							detailScript = new Script_BarrierBreak();
							break;
						case 98:
							detailScript = new Script_ChainAtkUp();
							break;
						case 99:
							detailScript = new Script_ChainCritical();
							break;
						case 100:
							detailScript = new Script_ChainHeal();
							break;
						case 101:
							detailScript = new Script_ChainChakraHeal();
							break;
						case 102:
							detailScript = new Script_ChainAbsorption();
							break;
						case 103:
							detailScript = new Script_ChainNoAttrAttack();
							break;
						case 104:
							detailScript = new Script_ChainAtkDown();
							break;
						case 105:
							detailScript = new Script_ChainSlip();
							break;
						case 106:
							detailScript = new Script_ChainHealBind();
							break;
						case 107:
							detailScript = new Script_ChainBind();
							break;
						case 108:
							detailScript = new Script_ChainSkillBind();
							break;
						case 109:
							detailScript = new Script_ChainChangeBind();
							break;
						case 110:
							detailScript = new Script_ChainChakraBind();
							break;
						case 111:
							detailScript = new Script_Instead();
							break;
						case 112:
							detailScript = new Script_Status();
							break;
						case 113:
							detailScript = new Script_CircleChange();
							break;
						case 114:
							detailScript = new Script_AttrKiller();
							break;
						case 115:
							detailScript = new Script_CounterSkill();
							break;
						case 116:
							detailScript = new Script_AttackLink();
							break;
						case 117:
							detailScript = new Script_GimmickPoison();
							break;
						case 118:
							detailScript = new Script_GimmickChakraDmg();
							break;
						case 119:
							detailScript = new Script_GimmickDamage();
							break;
						case 120:
							detailScript = new Script_GimmickHeal();
							break;
						case 121:
							detailScript = new Script_GimmickAttrBoost();
							break;
						case 122:
							detailScript = new Script_GimmickBarrier();
							break;
						case 123:
							detailScript = new Script_GimmickScapeGoat();
							break;
						case 124:
							detailScript = new Script_GimmickChakraHeal();
							break;
						case 125:
							detailScript = new Script_GimmickChangeBind();
							break;
						case 126:
							detailScript = new Script_GimmickBind();
							break;
						case 127:
							detailScript = new Script_GimmickInvalid();
							break;
						case 128:
							detailScript = new Script_HealBoost();
							break;
						case 129:
							detailScript = new Script_SkillHealBoost();
							break;
						case 130:
							detailScript = new Script_SecretHealBoost();
							break;
						case 131:
							detailScript = new Script_DmgBoost();
							break;
						case 132:
							detailScript = new Script_SkillDmgBoost();
							break;
						case 133:
							detailScript = new Script_SecretDmgBoost();
							break;
						case 134:
							detailScript = new Script_ProbBoost();
							break;
						case 135:
							detailScript = new Script_SkillProbBoost();
							break;
						case 136:
							detailScript = new Script_SecretProbBoost();
							break;
						case 137:
							detailScript = new Script_ChangeTargetSkill();
							break;
						case 138:
							detailScript = new Script_ChangeTargetSecret();
							break;
						case 139:
							detailScript = new Script_ChangeConsumeSkill();
							break;
						case 140:
							detailScript = new Script_ChangeConsumeSecret();
							break;
						case 141:
							detailScript = new Script_GimmickBurst();
							break;
						case 142:
							detailScript = new Script_BlowInvalid();
							break;
						case 143:
							detailScript = new Script_FollowInvalid();
							break;
						case 144:
							detailScript = new Script_SpeedUp();
							break;
						case 145:
							detailScript = new Script_SpeedDown();
							break;
						case 146:
							detailScript = new Script_SpeedDownAttack();
							break;
						case 147:
							detailScript = new Script_SpeedRise();
							break;
						case 148:
							detailScript = new Script_SpeedFall();
							break;
						case 149:
							detailScript = new Script_DamagedChakraHeal();
							break;
						case 150:
							detailScript = new Script_TurnHeal();
							break;
						case 151:
							detailScript = new Script_ForcedChangeBuddy();
							break;
						case 152:
							detailScript = new Script_IgnoreGimmick();
							break;
						case 153:
							detailScript = new Script_IgnoreGimmickPoison();
							break;
						case 154:
							detailScript = new Script_IgnoreGimmickChakraDmg();
							break;
						case 155:
							detailScript = new Script_LineBack();
							break;
						case 156:
							detailScript = new Script_FirstAtkUp();
							break;
						case 157:
							detailScript = new Script_AtkUpHPLessThan();
							break;
						case 158:
							detailScript = new Script_SpdUpHPLessThan();
							break;
						case 159:
							detailScript = new Script_BuildUp();
							break;
						case 160:
							detailScript = new Script_DefeatedHeal();
							break;
						case 161:
							detailScript = new Script_DefeatedFrontHeal();
							break;
						case 162:
							detailScript = new Script_DefeatedDamage();
							break;
						case 163:
							detailScript = new Script_DefeatedBuildUp();
							break;
						case 164:
							detailScript = new Script_TypeKiller();
							break;
						case 165:
							detailScript = new Script_AddRelief();
							break;
						case 166:
							detailScript = new Script_ChainAtkUpBuff();
							break;
						case 167:
							detailScript = new Script_IgnoreRelief();
							break;
						case 168:
							detailScript = new Script_AdvantageUp();
							break;
						case 169:
							detailScript = new Script_DisadvantageUp();
							break;
						case 170:
							detailScript = new Script_AddAttrKiller();
							break;
						case 171:
							// Case 171 is reached by the "changeattrbute" spelling and case 172 by
							// "changeattribute"; each creates its own class.
							detailScript = new Script_ChangeAttrbute();
							break;
						case 172:
							detailScript = new Script_ChangeAttribute();
							break;
						case 173:
							detailScript = new Script_ProbChakraHeal();
							break;
						case 174:
							detailScript = new Script_AttackedChakraHeal();
							break;
						case 175:
							detailScript = new Script_ResSpeedDown();
							break;
						case 176:
							detailScript = new Script_AddResSpeedDown();
							break;
						case 177:
							detailScript = new Script_BadConditionAtkRise();
							break;
						case 178:
							detailScript = new Script_InvertHeal();
							break;
						case 179:
							detailScript = new Script_ResInvertHeal();
							break;
						case 180:
							detailScript = new Script_AddResInvertHeal();
							break;
						case 181:
							detailScript = new Script_RestrictAttack();
							break;
						case 182:
							detailScript = new Script_ResRestrictAttack();
							break;
						case 183:
							detailScript = new Script_AddResRestrictAttack();
							break;
						case 184:
							detailScript = new Script_RestrictArea();
							break;
						case 185:
							detailScript = new Script_ResRestrictArea();
							break;
						case 186:
							detailScript = new Script_AddResRestrictArea();
							break;
						case 187:
							detailScript = new Script_AddCriticalRise();
							break;
						case 188:
							detailScript = new Script_CriticalDamageUp();
							break;
						case 189:
							detailScript = new Script_AddCriticalDamageUp();
							break;
						// 190 is the highest number. A new key would take 191 and need a matching
						// case here, plus a starting capacity raised to keep matching the key
						// count.
						case 190:
							detailScript = new Script_RandomAttribute();
							break;
						}
					}
				}
				// Only recognized entries are configured and kept. An unknown name produces no
				// detail, no exception and no placeholder, so a misspelled entry simply has no
				// effect.
				if (detailScript != null)
				{
					// queue.ToArray returns the remaining tokens front to back, so for "Heal_:100"
					// the detail gets ["100"] and true, and an entry with no ':' passes an empty
					// array. The flag is true whenever the name token contained an underscore
					// anywhere, even though the lookup ignored it.
					detailScript.SetDetail(queue.ToArray(), text.Contains("_"));
					// Added only after SetDetail, so enumeration only ever sees configured
					// details.
					details.Add(detailScript);
				}
			}
		}

		/// <summary>
		/// Enumerates the live list; nothing adds to it after construction, so repeated foreach
		/// passes see the same details.
		/// </summary>
		public IEnumerator<DetailScript> GetEnumerator()
		{
			return details.GetEnumerator();
		}

		/// <summary>
		/// The non-generic path for callers that use IEnumerable yields the same sequence.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
