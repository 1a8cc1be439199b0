using System;
using UnityEngine;

/// <summary>
/// ストーリー再生: loads the story's prefab (story/mission_story_&lt;id&gt;.prefab), makes it under the common
/// manager's storyPlayerEvent and plays it through its StoryDataList. When the story ends (its clip's end, or the
/// letter box's skip) the common wipe covers the screen, then the caller goes on and the story is let go; the
/// wipe stays in for the caller (the next scene's fade pulls it out, the debug demo and the battle's talk wipe it out
/// themselves).
/// </summary>
public class StoryManager : MonoBehaviour
{
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

	public void StartStory(uint _storyId, Action _endCallback)
	{
		StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadObfuscatedStoryCoroutine(_storyId, (trans) =>
		{
			GameObject story = Instantiate(trans.gameObject, cm.storyPlayerEvent);
			story.GetComponent<StoryDataList>().Play(() =>
			{
				cm.TransitionWipeIn(() =>
				{
					if (_endCallback != null)
					{
						_endCallback();
					}
					Destroy(story);
				});
			});
		}));
	}
}
