/*
 * Holds the icon name format for gasha tickets and an interface for a ticket's language id and
 * integer icon id.
 */
using UnityEngine;

public static class GashaTicketDefine
{
	/// <summary>
	/// The {0:D4} format pads the id to four digits, so 7 becomes gasha_ticket_icon_0007.
	/// </summary>
	public const string NAME_ICON_S_PREFIX = "gasha_ticket_icon_{0:D4}";
}

public interface IGashaTicketData
{
	string GetNameLangId();

	int GetIconId();
}
