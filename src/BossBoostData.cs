using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss boosts one side holds. A turn boost lasts its boostTurn turns (below 0 for good);
/// full heal, full chakra and barrier act once on each map. The banner cycles through the
/// texts of the boosts held.
/// </summary>
public class BossBoostData
{
	private const int cRecordSize = 7;

	private class Entry
	{
		public BossBoost boost;
		public int turn;
		public bool used;
	}

	private List<Entry> entries = new List<Entry>();
	private int textIndex;

	public BossBoostData()
	{
	}

	public bool isBoost { get { return 0 < entries.Count; } }

	public void SetBoost(BossBoost boost)
	{
		if (boost == null)
		{
			return;
		}
		Entry entry = new Entry();
		entry.boost = boost.Clone();
		entry.turn = boost.boostTurn;
		entries.Add(entry);
	}

	/// <summary>
	/// Counts a turn off every turn boost and drops the ones that ran out.
	/// </summary>
	public void TurnNext()
	{
		foreach (Entry entry in entries)
		{
			if (entry.boost.IsBoostTypeAtTurn() && 0 < entry.turn)
			{
				entry.turn--;
			}
		}
		entries.RemoveAll(e => e.boost.IsBoostTypeAtTurn() && e.turn == 0);
		textIndex = entries.Count == 0 ? 0 : textIndex % entries.Count;
	}

	/// <summary>
	/// On a new map the once-a-map boosts act again.
	/// </summary>
	public void MaxTurnFormat()
	{
		foreach (Entry entry in entries)
		{
			entry.used = false;
		}
	}

	public bool IsFullHeal() { return Use(BossBoost.BoostType.FullHeal) != null; }
	public bool IsFullChakra() { return Use(BossBoost.BoostType.FullChakra) != null; }

	public bool IsBarrier(out int barrier, out int turn)
	{
		Entry entry = Use(BossBoost.BoostType.Barrier);
		barrier = entry != null ? entry.boost.boostParam1 : 0;
		turn = entry != null ? entry.boost.boostTurn : 0;
		return entry != null;
	}

	public int GetHealHp()
	{
		int heal = 0;
		foreach (Entry entry in Find(BossBoost.BoostType.HealHp))
		{
			heal += entry.boost.boostParam1;
		}
		return heal;
	}

	/// <summary>
	/// boostParam1 is a percent: 50 multiplies damage by 1.5.
	/// </summary>
	public float GetMultiplyDamage()
	{
		float rate = 1f;
		foreach (Entry entry in Find(BossBoost.BoostType.MultiplyDamage))
		{
			rate *= 1f + entry.boost.boostParam1 / 100f;
		}
		return rate;
	}

	public bool IsDoubleHealChakra() { return Find(BossBoost.BoostType.DoubleHealChakra).GetEnumerator().MoveNext(); }
	public bool IsNoUseChakra() { return Find(BossBoost.BoostType.NoUseChakra).GetEnumerator().MoveNext(); }

	public bool IsImmuneDebuff(BossBoost.ImmuneType type)
	{
		int mask = BossBoost.GetImmuneMask(type);
		foreach (Entry entry in Find(BossBoost.BoostType.ImmuneDebuff))
		{
			if ((entry.boost.boostParam1 & mask) != 0)
			{
				return true;
			}
		}
		return false;
	}

	public string GetBoostText()
	{
		return isBoost ? SingleObject<ExternalData>.instance.GetBossBoostText(entries[textIndex].boost, false) : string.Empty;
	}

	public void NextBoostText()
	{
		textIndex = entries.Count == 0 ? 0 : (textIndex + 1) % entries.Count;
	}

	/// <summary>
	/// The boosts as numbers for a battle snapshot: type, params 1 to 4, turn left and used.
	/// </summary>
	public int[] Record()
	{
		int[] values = new int[entries.Count * cRecordSize];
		for (int i = 0; i < entries.Count; i++)
		{
			Entry e = entries[i];
			int o = i * cRecordSize;
			values[o] = (int)e.boost.boostType;
			values[o + 1] = e.boost.boostParam1;
			values[o + 2] = e.boost.boostParam2;
			values[o + 3] = e.boost.boostParam3;
			values[o + 4] = e.boost.boostParam4;
			values[o + 5] = e.turn;
			values[o + 6] = e.used ? 1 : 0;
		}
		return values;
	}

	public void Reflect(int[] values)
	{
		entries.Clear();
		textIndex = 0;
		for (int o = 0; o + cRecordSize <= values.Length; o += cRecordSize)
		{
			Entry e = new Entry();
			e.boost = new BossBoost();
			e.boost.boostType = (BossBoost.BoostType)values[o];
			e.boost.boostParam1 = values[o + 1];
			e.boost.boostParam2 = values[o + 2];
			e.boost.boostParam3 = values[o + 3];
			e.boost.boostParam4 = values[o + 4];
			e.turn = e.boost.boostTurn = values[o + 5];
			e.used = values[o + 6] != 0;
			entries.Add(e);
		}
	}

	private IEnumerable<Entry> Find(BossBoost.BoostType type)
	{
		foreach (Entry entry in entries)
		{
			if (entry.boost.boostType == type)
			{
				yield return entry;
			}
		}
	}

	private Entry Use(BossBoost.BoostType type)
	{
		foreach (Entry entry in Find(type))
		{
			if (!entry.used)
			{
				entry.used = true;
				return entry;
			}
		}
		return null;
	}
}
