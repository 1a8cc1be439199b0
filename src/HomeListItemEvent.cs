/*
 * Event mission item: a click plays the mode-change sound and loads the mission scene in
 * event-stage mode. During tutorial play, the click is ignored unless isOn is set.
 */
using UnityEngine;

public class HomeListItemEvent : HomeListItem
{
	#region MissionEventHomes

	public void OnClickEventMission()
	{
		if (SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage, false, false);
	}
	#endregion
}
