using System.Collections.Generic;

namespace Gimmick
{
	/// <summary>
	/// What the gimmicks did to one unit this turn. Reset clears the amounts once the turn has
	/// applied them but keeps the binds, which the next input still reads; AllReset clears the
	/// binds and rates too.
	/// </summary>
	public class GimmickResult
	{
		public bool valid = true;
		public bool resetDebuff;
		public int atkUpRate;
		public int spdUpRate;
		public int reduceDamageRate;
		public int atkDownRate;
		public int slip;
		public int spdDownRate;
		public bool healBind;
		public bool skillBind;
		public bool changeBind;
		public bool bind;
		public bool chakraBind;
		public int poison;
		public int damage;
		public int heal;
		public int barrier;
		public int chakra;
		public bool isChakraHeal;
		public bool isChakraDamage;
		public bool isTrapDamage;
		public int totalDamage;
		public List<IGimmick> gimmicks = new List<IGimmick>();

		/// <summary>
		/// Marks the chakra direction of the gathered results before they are applied.
		/// </summary>
		public void Refresh()
		{
			isChakraHeal = 0 < chakra;
			isChakraDamage = chakra < 0;
		}

		public void Reset()
		{
			valid = true;
			resetDebuff = false;
			poison = 0;
			damage = 0;
			heal = 0;
			barrier = 0;
			chakra = 0;
			isChakraHeal = false;
			isChakraDamage = false;
			gimmicks.Clear();
		}

		public void AllReset()
		{
			Reset();
			atkUpRate = 0;
			spdUpRate = 0;
			reduceDamageRate = 0;
			atkDownRate = 0;
			slip = 0;
			spdDownRate = 0;
			healBind = false;
			skillBind = false;
			changeBind = false;
			bind = false;
			chakraBind = false;
		}

		public void DamageRefresh()
		{
			totalDamage = 0;
			isTrapDamage = false;
		}
	}
}
