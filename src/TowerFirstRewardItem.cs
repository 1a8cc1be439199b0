/*
 * Shows the first reward of a tower complete or map reward entry in a single slot. Awake pools
 * MaxRewardUnits unit icons and item icons. SetRewardItem parks all of them under
 * rewardDisableAnchor, then takes the first category present in a fixed order: units, limited gem,
 * gacha ticket, lottery ticket, jewel, special, rare and normal gems, coin, and friend points. It
 * moves the matching icon under rewardIconAnchor and writes its name text. Both public setters
 * share this path through the common reward base type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TowerFirstRewardItem : LanguageUtil {

	/// <summary>
	/// Number of slots; it sizes both icon pools and bounds the indexes used into rewardItemLabels
	/// and rewardItemName.
	/// </summary>
	public const int MaxRewardUnits = 1;

	public GameObject unitIconBasePrefab = null;
	public GameObject unitIconTexturePrefab = null;
	public GameObject unitPresentIconBasePrefab = null;
	public UIGrid grid = null;
	public Transform rewardIconAnchor = null;
	public Transform rewardDisableAnchor = null;
	public GameObject[] rewardItemLabels = null;

	/// <summary>
	/// Serializable so each slot's pair of labels can be assigned in the Inspector. The first label
	/// gets the reward name; the second gets a further name for units and empty text otherwise.
	/// </summary>
	[System.Serializable]
	public class RewardItemName {
		public UILabel rewardItemName1 = null;
		public UILabel rewardItemName2 = null;
	}
	public RewardItemName[] rewardItemName = null;

	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
	private List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

	/// <summary>
	/// Icons are created only here and are merely toggled and reparented afterwards, so
	/// SetRewardItem relies on Awake having run.
	/// </summary>
	public void Awake() {
		for(int i = 0; i < MaxRewardUnits; i++){
			UnitIconBase iconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, rewardIconAnchor);
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, iconBase.transform);
			unitIconBases.Add(iconBase);
		}
		for(int i = 0; i < MaxRewardUnits; i++){
			PresentIconBase iconBase = ResourceManager.CreateObject<PresentIconBase>(unitPresentIconBasePrefab, rewardIconAnchor);
			presentIconBases.Add(iconBase);
		}
	}

	public void SetCompleteRewardItem(InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward){
		SetRewardItem(reward);
	}

	public void SetMapRewardItem(InfiniteScrollTowerMapRewardListItem.TowerMapReward reward){
		SetRewardItem(reward);
	}

	private void SetRewardItem(InfiniteScrollTowerRewardListItemBase.TowerRewardBase reward){
		ResetRewardIcon();

		bool isAddJewel = false;
		bool isAddCoin = false;
		bool isAddGemNormal = false;
		bool isAddGemRare = false;
		bool isAddGemSpecial = false;
		bool isAddFp = false;
		bool isAddUnit = false;

		bool isAddLimitedGem = false;
		bool isAddLotteryTicket = false;
		bool isAddGashaTicket = false;

		int rewardCounter = 0;
		int unitCounter = 0;

		// Hide every label slot first; SetRewardText reactivates only the one it fills.
		for(int i = 0; i < MaxRewardUnits; i++){
			rewardItemLabels[i].SetActive(false);
		}

		// Each pass adds at most one category, or the whole unit block, so with one slot the first
		// category found wins. The flags keep a category from being added twice if there are more
		// passes.
		for(int i = 0; i < MaxRewardUnits; i++){
			if(rewardCounter >= MaxRewardUnits){
				break;
			}
			// The unit block is entered only when the first unit entry has a non-zero id, since
			// unitCounter is still 0 on the first pass.
			if(!isAddUnit && reward.units[unitCounter].unitId > 0){
				foreach(RewardCommon.Unit rewardUnit in reward.units){
					if(rewardCounter >= MaxRewardUnits){
						break;
					}

					// Zero ids, and units the lookup cannot find, are skipped without taking the
					// slot.
					if(rewardUnit.unitId == 0){
						continue;
					}
					Unit unit = ed.GetUnit(rewardUnit.unitId, GameConfig.BattleMode.Normal);
					if(unit != null){
						SetRewardUnitIcon(rewardCounter, rewardUnit);
						// Unit rewards fill both name lines, from langId and langId2; item rewards
						// leave the second line empty.
						SetRewardText(rewardCounter, ed.GetLanguageData(unit.langId), ed.GetLanguageData(unit.langId2));
						unitCounter++;
						rewardCounter++;
					}
				}
				isAddUnit = true;
			}else if(!isAddLimitedGem && reward.gem_limited_num > 0){
				SetRewardPresentIcon(rewardCounter, reward.gem_limited_id, GameConfig.PresentItemType.Gem_Limited);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id), string.Empty);
				isAddLimitedGem = true;
				rewardCounter++;
			}else if(!isAddGashaTicket && reward.g_ticket_id > 0){
				SetRewardPresentIcon(rewardCounter, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket);
				SetRewardText(rewardCounter, ed.GetGashaTicketName(reward.g_ticket_id), string.Empty);
				isAddGashaTicket = true;
				rewardCounter++;
			}else if(!isAddLotteryTicket && reward.lottery_id > 0){
				SetRewardPresentIcon(rewardCounter, reward.lottery_id, GameConfig.PresentItemType.LotteryTicket);
				SetRewardText(rewardCounter, ed.GetLotteryTicketName(reward.lottery_id), string.Empty);
				isAddLotteryTicket = true;
				rewardCounter++;
			}else if(!isAddJewel && reward.jewel > 0){
				// Types without an id pass their own enum value as the id of the PresentItemData.
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Jewel, GameConfig.PresentItemType.Jewel);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Jewel), string.Empty);
				isAddJewel = true;
				rewardCounter++;
			}else if(!isAddGemSpecial && reward.gemSpecial > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem_Special, GameConfig.PresentItemType.Gem_Special);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Special), string.Empty);
				isAddGemSpecial = true;
				rewardCounter++;
			}else if(!isAddGemRare && reward.gemRare > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem_Rare, GameConfig.PresentItemType.Gem_Rare);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Rare), string.Empty);
				isAddGemRare = true;
				rewardCounter++;
			}else if(!isAddGemNormal && reward.gemNormal > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem, GameConfig.PresentItemType.Gem);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem), string.Empty);
				isAddGemNormal = true;
				rewardCounter++;
			}else if(!isAddCoin && reward.coin > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Coin, GameConfig.PresentItemType.Coin);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Coin), string.Empty);
				isAddCoin = true;
				rewardCounter++;
			}else if(!isAddFp && reward.fp > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.FriendPoint, GameConfig.PresentItemType.FriendPoint);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.FriendPoint), string.Empty);
				isAddFp = true;
				rewardCounter++;
			}
		}

		// Turned on only once the chosen icon sits under rewardIconAnchor.
		grid.enabled = true;
	}

	/// <summary>
	/// Parking unused icons under rewardDisableAnchor, rather than only hiding them, keeps
	/// rewardIconAnchor holding just the shown reward.
	/// </summary>
	private void ResetRewardIcon(){
		foreach(UnitIconBase iconBase in unitIconBases){
			iconBase.gameObject.SetActive(false);
			iconBase.transform.parent = rewardDisableAnchor;
		}
		foreach(PresentIconBase iconBase in presentIconBases){
			iconBase.gameObject.SetActive(false);
			iconBase.transform.parent = rewardDisableAnchor;
		}
	}

	/// <summary>
	/// index is the shared slot counter, so the unit and item pools are addressed by the same slot
	/// number; it must stay below MaxRewardUnits.
	/// </summary>
	private void SetRewardUnitIcon(int index, RewardCommon.Unit rewardUnit){
		unitIconBases[index].gameObject.SetActive(true);
		unitIconBases[index].EditUnitData(rewardUnit);
		unitIconBases[index].transform.parent = rewardIconAnchor;
	}

	private void SetRewardPresentIcon(int index, uint id, GameConfig.PresentItemType type){
		presentIconBases[index].gameObject.SetActive(true);
		presentIconBases[index].EditItemData(new PresentItemData(type, id));
		presentIconBases[index].transform.parent = rewardIconAnchor;
	}
	
	private void SetRewardText(int index, string rewardName1, string rewardName2 = ""){
		rewardItemLabels[index].SetActive(true);
		rewardItemName[index].rewardItemName1.text = rewardName1;
		rewardItemName[index].rewardItemName2.text = rewardName2;
	}

}
