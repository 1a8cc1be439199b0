/*
 * One debug list row: a localized title and a set of checkboxes, tagged with a menuId. SwitchAt
 * and SwitchAll change boxes and then report to the callback stored by SetUpdateCallback. That
 * callback must be set before either call, because invoking a null delegate throws. SetCheckFlagAt
 * changes a box without reporting.
 */
using System;
using UnityEngine;

public class DebugCheckListItem : LanguageUtil
{
	[HideInInspector]
	public int menuId;
	
	public UILabel label;
	
	public DebugCheckBox[] checkBoxes;

	private DebugCheckListItem.Delegate callback;
	
	public void DebugListSetData(int _menuId, string _title)
	{
		this.menuId = _menuId;
		// The title is a language key, translated through ed.
		this.label.text = ed.GetLanguageData(_title);
	}
	
	public bool GetCheckFlagAt(int i)
	{
		return this.checkBoxes[i].CheckFlag;
	}
	
	public bool[] GetCheckFlags()
	{
		bool[] array = new bool[this.checkBoxes.Length];
		for (int i = 0; i < this.checkBoxes.Length; i++)
		{
			array[i] = this.checkBoxes[i].CheckFlag;
		}
		return array;
	}
	
	public void SetUpdateCallback(DebugCheckListItem.Delegate _delegate)
	{
		this.callback = _delegate;
	}
	
	public void SwitchAt(uint index)
	{
		// Out-of-range indexes return quietly; casting to long keeps the uint comparison exact.
		if (this.checkBoxes.Length <= (long)((ulong)index))
		{
			return;
		}
		this.checkBoxes[index].SwitchCheckBox();
		// Reports which row and which box changed.
		this.callback(this.menuId, (int)index);
	}
	
	public void SetCheckFlagAt(uint index, bool check)
	{
		if (this.checkBoxes.Length <= (long)((ulong)index))
		{
			return;
		}
		this.checkBoxes[index].SetCheckBox(check);
	}
	
	/// <summary>
	/// If any box is unchecked, all become checked; only when all are already checked do they all
	/// clear. Example: [true, false, true] gives true everywhere, and the callback receives
	/// (menuId, 3).
	/// </summary>
	public void SwitchAll()
	{
		bool flag = false;
		DebugCheckBox[] array = this.checkBoxes;
		for (int i = 0; i < array.Length; i++)
		{
			if (!array[i].CheckFlag)
			{
				flag = true;
			}
		}
		DebugCheckBox[] array2 = this.checkBoxes;
		for (int j = 0; j < array2.Length; j++)
		{
			array2[j].SetCheckBox(flag);
		}
		// An index equal to checkBoxes.Length tells the callback that every box changed.
		this.callback(this.menuId, this.checkBoxes.Length);
	}

	public delegate void Delegate(int i,int j);
}
