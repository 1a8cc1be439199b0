/*
 * Holds one pooled row of the floor reward list. Awake builds a PresentItem UI under it,
 * SetRewardItem draws the bound FloorReward, and Update hides the row once it scrolls out of view.
 * FloorReward copies an ArenaFloorReward and adds the row number and required points.
 */
using System;
using UnityEngine;

/// <summary>
/// 報酬フロアリストアイテム
/// </summary>
public class InfiniteScrollRewardFloorListItem : InfiniteScrollItemBase
{
	public GameObject rewardFloorItemPrefab;

	[NonSerialized]
	public InfiniteScrollRewardFloorList scrollList;
	[NonSerialized]
	public FloorReward floorReward = null;

	private PresentItem rewardFloorItem;								//	プレゼントアイテムUI

	[Serializable]
	public class FloorReward : ArenaFloorReward
	{
		public int listNo;
		//次のフロアまでに必要なアリーナポイント
		public int apt;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="listNo"></param>
		/// <param name="arenaFloorReward"></param>
		/// <param name="arenaPoint"></param>
		public FloorReward(int listNo, ArenaFloorReward arenaFloorReward, int arenaPoint)
		{
			// listNo counts only floors kept by the list, not the floor number itself.
			this.listNo = listNo;

			floor = arenaFloorReward.floor;
			name = arenaFloorReward.name;
			title = arenaFloorReward.title;

			jewel = arenaFloorReward.jewel;
			coin = arenaFloorReward.coin;
			fp = arenaFloorReward.fp;

			gemNormal = arenaFloorReward.gemNormal;
			gemRare = arenaFloorReward.gemRare;
			gemSpecial = arenaFloorReward.gemSpecial;

			// Units are always four slots filled by Clone from the source, which must have at
			// least four units.
			units = new RewardCommon.Unit[4];

			feature = arenaFloorReward.feature;
			g_ticket_id = arenaFloorReward.g_ticket_id;
			g_ticket_num = arenaFloorReward.g_ticket_num;

			for (int i = 0; i < 4; i++)
			{
				units[i] = arenaFloorReward.units[i].Clone();
			}

			// Holds the arenaPoints value stored under the previous floor's key.
			apt = arenaPoint;
		}
	};

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// -1 means unbound, so the list's match by row number fails and SetItem runs.
		listNo = -1;

		// アイテムPrefabを作成
		rewardFloorItem = rewardFloorItemPrefab.Instantiate<PresentItem>(transform);
	}

	public override void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}

		// The scroller is fetched lazily once the list has set mParentTrans.
		if (scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		// リストビューからアイテムが出ていないかどうかのチェック
		Vector3 dd = mParentTrans.localPosition + mTrans.localPosition;
		// Hides the row above 2 cell heights or below -viewCount cell heights of combined offset.
		if (dd.y > scroller.cellHeight * 2
			|| dd.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 報酬アイテムセット
	/// </summary>
	public void SetRewardItem()
	{
		// Does nothing until the list has bound a reward.
		if (floorReward != null)
		{
			rewardFloorItem.SetArenaFloorRewardItem(floorReward);
		}
	}
}
