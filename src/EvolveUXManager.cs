using UnityEngine;

/// <summary>
/// 進化演出: shows the card before and after evolving; the show ends after PLAY_TIME seconds.
/// </summary>
public class EvolveUXManager : MonoBehaviour, MixUXcontroller.IUXPlayer
{
	private const float PLAY_TIME = 3f;

	private bool playing;
	private float time;
	private Texture2D beforeCardTexture;
	private Texture2D afterCardTexture;

	public void StartPlay()
	{
		playing = true;
		time = 0f;
	}

	public void SetBeforeCardTexture(Texture2D texture)
	{
		beforeCardTexture = texture;
	}

	public void SetAfterCardTexture(Texture2D texture)
	{
		afterCardTexture = texture;
	}

	public bool isPlay()
	{
		return playing;
	}

	public void PlayUpdate()
	{
		time += Time.deltaTime;
		if (PLAY_TIME <= time)
		{
			playing = false;
		}
	}

	public void Stop()
	{
		playing = false;
	}

	/// <summary>
	/// Lets go of the cards.
	/// </summary>
	public void Free()
	{
		Stop();
		beforeCardTexture = null;
		afterCardTexture = null;
	}
}
