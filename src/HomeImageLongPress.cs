/*
 * Opens the unit detail scene in its status mode when LongPressBase reports a long press.
 */
using UnityEngine;

public class HomeImageLongPress : LongPressBase
{
	protected override void OnLongPress()
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false, false);
	}
}
