using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリ内初回バトルのチュートリアルイベント
/// </summary>
public class InAppBattleDataAsset : ScriptableObject
{
	/// <summary>
	/// One guide step, as BattleTutorialContents builds them (the shared teacher on the right).
	/// </summary>
	[System.Serializable]
	public class EventData
	{
		public BattleTutorialManager.CheckPoint check;
		public int target;
		public string help;
		public string naviLangID;
		public float naviPointY;
		public BattleTutorialManager.FocusType focus;
		public BattleTutorialManager.CursorType cursor;
		public BattleTutorialManager.ControlMask mask;
		public string controlNaviLangID;
	}

	[SerializeField]
	public List<EventData> events = new List<EventData>();

	/// <summary>
	/// ロード読み込み先のリソースパス.
	/// </summary>
	public static string GetAssetResourcesPath()
	{
		return "Data/InAppBattleData/InAppBattleDataAsset";
	}

	/// <summary>
	/// The guide events of the in-app first battle from the app's resources; none without the asset.
	/// </summary>
	public static BattleTutorialManager.BattleTutorialEvent[] GetResourcesEvent()
	{
		var asset = Resources.Load<InAppBattleDataAsset>(GetAssetResourcesPath());
		var list = new List<BattleTutorialManager.BattleTutorialEvent>();
		if( asset == null )
			return list.ToArray();

		foreach( EventData e in asset.events )
			list.Add(new BattleTutorialManager.BattleTutorialEvent(e.check, e.target, e.help, e.naviLangID, e.naviPointY, e.focus, e.cursor, e.mask, e.controlNaviLangID));
		return list.ToArray();
	}
}
