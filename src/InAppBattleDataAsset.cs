/// <summary>
/// アプリ内初回バトルのチュートリアルイベント
/// </summary>
public static class InAppBattleDataAsset
{
	/// <summary>
	/// The guide events of the in-app first battle. No events are defined for it, so the battle
	/// runs without scripted guidance.
	/// </summary>
	public static BattleTutorialManager.BattleTutorialEvent[] GetResourcesEvent()
	{
		return new BattleTutorialManager.BattleTutorialEvent[0];
	}
}
