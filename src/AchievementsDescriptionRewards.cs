/*
 * Fills a fixed set of reward slots, each a label paired with an icon parent at the same index,
 * from one achievement reward record, and records what was shown in receiveRewards. SetRewardItem
 * clears every slot and then walks the reward's categories in a fixed order. It places each
 * category that is present into the next free slot through SetRewardUnitIcon or SetRewardItemIcon
 * plus SetRewardLabel, and stops once isCountMax reports the slots are used up. Unit icons and
 * item icons are pooled in two lists: hiding an icon marks it free, and a later call reuses it by
 * reparenting before creating a new one from a prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsDescriptionRewards : LanguageUtil {

	/// <summary>報酬をセットするグリッド </summary>
	public UIGrid rewardGrid = null;
	/// <summary>報酬名のラベル </summary>
	public UILabel[] rewardLabels = null;
	/// <summary>報酬のアイコンの親 </summary>
	public Transform[] rewardIconParents = null;
	/// <summary>ユニットアイコンのプレハブ </summary>
	public GameObject unitIconPrefab = null;
	public GameObject unitIconTexturePrefab = null;
	/// <summary>道具のアイコンのプレハブ </summary>
	public GameObject unitPresentIconPrefab = null;
	/// <summary>報酬アイコンの初期座標 </summary>
	private static Vector3 presentIconPosition = new Vector3(0.0f, -3.0f, 0);
	/// <summary>報酬アイコンのサイズ </summary>
	private const float RewardIconScale = 0.6f;

	/// <summary>報酬数</summary>
	public int rewardCount { get; private set; }
	/// <summary>報酬アイテムのクラス </summary>
	public class ReceiveRewards {
		/// <summary>
		/// Set only for unit rewards. Item rewards leave it null and use itemType, with seqId
		/// holding the gem or ticket id where the category has one, else 0.
		/// </summary>
		public Unit unit;
		public uint itemType;
		public uint seqId;

		public ReceiveRewards(Unit _unit, uint _itemType = 0, uint _seqId = 0) {
			unit = _unit;
			itemType = _itemType;
			seqId = _seqId;
		}
	}
	/// <summary>受け取った報酬リスト</summary>
	public List<ReceiveRewards> receiveRewards { get; private set; }

	/// <summary>
	/// Every unit icon ever created; an inactive entry is free for reuse. Entries are only added,
	/// so the pool grows to the most unit slots filled at once.
	/// </summary>
	private List<UnitIconBase> rewardUnitIcons = new List<UnitIconBase>();
	private List<PresentIconBase> rewardItemIcons = new List<PresentIconBase>();

	/// <summary>
	/// 報酬アイテムのセット 
	/// </summary>
	public int SetRewardItem(ShinobiAchievementsReward reward) {

		// 初期化
		for (int j = 0; j < rewardLabels.Length; j++) {
			// Every label is blanked and its parent hidden so slots this reward does not use stay
			// invisible; SetRewardLabel reactivates the parent of each slot it fills.
			rewardLabels[j].text = string.Empty;
			rewardLabels[j].transform.parent.gameObject.SetActive(false);
		}
		// Hiding the pooled icons frees all of them for the lookups in SetRewardUnitIcon and
		// SetRewardItemIcon.
		for (int i = 0; i < rewardUnitIcons.Count; i++) {
			rewardUnitIcons[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < rewardItemIcons.Count; i++) {
			rewardItemIcons[i].gameObject.SetActive(false);
		}
		rewardCount = 0;
		// A new list on each call, so receiveRewards reflects only the latest reward; a null
		// reward leaves it empty and returns 0.
		receiveRewards = new List<ReceiveRewards>();
		if (reward == null) {
			return 0;
		}

		// ユニット
		if (reward.units.Length > 0) {
			for (int i = 0; i < reward.units.Length; i++) {
				// Entries with unitId 0 are skipped without using a slot. A unit the lookup cannot
				// find makes SetRewardUnitIcon return false, so that slot also stays free for the
				// next reward.
				if (reward.units[i].unitId != 0) {
					Unit unit = ed.GetUnit(reward.units[i].unitId, GameConfig.BattleMode.Normal);
					if (SetRewardUnitIcon(rewardIconParents[rewardCount], unit)) {
						SetRewardLabel(rewardLabels[rewardCount], ed.GetLanguageData(unit.langId), reward.units[i].unitNum);
						receiveRewards.Add(new ReceiveRewards(unit));
						rewardCount += 1;
						// Checked after every placement. With 3 labels and 4 icon parents, the
						// third reward makes the count 3, isCountMax returns true and later
						// categories are dropped, which keeps rewardCount inside both arrays.
						if (isCountMax(rewardCount)) {
							return rewardCount;
						}
					}
				}
			}
		}
		// 限定ジェム
		if (reward.gem_limited_id > 0 && reward.gem_limited_num > 0) {
			// Limited gems need both an id and a positive count. The id reaches the icon and the
			// name lookup and is stored as seqId.
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id), (int)reward.gem_limited_num);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// ガチャチケット
		if (reward.g_ticket_id > 0 && reward.g_ticket_num > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id), (int)reward.g_ticket_num);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// 抽選券
		if (reward.lottery_id > 0 && reward.lottery_num > 0) {
			// The lottery id is passed along, but SetRewardItemIcon uses an id only for gacha
			// tickets and limited gems, so this icon is set by type alone.
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.LotteryTicket, reward.lottery_id);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.LotteryTicket, reward.lottery_id), (int)reward.lottery_num);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.LotteryTicket, reward.lottery_id));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// ジュエル
		if (reward.jewel > 0) {
			// From here on the categories carry only an amount, so the icon, name and stored entry
			// are chosen by item type and seqId stays 0.
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Jewel);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Jewel), reward.jewel);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Jewel));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// 特殊ジェム
		if (reward.gemSpecial > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem_Special);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Special), reward.gemSpecial);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Gem_Special));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// レアカラーのジェム
		if (reward.gemRare > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem_Rare);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Rare), reward.gemRare);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Gem_Rare));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// ノーマルジェム
		if (reward.gemNormal > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem), reward.gemNormal);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Gem));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// ゲーム内コイン
		if (reward.coin > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.Coin);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.Coin), reward.coin);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.Coin));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}

		// フレンドポイント
		if (reward.fp > 0) {
			SetRewardItemIcon(rewardIconParents[rewardCount], GameConfig.PresentItemType.FriendPoint);
			SetRewardLabel(rewardLabels[rewardCount], ed.GetItemLanguage((uint)GameConfig.PresentItemType.FriendPoint), reward.fp);
			receiveRewards.Add(new ReceiveRewards(null, (uint)GameConfig.PresentItemType.FriendPoint));
			rewardCount += 1;
			if (isCountMax(rewardCount)) {
				return rewardCount;
			}
		}
		// Reached when every category was checked without filling all slots; because each
		// increment is paired with an Add, the value equals receiveRewards.Count.
		return rewardCount;
	}

	private bool isCountMax(int count) {
		// Capacity is the shorter of the two slot arrays, since each reward needs both a label and
		// an icon parent at the same index.
		if (count >= rewardLabels.Length || count >= rewardIconParents.Length) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ユニットの親にユニットのアイコン追加
	/// </summary>
	private bool SetRewardUnitIcon(Transform iconParent, Unit unitData) {
		if (unitData == null) {
			return false;
		}
		UnitIconBase iconBase = null;
		for (int i = 0; i < rewardUnitIcons.Count; i++) {
			// An inactive icon is free: it is moved under the requested parent, reset to the local
			// origin and shown. Scale is set only when an icon is created.
			if (!rewardUnitIcons[i].gameObject.activeSelf) {
				iconBase = rewardUnitIcons[i];
				iconBase.transform.parent = iconParent;
				iconBase.transform.localPosition = Vector3.zero;
				iconBase.gameObject.SetActive(true);
				break;
			}
		}
		if (iconBase == null) {
			// No free icon was found, so a new one is built from the prefab, given its own texture
			// child, and added to the pool.
			iconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, iconParent);
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, iconBase.transform);
			iconBase.transform.localScale = new Vector2(RewardIconScale, RewardIconScale);
			rewardUnitIcons.Add(iconBase);
		}
		iconBase.EditUnitData(unitData);
		return true;
	}

	/// <summary>
	/// プレゼントアイテムのアイコン追加
	/// </summary>
	private void SetRewardItemIcon(Transform iconParent, GameConfig.PresentItemType itemType, uint ticketId = 0) {
		PresentIconBase iconBase = null;
		for (int i = 0; i < rewardItemIcons.Count; i++) {
			if (!rewardItemIcons[i].gameObject.activeSelf) {
				iconBase = rewardItemIcons[i];
				iconBase.transform.parent = iconParent;
				// Setting the parent keeps the old world position, so the local offset is applied
				// again on reuse.
				iconBase.transform.localPosition = presentIconPosition;
				iconBase.gameObject.SetActive(true);
				break;
			}
		}
		if (iconBase == null) {
			iconBase = ResourceManager.CreateObject<PresentIconBase>(unitPresentIconPrefab, iconParent);
			iconBase.transform.localScale = new Vector2(RewardIconScale, RewardIconScale);
			iconBase.transform.localPosition = presentIconPosition;
			rewardItemIcons.Add(iconBase);
		}
		// Only these two types get a PresentItemData carrying the id; every other type, lottery
		// tickets included, is set by type alone.
		if (itemType == GameConfig.PresentItemType.GashaTicket || itemType == GameConfig.PresentItemType.Gem_Limited) {
			iconBase.EditItemData(new PresentItemData(itemType, ticketId));
		} else {
			iconBase.EditItemData(itemType);
		}
	}

	/// <summary>
	/// 報酬名と数の表示
	/// </summary>
	private void SetRewardLabel(UILabel targetLabel, string rewardName, int rewardCount) {
		targetLabel.transform.parent.gameObject.SetActive(true);
		// Produces the name, a space, the text of language key common_name_463, and then the
		// quantity. For name "X" and 500, that gives "X " + that text + "500". The rewardCount
		// parameter is this quantity and hides the property of the same name.
		targetLabel.text = string.Format("{0} {1}{2}", rewardName, ed.GetLanguageData("common_name_463"), rewardCount);

	}

}
