/*
 * Holds two strings, the extension bytes without a leading dot and the identifier split.
 */
using UnityEngine;

public static class ObjectSplit
{
	public const string Extension = "bytes";
	public const string Identifier = "split";
}
