/*
 * Moves one team's prebuilt window under a list item, first parking any window the item held
 * before.
 */
using UnityEngine;

/// <summary>
/// バトルタワーでチーム編成する際のチーム選択で使われるチームアイテム
/// </summary>
public class BattleTowerListItem : LanguageUtil {
	/// チームのWindow
	public Transform root;

	/// バトルタワーUIの情報を持つコンポーネント
	[System.NonSerialized] public BattleTowerManager btm;
	/// 今掻いてるアイテムのインデックス
	[System.NonSerialized] public int itemIndex;
	/// 今回っているアイテムのチームインデックス
	[System.NonSerialized] public int teamIndex;

	public BattleTowerListItem() {
		root = null;
	}

	/// <summary>
	/// 一覧に表示するチーム情報の設定
	/// </summary>
	public void SetItem( int _teamIndex ) {
		gameObject.name = _teamIndex.ToString();
		teamIndex = _teamIndex;
		int teamNo = _teamIndex + 1;

		if( root != null ) {
			// The previous window goes back under hiddenTeamRoot first, so a reused item never
			// holds two teams.
			root.parent = btm.hiddenTeamRoot;
			root = null;
		}
		
		// teamRoots is keyed by one-based team number, so index 0 looks up key 1.
		if( btm.teamRoots.ContainsKey( teamNo )) {
			Transform transform = btm.teamRoots[ teamNo ];
			if( transform != null ) {
				transform.parent = gameObject.transform;
				transform.localScale = Vector3.one;
				transform.localPosition = Vector3.zero;
				
				root = transform;
			}
		}
	}
}
