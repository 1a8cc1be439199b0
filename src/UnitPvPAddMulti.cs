/*
 * Shows the three PvP unit slots and their clear button. SetState creates the slot icons once,
 * then fills each slot from the selected character whose location_id matches the slot, or shows an
 * add icon when there is none. The commit and clear handlers play a sound and pass the action to
 * the UI manager, and a clear calls SetState again.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UnitPvPAddMulti : MonoBehaviour
{
	public const float UNIT_ICON_BASE_POSITION_MERGIN = 100f;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	
	public Transform units;
	public CommonButtonSetting clearButton;
	
	public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();
	
	public ExternalData ed{get{return SingleObject<ExternalData>.instance;}}
	public UIManager um{get{return SingleObject<UIManager>.instance;}}
	
	public void SetState()
	{
		for(int i=0; i<3; i++)
		{
			// Slot objects are created only when missing, so repeated SetState calls reuse them.
			if(iconBaseList.Count <= i)
			{
				var iconBase = UnityEngine.Object.Instantiate(unitIconBasePrefab) as GameObject;
				var trans = iconBase.transform;
				trans.parent = units;
				// Each slot's x position comes from GameConfig.LocationPvPPosition by slot index,
				// and the slot is drawn at 0.6 scale.
				trans.localPosition = new Vector3(GameConfig.LocationPvPPosition[i], 0, 0);
				trans.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				var unitIconBase = iconBase.GetComponent<UnitIconBase>();
				
				var iconTexture = UnityEngine.Object.Instantiate(unitIconTexturePrefab) as GameObject;
				var textureTrans = iconTexture.transform;
				textureTrans.parent = trans;
				// The texture child is scaled to 50 by 50 inside the slot.
				textureTrans.localScale = new Vector3(50, 50, 1);
				textureTrans.localPosition = Vector3.zero;
				
				unitIconBase.iconTexture = iconTexture.GetComponent<UITexture>();
				unitIconBase.name = i.ToString();
				iconBaseList.Add(unitIconBase);
			}
		}
		
		for(int i=0; i<3; i++)
		{
			// Slots are 0-based but location_id is 1-based: slot 0 shows the character at location
			// 1, slot 2 the one at location 3.
			if(ed.selectCharaList.Exists(p => p.location_id == i+1))
			{
				iconBaseList[i].EditUnitData(false, false, false, ed.GetPlayerCharaData(ed.selectCharaList.Find(p => p.location_id == i+1).chara_no), false, true, InfiniteScrollItemBase.SortType.None, null, null, 1);
			}
			else
			{
				// An empty slot shows the add-unit icon.
				iconBaseList[i].AddMultiIcon();
			}
		}
		
		clearButton.ChangeGrayOutMode(ed.selectCharaList.Count < 1);
	}
	
	public void OnClickPvPAddMultiCommit()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickPvPAddMultiCommit();
	}
	
	public void OnClickPvPAddMultiUnitsClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(
			AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickAddMultiUnitsClear(
			delegate 
			{
				// Redraws the slots after the UI manager clears the selection.
				SetState();
			});
	}
}
