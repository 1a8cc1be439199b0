/*
 * Converts text to int or float using the invariant culture, so "1.5" parses the same on any
 * device locale. Null, malformed or out-of-range text, such as "99999999999" for int, returns the
 * given default.
 */
using System.Globalization;

/// <summary>
/// 文字列から数値への変換(失敗時は既定値)
/// </summary>
public static class ParseUtil
{
	public static class Int
	{
		public static int SafeParse(string _text, int _defaultValue)
		{
			int result;
			return int.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : _defaultValue;
		}
	}

	public static class Float
	{
		public static float SafeParse(string _text, float _defaultValue)
		{
			float result;
			return float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : _defaultValue;
		}
	}
}
