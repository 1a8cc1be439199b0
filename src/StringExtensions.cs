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
}
