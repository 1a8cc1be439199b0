using System;
using UnityEngine;

public static class StringExtensions
{
	/// <summary>
	/// Joins the two parts with exactly one slash, e.g. "a/" and "/b" give "a/b". A null argument
	/// throws.
	/// </summary>
	public static string UrlCombine(this string url, string toCombineUrl)
	{
		return string.Concat(url.TrimEnd('/'), '/', toCombineUrl.TrimStart('/'));
	}

	/// <summary>
	/// Cuts the text into pieces of at most length characters, e.g. "abcde" by 2 gives "ab", "cd", "e".
	/// </summary>
	public static string[] Separate(this string text, int length)
	{
		string[] pieces = new string[(text.Length + length - 1) / length];
		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i] = text.Substring(i * length, Math.Min(length, text.Length - i * length));
		}
		return pieces;
	}

	/// <summary>
	/// Reads an HTML colour such as "#FF0000", "#FF000080" or "red", as the description tags write
	/// it; text that does not parse gives whatever ColorUtility.TryParseHtmlString writes out.
	/// </summary>
	public static Color ToColor(this string text)
	{
		Color color;
		ColorUtility.TryParseHtmlString(text, out color);
		return color;
	}
}
