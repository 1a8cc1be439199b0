using UnityEngine;

/// <summary>
/// Stamp buttons of the multi battle. After a stamp is sent the buttons wait interval seconds;
/// the reset calls end the wait at once.
/// </summary>
public class BattleMultiStamp : MonoBehaviour
{
	[System.NonSerialized]
	public float interval;

	public void Initialize()
	{
		interval = 0f;
	}

	public void ResetMultiStampInterval()
	{
		interval = 0f;
	}

	public void ResetMultiStampIntervalAll()
	{
		ResetMultiStampInterval();
	}
}
