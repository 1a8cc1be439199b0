/*
 * Builds and refreshes six unit icon slots for a multi-unit tower setup and shows the summed HP of
 * the units placed in them. SetState creates the icon objects the first time it runs, then fills
 * each slot from ExternalData's selection list or shows an empty add icon. Both click handlers
 * play a sound and hand control to UIManager; clearing also passes SetState along.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

public class UnitTowerAddMulti : MonoBehaviour
{
	public const float UNIT_ICON_BASE_POSITION_MERGIN = 100f;

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public Transform units;

	public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

	public CommonButtonSetting clearButton;

	public UILabel TotalHPLabel;

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public UIManager um
	{
		get
		{
			return SingleObject<UIManager>.instance;
		}
	}

	public void SetState()
	{
		// Objects are created only for slots the list lacks, so later calls reuse the same six
		// icons; slot i sits at x offset GameConfig.LocationTowerPosition[i].
		for (int i = 0; i < 6; i++)
		{
			if (iconBaseList.Count <= i)
			{
				GameObject gameObject = Object.Instantiate(unitIconBasePrefab);
				Transform transform = gameObject.transform;
				transform.parent = units;
				transform.localPosition = new Vector3(GameConfig.LocationTowerPosition[i], 0f, 0f);
				transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				UnitIconBase component = gameObject.GetComponent<UnitIconBase>();
				GameObject gameObject2 = Object.Instantiate(unitIconTexturePrefab);
				Transform transform2 = gameObject2.transform;
				transform2.parent = transform;
				transform2.localScale = Vector3.one;
				transform2.localPosition = Vector3.zero;
				component.iconTexture = gameObject2.GetComponent<UITexture>();
				((Object)component).name = i.ToString();
				iconBaseList.Add(component);
			}
		}
		int num = 0;
		for (int j = 0; j < 6; j++)
		{
			Net.CharaData charaData = null;
			// Slot j matches the selection whose location_id is j + 1, so slot 0 shows location 1.
			ExternalData.SelectUICharaData selectUICharaData = ed.selectCharaList.Find((ExternalData.SelectUICharaData p) => p.location_id == j + 1);
			if (selectUICharaData != null)
			{
				charaData = ed.GetPlayerCharaData(selectUICharaData.chara_no);
			}
			if (charaData != null && ed.selectCharaList.Exists((ExternalData.SelectUICharaData p) => p.location_id == j + 1))
			{
				iconBaseList[j].EditUnitData(false, false, false, charaData, false, true, InfiniteScrollItemBase.SortType.None, null, null, 1u, false, true, -1);
			}
			else
			{
				iconBaseList[j].AddMultiIcon();
			}
			// Only slots with a nonzero charaNo add to the total, using HP at that character's
			// level.
			if (iconBaseList[j].charaNo != 0)
			{
				Unit unit = ed.GetUnit(iconBaseList[j].id, GameConfig.BattleMode.Normal);
				num += unit.GetHp(iconBaseList[j].charaData.chara_level);
			}
		}
		TotalHPLabel.text = num.ToString();
	}

	public void OnClickTowerAddMultiCommit()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickTowerAddMultiCommit();
	}

	public void OnClickTowerAddMultiUnitsClear()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickAddMultiTowerUnitsClear(SetState);
	}
}
