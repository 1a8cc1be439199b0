using UnityEngine;

/// <summary>
/// The stamp sheet of the multi battle (MultiStampController) with the player's stamps. After a stamp is sent the
/// sheet's page waits interval seconds, the time a stamp shows; the reset calls end the wait at once.
/// </summary>
public class BattleMultiStamp : LanguageUtil
{
	public MultiStampController multiStampController;

	[System.NonSerialized]
	public float interval;

	public void Initialize()
	{
		multiStampController.Initialize(ed.GetMultiStampDataList(ed.getPlayerRank), StartInterval);
		ResetMultiStampInterval();
	}

	private void StartInterval()
	{
		interval = ed.playerParamInfo.stampTime;
		multiStampController.SetTargetActive(false);
	}

	private void Update()
	{
		if (interval <= 0f) return;
		interval -= Time.deltaTime;
		if (interval <= 0f) ResetMultiStampInterval();
	}

	public void ResetMultiStampInterval()
	{
		interval = 0f;
		multiStampController.SetTargetActive(true);
	}

	public void ResetMultiStampIntervalAll()
	{
		interval = 0f;
		multiStampController.SetTargetActiveColliderAll(true);
	}
}
