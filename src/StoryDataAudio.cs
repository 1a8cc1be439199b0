/*
 * Holds timed sound cues for a story element and fires each one once, when the playback time
 * reaches it, as a sound effect or as background music.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class StoryDataAudio
{

	public List<StoryAudioParam> storyAudioParam = new List<StoryAudioParam>();

	public AudioManager am { get { return SingleObject<AudioManager>.instance; } }

	public void AddAudioData(int time, string audioName, float volume, bool isLoop, bool isSe)
	{
		StoryAudioParam audioParam = new StoryAudioParam();
		audioParam.time = time;
		audioParam.audioName = audioName;
		audioParam.volume = volume;
		audioParam.isLoop = isLoop;
		audioParam.isSe = isSe;
		audioParam.isPlay = false;
		storyAudioParam.Add(audioParam);
	}


	public void Update(int currentTime)
	{
		if (storyAudioParam.Count > 0)
		{
			for (int i = 0; i < storyAudioParam.Count; i++)
			{
				// isPlay latches each cue, so a cue at time 5 fires on the first Update where
				// currentTime is 5 or more, and never again. Cues are checked in list order, not
				// sorted by time.
				if (storyAudioParam[i].time <= currentTime && !storyAudioParam[i].isPlay)
				{
					storyAudioParam[i].isPlay = true;
					if (storyAudioParam[i].isSe)
					{
						am.SEPlay(storyAudioParam[i].audioName, storyAudioParam[i].volume, storyAudioParam[i].isLoop);
					}
					else
					{
						am.BGMPlay(storyAudioParam[i].audioName, storyAudioParam[i].volume, storyAudioParam[i].isLoop);
					}
				}
			}
		}
	}
}
