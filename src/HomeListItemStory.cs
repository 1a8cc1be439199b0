/*
 * Story tile on the home roll list. After the tutorial gate and the sound, a click picks a scene
 * from the side-story flag for the Japanese or overseas build and from whether any side-story
 * progress exists.
 */
using UnityEngine;

public class HomeListItemStory : HomeListItem
{
	public ExternalData ed { get { return SingleObject<ExternalData> .instance; } }

	public void OnClickStoryMission ()
	{
		if (SingleObject<ExternalData> .instance.isNowTutorialPlay && !isOn)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		if (SystemConfig.isJapanRom)
		{
			JudgStoryLoadScene(ed.playerParamInfo.isJapanSideStory, ed.progressSideStoryStages.Count > 0);
		}
		else
		{
			JudgStoryLoadScene(ed.playerParamInfo.isOverseasSideStory, ed.progressSideStoryStages.Count > 0);
		}
	}

	public void JudgStoryLoadScene (bool isSideStory, bool stageData)
	{
		// The home side-story top opens only when both the flag and the progress hold; otherwise
		// the normal story stage loads.
		if (isSideStory && stageData == true)
		{
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneHome, TransitMode.Home_MissionStoryCommonTop);
		}
		else
		{
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal);
		}
	}
}
