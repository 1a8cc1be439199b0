/*
 * Pairs a Unit with editor-side fields: enable, isDebug, cardId, exlimitMax and appendTrendPoint.
 * The constructors and SetData fill these from a Unit, from another UnitPlus or from explicit
 * values. Clone and both CopyUnits overloads clone the Unit, so copies do not share it. Comparer
 * sorts by a chosen field, breaks ties by unit id and reverses the order for descending.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UnitPlus
{
	

	public bool enable;

	public bool isDebug;

	public Unit unit;

	public int cardId;

	/// <summary>
	/// エキセプションリミット上限.
	/// </summary>
	public int exlimitMax;

	public int appendTrendPoint;

	public UnitPlus(){}

	public UnitPlus(bool _enable,
	                bool _isDebug,
	                Unit _unit,
	                int _cardId,
	                int _iconId,
	                ushort _iconId_2,
	                ushort _iconId_3,
	                ushort _iconId_4,
	                ushort _iconId_5,
	                int _exlimitMax,
	                int _appendTrendPoint)
	{
		this.enable = _enable;
		this.isDebug = _isDebug;
		this.unit = _unit;
		this.cardId = _cardId;
		this.exlimitMax = _exlimitMax;
		this.appendTrendPoint = _appendTrendPoint;
	}

	public UnitPlus( Unit _unit, bool _isDebug = false )
	{
		// The other fields are read from the Unit itself; isDebug is the only value taken from the
		// caller.
		this.enable = _unit.enabled;
		this.isDebug = _isDebug;
		this.unit = _unit;
		this.cardId = _unit.cardImageId;
		this.exlimitMax = _unit.exLimitMax;
		this.appendTrendPoint = _unit.appendTrendPoint;
	}

	/// <summary>
	/// The new Unit is stored as is, and every other field comes from _up.
	/// </summary>
	public UnitPlus( Unit _unit, UnitPlus _up )
	{
		this.enable = _up.enable;
		this.isDebug = _up.isDebug;
		this.unit = _unit;
		this.cardId = _up.cardId;
		this.exlimitMax = _up.exlimitMax;
		this.appendTrendPoint = _up.appendTrendPoint;
	}

	public UnitPlus Clone()
	{
		UnitPlus _up = (UnitPlus)MemberwiseClone();
		// Clone the Unit, not just the reference, so edits to the copy do not reach the original.
		_up.unit = _up.unit.Clone();
		return _up;
	}

	public static List<UnitPlus> CopyUnits( List<Unit> _units )
	{
		List<UnitPlus> res = new List<UnitPlus>();
		int n = _units.Count;
		for(int i = 0; i < n; i++)
		{
			// Each Unit is cloned before wrapping, and isDebug is always false.
			res.Add(new UnitPlus(_units[i].Clone(), false));
		}
		return res;
	}

	public static List<UnitPlus> CopyUnits( List<UnitPlus> _units )
	{
		List<UnitPlus> res = new List<UnitPlus>();
		int n = _units.Count;
		for(int i = 0; i < n; i++)
		{
			res.Add(_units[i].Clone());
		}
		return res;
	}

	public void SetData( Unit _unit, bool _isDebug = false )
	{
		this.enable = _unit.enabled;
		this.isDebug = _isDebug;
		this.unit = _unit;
		this.cardId = _unit.cardImageId;
		this.exlimitMax = _unit.exLimitMax;
		this.appendTrendPoint = _unit.appendTrendPoint;
	}
	
	/// <summary>
	/// Keeps _up's enable and appendTrendPoint but takes cardId and exlimitMax from _up.unit. The
	/// Unit reference is shared, not cloned.
	/// </summary>
	public void SetData( UnitPlus _up, bool _isDebug = false )
	{
		this.enable = _up.enable;
		this.isDebug = _isDebug;
		this.unit = _up.unit;
		this.cardId = _up.unit.cardImageId;
		this.exlimitMax = _up.unit.exLimitMax;
		this.appendTrendPoint = _up.appendTrendPoint;
	}

	public class Comparer : System.Collections.Generic.IComparer<UnitPlus>
	{
		private string type;

		private bool ascent;

		public Comparer(string type, bool ascent)
		{
			this.type = type;
			this.ascent = ascent;
		}

		/// <summary>
		/// Only the sign of the result is used. For booleans, true counts as greater: with ascent,
		/// isDebug entries sort after the rest. Any unknown type string compares enable.
		/// </summary>
		public int Compare(UnitPlus a, UnitPlus b)
		{
			int result = 0;

			switch (this.type) {
			case "isDebug":
				result = a.isDebug == b.isDebug ? 0 : a.isDebug ? 1 : -1;
				break;
			case "id":
				result = (int)(a.unit.id - b.unit.id);
				break;
			case "cardId":
				result = a.cardId - b.cardId;
				break;
			case "exlimitMax":
				result = a.exlimitMax - b.exlimitMax;
				break;
			case "trendPoint":
				result = a.unit.trendPoint - b.unit.trendPoint;
				break;
			case "appendTrendPoint":
				result = a.appendTrendPoint - b.appendTrendPoint;
				break;
			case "enabled":
			default:
				result = a.enable == b.enable ? 0 : a.enable ? 1 : -1;
				break;
			}
			
			// Equal keys fall back to unit id, so ties get a stable order.
			if (result == 0) {
				result = (int)(a.unit.id - b.unit.id);
			}
			
			// Negating after the tie-break makes the id order descending as well.
			if (!this.ascent) {
				result = -result;
			}
			
			return result;
		}
	}
}
