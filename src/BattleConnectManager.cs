using System.Collections.Generic;

/// <summary>
/// Announces connect skills as they switch on: units handed to Add are checked on the next
/// Update, and each of their connect buffs that became active since the last check shows its
/// label and opens the connect plate effect.
/// </summary>
public class BattleConnectManager
{
	/// <summary>
	/// A connect skill's name as shown in the unit's status labels.
	/// </summary>
	public interface IConnectLabelAccessor
	{
		string getLabel { get; }
	}

	private List<CharacterUnit> pending = new List<CharacterUnit>();
	private HashSet<BattleScript.ConnectBuff> active = new HashSet<BattleScript.ConnectBuff>();

	public BattleConnectManager()
	{
	}

	public void Add(CharacterUnit unit)
	{
		if (!pending.Contains(unit))
		{
			pending.Add(unit);
		}
	}

	/// <summary>
	/// Drops the units waiting for a check; connects already announced stay known.
	/// </summary>
	public void Reset()
	{
		pending.Clear();
	}

	public void Update()
	{
		foreach (CharacterUnit unit in pending)
		{
			if (!unit)
			{
				continue;
			}
			bool opened = false;
			foreach (BattleScript.ConnectBuff buff in unit.connectBuff)
			{
				if (!buff.IsActive)
				{
					active.Remove(buff);
					continue;
				}
				if (active.Add(buff))
				{
					unit.SetConnectLabel(buff);
					opened = true;
				}
			}
			if (opened)
			{
				unit.OpenConnectEffectPlate();
			}
		}
		pending.Clear();
	}

	public void Destroy()
	{
		pending.Clear();
		active.Clear();
	}
}
