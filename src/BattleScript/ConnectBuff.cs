/*
 * Tracks one character's connect skill and whether it is currently in effect. The constructor
 * parses the skill script into a Param, lets every detail fill validInfo, and joins the details'
 * texts into the label. SetUnit keeps the given units, other than the owner, whose unit info
 * ConnectSkillMatch returns. A non-empty list makes the buff active, so the public stat getters
 * read validInfo instead of invalidInfo. TurnUpdate and AddBuff pass work to Connect-type details
 * only while the buff is active.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using BattleScript;

namespace BattleScript
{
	public class ConnectBuff : BaseBuff, BattleConnectManager.IConnectLabelAccessor
	{
		public class Buff
		{
			public int value;

			public int turn;
		}

		public class Info
		{
			public int heal;

			public bool barrierPass;

			public bool barrierBreak;

			public int healBoost;

			public float dmgBoost;

			public float probBoost;

			public int barrier;

			public int protect;

			public bool blow = true;

			public bool follow = true;
		}

		private CharacterUnit _owner;

		private ConnectSkill _data;

		private bool lastActive;

		/// <summary>
		/// Filled by the details' ConnectSetup at construction and read only while the buff is
		/// active.
		/// </summary>
		private ConnectBuff.Info validInfo = new ConnectBuff.Info();

		/// <summary>
		/// Never written, so an inactive buff reports zero amounts, false flags, and blow and
		/// follow as true.
		/// </summary>
		private ConnectBuff.Info invalidInfo = new ConnectBuff.Info();

		private BetterList<CharacterUnit> unitList = new BetterList<CharacterUnit>();

		private BetterList<Unit> unitDataList = new BetterList<Unit>();

		private static readonly Unit[] unitEmpty = new Unit[0];

		private string connectLabel = string.Empty;

		private ConnectBuff.Info info
		{
			get
			{
				return (!IsActive) ? invalidInfo : validInfo;
			}
		}

		public CharacterUnit owner
		{
			get
			{
				return _owner;
			}
		}

		public ConnectSkill data
		{
			get
			{
				return _data;
			}
		}

		public string getLabel
		{
			get
			{
				return connectLabel;
			}
		}

		public int heal
		{
			get
			{
				return info.heal;
			}
		}

		public bool barrierPass
		{
			get
			{
				return info.barrierPass;
			}
		}

		public bool barrierBreak
		{
			get
			{
				return info.barrierBreak;
			}
		}

		public int healBoost
		{
			get
			{
				return info.healBoost;
			}
		}

		public float dmgBoost
		{
			get
			{
				return info.dmgBoost;
			}
		}

		public float probBoost
		{
			get
			{
				return info.probBoost;
			}
		}

		public bool blow
		{
			get
			{
				return info.blow;
			}
		}

		public bool follow
		{
			get
			{
				return info.follow;
			}
		}

		public int barrier
		{
			get
			{
				return info.barrier;
			}
		}

		public int protect
		{
			get
			{
				return info.protect;
			}
		}

		public bool IsActive
		{
			get
			{
				return unitList.size > 0;
			}
		}

		/// <summary>
		/// True only for the SetUnit call that turns an inactive buff active; lastActive holds the
		/// state from before that call's recount.
		/// </summary>
		public bool IsWakeUp
		{
			get
			{
				return !lastActive && IsActive;
			}
		}

		public ConnectBuff(CharacterUnit owner, ConnectSkill data)
		{
			_owner = owner;
			_data = data;
			// With no data or an id of 0, no Param is built and the label stays empty; SetUnit
			// then never fills unitList, so the buff cannot become active.
			if (data != null && data.id != 0)
			{
				_param = new Param(data.script);
				FormatTextSetup(data.battleEffectLangId);
				List<string> list = new List<string>();
				foreach (DetailScript item in _param)
				{
					item.ConnectSetup(validInfo);
					// Texts are collected in script order, so the label follows the order of the
					// script's entries.
					list.Add(item.GetText());
				}
				connectLabel = GetLangText(list.ToArray());
			}
		}

		public void SetUnit(IEnumerable<CharacterUnit> units)
		{
			if (data != null && data.id != 0)
			{
				ExternalData datas = SingleObject<ExternalData>.instance;
				// Records the previous state before clearing; IsWakeUp compares against it.
				lastActive = IsActive;
				unitList.Clear();
				unitDataList.Clear();
				foreach (CharacterUnit unit in units)
				{
					if (!(unit == null) && !(unit == owner))
					{
						Unit editUnitInfo = unit.editUnitInfo;
						// The unit's current attribute is written into attr before matching.
						editUnitInfo.attr = unit.attribute;
						unitDataList.Add(editUnitInfo);
					}
				}
				// For units A and B plus the owner, only A's and B's info is matched; if the match
				// returns only A's, unitList ends up holding just A.
				Unit[] array = datas.ConnectSkillMatch(_data, unitDataList.ToArray() ?? unitEmpty);
				foreach (CharacterUnit unit2 in units)
				{
					// Matching is by reference to editUnitInfo, so only units whose info went into
					// the match can be added; as in the first pass, empty slots are skipped.
					if (!(unit2 == null) && !(unit2 == owner) && array.Containts(unit2.editUnitInfo))
					{
						unitList.Add(unit2);
					}
				}
			}
		}

		public void ResetUnit()
		{
			// Clearing lastActive as well means the next SetUnit that finds matches reports
			// IsWakeUp.
			lastActive = false;
			unitList.Clear();
		}

		public void TurnUpdate()
		{
			if (IsActive)
			{
				foreach (DetailScript item in _param)
				{
					if (item.isPassiveType(PassiveType.Connect))
					{
						item.ConnectUpdate(owner);
					}
				}
			}
		}

		public void AddBuff(PassiveStatus result)
		{
			if (IsActive)
			{
				foreach (DetailScript item in _param)
				{
					if (item.isPassiveType(PassiveType.Connect))
					{
						item.PassiveUpdate(PassiveType.Connect, result);
					}
				}
			}
		}

		public IEnumerator<CharacterUnit> GetEnumerator()
		{
			return unitList.GetEnumerator();
		}
	}
}
