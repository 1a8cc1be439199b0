using UnityEngine;

/// <summary>
/// 神化(覚醒)演出: shows the card before and after blazing evolution or its reverse; the show ends
/// after PLAY_TIME seconds.
/// </summary>
public class BlazingUXManager : MonoBehaviour, MixUXcontroller.IUXPlayer
{
	private const float PLAY_TIME = 3f;

	private bool playing;
	private float time;
	// true: 神化, false: 神化解除
	private bool isAdvance;
	private Texture2D beforeCardTexture;
	private Texture2D afterCardTexture;

	public void SetMode(bool isAdvance)
	{
		this.isAdvance = isAdvance;
	}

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
}
