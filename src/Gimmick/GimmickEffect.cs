using UnityEngine;

namespace Gimmick
{
	public static class Effect
	{
		/// <summary>
		/// Whether a gimmick helps or hinders the units it covers.
		/// </summary>
		public enum Type
		{
			Support,
			Obstruct,
		}

		/// <summary>
		/// Label and area colour: green for support, orange for obstruction.
		/// </summary>
		public static Color GetColor(Type type)
		{
			return type == Type.Support ? GameBattle.GameUtility.cClearGreen : GameBattle.GameUtility.cOrange;
		}
	}
}
