using UnityEngine;

/// <summary>
/// The name of a skill popping in over the field: shown for cShowTime seconds after Initialize,
/// then removed when AutoDestroy is set or played again when AutoPlay is set.
/// </summary>
public class CutInLabel : MonoBehaviour
{
	private const float cShowTime = 1.5f;

	public UILabel label;

	private float time;
	private bool isPause;
	private bool autoDestroy;
	private bool autoPlay;
	private bool isPlaying;

	public void SetText(string text)
	{
		if (label)
		{
			label.text = text;
		}
	}

	public void Initialize()
	{
		time = 0f;
		isPause = false;
		isPlaying = true;
		if (label)
		{
			label.enabled = true;
		}
	}

	public void AutoDestroy(bool destroy = true)
	{
		autoDestroy = destroy;
	}

	public void AutoPlay(bool play)
	{
		autoPlay = play;
	}

	public void Pause(bool pause)
	{
		isPause = pause;
	}

	private void Update()
	{
		if (!isPlaying || isPause)
		{
			return;
		}
		time += Time.deltaTime;
		if (time < cShowTime)
		{
			return;
		}
		if (autoPlay)
		{
			time = 0f;
			return;
		}
		isPlaying = false;
		if (label)
		{
			label.enabled = false;
		}
		if (autoDestroy)
		{
			Destroy(gameObject);
		}
	}
}
