/*
 * Exposes a name language id and an icon id, which is unsigned here.
 */
using UnityEngine;

public interface IGemLimitedData
{
	string GetNameLangId();

	uint GetIconId();
}
