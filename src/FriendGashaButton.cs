/*
 * Holds a point-cost label and a gasha id for one friend gasha button.
 */
using UnityEngine;

public class FriendGashaButton : LanguageUtil {
	public UILabel usePointLabel;
	public uint gashaId;
}
