/*
 * Defines an attribute carrying one text, allowed on fields and enums, nested in a holder class.
 */
using System;

/// <summary>
/// インスペクタ表示用の属性
/// </summary>
public class SPEvent
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
	public class Tooltip : Attribute
	{
		public string text;

		public Tooltip(string _text)
		{
			text = _text;
		}
	}
}
