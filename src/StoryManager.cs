using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ストーリー再生: plays the story of the given id and then calls back. Nothing of the story is
/// drawn here, so it is over on the next frame.
/// </summary>
public class StoryManager : MonoBehaviour
{
	public void StartStory(uint _storyId, Action _endCallback)
	{
		StartCoroutine(PlayStory(_endCallback));
	}

	private IEnumerator PlayStory(Action _endCallback)
	{
		yield return null;
		if (_endCallback != null)
		{
			_endCallback();
		}
	}
}
