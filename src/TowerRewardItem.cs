/*
 * Shows up to four rewards of a tower complete or map reward entry, with a title, an obtained
 * medal, and a window that grows per reward row. Awake pools four unit icons and four item icons.
 * SetRewardItem parks them all, then fills slots in a fixed order: units, limited gem, gacha
 * ticket, lottery ticket, jewel, special, rare and normal gems, coin, and friend points. It
 * finishes by resizing through SetWindowHeight and setting the medal.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerRewardItem : LanguageUtil {

	public GameObject unitIconBasePrefab = null;
	public GameObject unitIconTexturePrefab = null;
	public GameObject unitPresentIconBasePrefab = null;
	public UIGrid grid = null;
	public Transform rewardIconAnchor = null;
	public Transform rewardDisableAnchor = null;
	public UILabel rewardValue = null;
	public UISprite rewardMedal = null;
	public GameObject[] rewardItemLabels = null;
	public UILabel[] rewardItemName = null;

	public UISprite windowFrame = null;
	public UISprite windowBg = null;
	public Transform leftParts = null;
	public Transform rightParts = null;

	/// <summary>
	/// Base sizes for zero reward rows. SetWindowHeight adds REWARD_OFFSET per row to both heights
	/// and moves the side parts down by the same amount from PARTS_POSITION.
	/// </summary>
	private const int FRAME_BASE_HEIGHT = 240;
	private const int BG_BASE_HEIGHT = 220;
	private const float PARTS_POSITION = -8.0f;
	private const int REWARD_OFFSET = 30;

	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
	private List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

	public void Awake() {
		// Four matches the slot count used throughout, so rewardItemLabels and rewardItemName need
		// at least four entries.
		for(int i = 0; i < 4; i++){
			UnitIconBase iconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, rewardIconAnchor);
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, iconBase.transform);
			unitIconBases.Add(iconBase);
		}
		for(int i = 0; i < 4; i++){
			PresentIconBase iconBase = ResourceManager.CreateObject<PresentIconBase>(unitPresentIconBasePrefab, rewardIconAnchor);
			presentIconBases.Add(iconBase);
		}
	}

	public void SetCompleteRewardItem(InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward){
		SetRewardItem(ExternalData.TowerRewardInfo.RewardType.Complete, reward, ed.isGetSelectedTowerCompleteRewards);
	}

	public void SetMapRewardItem(InfiniteScrollTowerMapRewardListItem.TowerMapReward reward){
		// Map rewards never show the medal. Other types show it once mapNo is within the progress
		// reached for the selected tower mission: mapNo 3 with progress 5 shows it.
		bool enableGetMark = reward.rewardType != ExternalData.TowerRewardInfo.RewardType.Map ? reward.mapNo <= ed.GetSRoadProgressMax(ed.selectedTowerMissionId) : false;
		SetRewardItem(reward.rewardType, reward, enableGetMark);
	}

	private void SetRewardItem(ExternalData.TowerRewardInfo.RewardType rewardType, InfiniteScrollTowerRewardListItemBase.TowerRewardBase reward, bool enableGetMark){
		ResetRewardIcon();

		rewardValue.text = reward.name;
		// The medal is hidden while the entry is rebuilt and set from enableGetMark only at the
		// end.
		rewardMedal.enabled = false;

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

		for(int i = 0; i < 4; i++){
			rewardItemLabels[i].SetActive(false);
		}

		// Each pass adds either the whole unit block or one item category, and no category is
		// repeated. Example: units A and B, a jewel and coin. Pass 1 fills slots 0 and 1, pass 2
		// the jewel, pass 3 the coin, and pass 4 finds nothing left.
		for(int i = 0; i < 4; i++){
			if(rewardCounter >= 4){
				break;
			}
			// The unit block is entered only when the first unit entry has a non-zero id;
			// unitCounter is 0 until the block runs.
			if(!isAddUnit && reward.units[unitCounter].unitId > 0){
				foreach(RewardCommon.Unit rewardUnit in reward.units){
					if(rewardCounter >= 4){
						break;
					}

					if(rewardUnit.unitId == 0){
						continue;
					}
					Unit unit = ed.GetUnit(rewardUnit.unitId, GameConfig.BattleMode.Normal);
					if(unit != null){
						SetRewardUnitIcon(rewardCounter, rewardUnit);
						// Units show their count after the name. The other categories show their
						// amount, with uint counts cast to int.
						SetRewardText(rewardCounter, ed.GetLanguageData(unit.langId), rewardUnit.unitNum);
						unitCounter++;
						rewardCounter++;
					}
				}
				isAddUnit = true;
			}else if(!isAddLimitedGem && reward.gem_limited_num > 0){
				SetRewardPresentIcon(rewardCounter, reward.gem_limited_id, GameConfig.PresentItemType.Gem_Limited);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id), (int)reward.gem_limited_num);
				isAddLimitedGem = true;
				rewardCounter++;
			}else if(!isAddGashaTicket && reward.g_ticket_id > 0){
				SetRewardPresentIcon(rewardCounter, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket);
				SetRewardText(rewardCounter, ed.GetGashaTicketName(reward.g_ticket_id), (int)reward.g_ticket_num);
				isAddGashaTicket = true;
				rewardCounter++;
			}else if(!isAddLotteryTicket && reward.lottery_id > 0){
				SetRewardPresentIcon(rewardCounter, reward.lottery_id, GameConfig.PresentItemType.LotteryTicket);
				SetRewardText(rewardCounter, ed.GetLotteryTicketName(reward.lottery_id), (int)reward.lottery_num);
				isAddLotteryTicket = true;
				rewardCounter++;
			}else if(!isAddJewel && reward.jewel > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Jewel, GameConfig.PresentItemType.Jewel);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Jewel), reward.jewel);
				isAddJewel = true;
				rewardCounter++;
			}else if(!isAddGemSpecial && reward.gemSpecial > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem_Special, GameConfig.PresentItemType.Gem_Special);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Special), reward.gemSpecial);
				isAddGemSpecial = true;
				rewardCounter++;
			}else if(!isAddGemRare && reward.gemRare > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem_Rare, GameConfig.PresentItemType.Gem_Rare);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem_Rare), reward.gemRare);
				isAddGemRare = true;
				rewardCounter++;
			}else if(!isAddGemNormal && reward.gemNormal > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Gem, GameConfig.PresentItemType.Gem);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Gem), reward.gemNormal);
				isAddGemNormal = true;
				rewardCounter++;
			}else if(!isAddCoin && reward.coin > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.Coin, GameConfig.PresentItemType.Coin);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.Coin), reward.coin);
				isAddCoin = true;
				rewardCounter++;
			}else if(!isAddFp && reward.fp > 0){
				SetRewardPresentIcon(rewardCounter, (uint)GameConfig.PresentItemType.FriendPoint, GameConfig.PresentItemType.FriendPoint);
				SetRewardText(rewardCounter, ed.GetItemLanguage((uint)GameConfig.PresentItemType.FriendPoint), reward.fp);
				isAddFp = true;
				rewardCounter++;
			}
		}

		// Non-Complete windows are always sized for four rows; Complete windows are sized for the
		// rows filled. For example, 2 rows give an offset of 60, frame 300, background 280 and
		// side parts at y -68.
		SetWindowHeight(rewardType != ExternalData.TowerRewardInfo.RewardType.Complete ? 4 : rewardCounter);
		rewardMedal.enabled = enableGetMark;
		grid.enabled = true;
	}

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
	
	private void SetRewardText(int index, string rewardName, int rewardNum){
		rewardItemLabels[index].SetActive(true);
		// Produces the name, a space, the text of language key common_name_463, and then the
		// number; jewel 100 ends in "100".
		rewardItemName[index].text = string.Format("{0} {1}{2}", rewardName, ed.GetLanguageData("common_name_463"), rewardNum);
	}

	public void SetWindowHeight(int rewardNum){
		int offset = REWARD_OFFSET * rewardNum;
		windowFrame.height = FRAME_BASE_HEIGHT + offset;
		windowBg.height = BG_BASE_HEIGHT + offset;
		// The side parts follow the bottom edge, at PARTS_POSITION minus the row offset.
		leftParts.localPosition = leftParts.localPosition.SetY(PARTS_POSITION - offset);
		rightParts.localPosition = rightParts.localPosition.SetY(PARTS_POSITION - offset);
	}

}
