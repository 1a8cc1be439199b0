using UnityEngine;

/// <summary>
/// The stamp menu of the multi battle; the battle pauses its input below while it is open.
/// </summary>
public class BattleMultiStampMenu : MonoBehaviour
{
	public GameObject menuRoot;

	public bool IsOpenMultiStampMenu()
	{
		return menuRoot && menuRoot.activeSelf;
	}
}
