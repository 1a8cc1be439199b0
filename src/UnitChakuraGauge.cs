/*
 * Shows a character's battle gauge and frame, built as children from two prefabs. Each Initialize
 * overload turns its input into a CharaData, stores an optional callback and builds or refreshes
 * the gauge through SetData. A tap, accepted only while isClick is set, runs the callback or opens
 * the detail scene. Holding a press longer than longTapDuration makes Update call LongPress, which
 * opens the same scene.
 */
using System;
using UnityEngine;

public class UnitChakuraGauge : LanguageUtil
{
	public GameObject unitBattleGaugePrefab;
	public GameObject unitBattleGaugeFramePrefab;
	public bool isClick = false;

	private float unitLastTap = 0f;
	private bool unitTapFlg = false;
	public float longTapDuration = 0.25f;
	public bool isLongPress = true;
	public Action callback = null;

	private Net.CharaData charaData;
	private UnitBattleGuage gauge;
	private UnitBattleGuageFrame gaugeFrame;

	public void Initialize(Net.CharaData _charaData, Action _callback = null)
	{
		charaData = _charaData;
		callback = _callback;
		SetData();
	}

	public void Initialize(Net.FriendData _friendData, Action _callback = null)
	{
		charaData = new Net.CharaData(_friendData);
		callback = _callback;
		SetData();
	}

	public void Initialize( Unit _unit, Action _callback = null )
	{
		charaData = new Net.CharaData(_unit);
		callback = _callback;
		SetData();
	}

	private void SetData()
	{
		if(charaData == null)
			return;
		
		// The gauge and frame are created only on the first SetData, so later Initialize calls
		// reuse them and only re-run their initialization.
		if( gauge == null )
		{
			gauge = ResourceManager.CreateObject<UnitBattleGuage>(unitBattleGaugePrefab, this.transform);
		}

		if( gaugeFrame == null )
		{
			gaugeFrame = ResourceManager.CreateObject<UnitBattleGuageFrame>(unitBattleGaugeFramePrefab, this.transform);
			gaugeFrame.SetChakura(true);
			gaugeFrame.playerNumber.cachedGameObject.SetActive(false);
			gaugeFrame.underFrame.gameObject.SetActive(false);
		}

		// The unit is looked up by chara_id in the current paramMode, so the gauge follows
		// whichever battle mode is active.
		Unit unit = ed.GetUnit(charaData.chara_id, ed.paramMode);
		gauge.Initialize(unit, charaData.grade);
		gaugeFrame.AttrInit(unit);
	}

	public void OnClickCharaDetailOpen()
	{
		if (!isClick)
			return;

		if (callback != null)
			callback();
		else
			CharaDetailOpen();
	}

	public void OnPress(bool isDown)
	{
		if(isDown)
		{
			unitLastTap = Time.realtimeSinceStartup;
			unitTapFlg = true;
		}
		else
		{
			unitLastTap = 0f;
			unitTapFlg = false;
		}
	}

	void Update()
	{
		// realtimeSinceStartup ignores timeScale. Clearing the flag makes the long press fire once
		// per press. For example, a press at 10.0 with the default 0.25 fires on the first frame
		// after 10.25.
		if(unitTapFlg && (Time.realtimeSinceStartup - unitLastTap) > longTapDuration)
		{
			unitTapFlg = false;
			LongPress();
		}
	}

	protected void LongPress()
	{
		// Long presses do nothing while isLongPress is off or the tutorial is running.
		if(!isLongPress || ed.isNowTutorialPlay)
			return;

		CharaDetailOpen();
	}

	protected void CharaDetailOpen()
	{
		if(charaData == null)
			return;
		
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false );
		// The character is handed to ExternalData for the detail scene, and its new-character and
		// new-material marks are cleared before the scene loads.
		ed.SetLongPressCharaDataDetail(charaData);
		ed.userInfo.DeleteNewChara(charaData);
		ed.userInfo.DeleteNewCharaMaterial(charaData);
		sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);		
	}
}
