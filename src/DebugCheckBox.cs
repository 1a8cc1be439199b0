/*
 * Checkbox with a numeric id that can invert its own checked state.
 */
using UnityEngine;

public class DebugCheckBox : UICheckBox
{
	public uint id;
	
	public void SwitchCheckBox()
	{
		base.SetCheckBox(!base.CheckFlag);
	}
}
