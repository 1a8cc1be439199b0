/*
 * Holds the serialized scene references for the league brigade team page. PageLeagueBrigadeTeam
 * reaches them through lgpm, and SetChangePositionMask only switches the mask object on or off.
 */
using System;
using UnityEngine;

public partial class LeaguePageManager
{
	/// <summary>
	/// リーグ分隊ページのデータ
	/// </summary>
	[Serializable]
	public class DataPageLeagueBrigadeTeam
	{
		public LeagueBrigadeRollListAdviser rollListAdviser;
		public BoxCollider rollListAdviserCollider;
		// 分隊リスト
		public Transform brigadeListContents;
		public GameObject brigadeListItemPrefab;
		// 入れ替え時マスク
		public GameObject changePositionMask;

		/// <summary>
		/// 入れ替え時マスクを変更
		/// </summary>
		public void SetChangePositionMask(bool enabled)
		{
			changePositionMask.SetActive(enabled);
		}
	}
}
