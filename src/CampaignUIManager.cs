/*
 * Builds the rotating campaign banner for one screen. Each campaign type gathers its active
 * campaigns, either from external data or from shop sale checks. CreateItemController then reuses,
 * creates or removes the controller depending on whether any campaign is active. When building
 * continues, one item per campaign is instantiated from a prefab, styled from a GameConfig lookup
 * table and parented under the controller, and Init starts the rotation. The controller is passed
 * by ref because it may be created here.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignUIManager
{
	public enum CampaignType
	{
		Growth,
		PvP,
		RTPvP2,
		Nekobaa,
		LimitedNekobaa,
		Jewel,
	}

	public enum MissionCampaignType
	{
		Mission,
	}

	private GameObject campaignControllerPrefab;
	private GameObject campaignPrefab;
	private GameObject gridCampaignPrefab;
	private GameObject gridIconPrefab;

	private ExternalData ed => ExternalData.instance;

	public CampaignUIManager()
	{
		// Loaded once per manager from Resources; a path that fails to load leaves its field null.
		campaignPrefab = Resources.Load("Prefabs/Campaign/CampaignItemBase") as GameObject;
		campaignControllerPrefab = Resources.Load("Prefabs/Campaign/CampaignItemController") as GameObject;
		gridCampaignPrefab = Resources.Load("Prefabs/Campaign/GridCampaignItem") as GameObject;
		gridIconPrefab = Resources.Load("Prefabs/Campaign/Icon") as GameObject;
	}

	public void CreateCampainItem(ref CampaignItemController _controller, CampaignType type, Transform _parent)
	{
		switch (type)
		{
			case CampaignType.RTPvP2:
				var rtPvP2Campaigns = ed.GetRtPvP2Campaigns();
				// Keys choose the UI style from the table below and values become the correction
				// shown in the text.
				if (!CreateItemController(ref _controller, rtPvP2Campaigns.Count, _parent))
					return;
				foreach (var item in rtPvP2Campaigns)
				{
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					// A key that has no entry in the UI list throws here; only the mission path
					// skips unknown keys.
					campaignItem.SetInfo(GameConfig.rtpvpCampaignUIList[item.Key], item.Value);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			case CampaignType.Growth:
				var growthCampaigns = ed.GetGrowthCampaigns();
				if (!CreateItemController(ref _controller, growthCampaigns.Count, _parent))
					return;
				foreach (var item in growthCampaigns)
				{
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					campaignItem.SetInfo(GameConfig.growthCampaignUIList[item.Key], item.Value);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			case CampaignType.PvP:
				var pvpCampaigns = ed.GetPvPCampaigns();
				if (!CreateItemController(ref _controller, pvpCampaigns.Count, _parent))
					return;
				foreach (var item in pvpCampaigns)
				{
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					campaignItem.SetInfo(GameConfig.pvpCampaignUIList[item.Key], item.Value);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			case CampaignType.Jewel:
				// Jewel entries come from the shop open checks and carry no number, so 0 is passed
				// as the correction.
				var jewelCampaigns = new List<GameConfig.jewelCampaignType>();
				if (NetworkManager.instance.IsShopCampaignOpen())
					jewelCampaigns.Add(GameConfig.jewelCampaignType.Campaign);
				if (NetworkManager.instance.IsShopSaleCampaignOpen())
					jewelCampaigns.Add(GameConfig.jewelCampaignType.Sale);
				if (!CreateItemController(ref _controller, jewelCampaigns.Count, _parent))
					return;
				foreach (var item in jewelCampaigns)
				{
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					campaignItem.SetInfo(GameConfig.jewelCampaignUIList[item], 0);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			case CampaignType.LimitedNekobaa:
				// Holds at most one entry, added when the limited shop reports a sale.
				var limitedNekobaaCampaigns = new List<GameConfig.limitedNekobaaCampaignType>();
				if (ed.nm.IsNekobaaShopLimitedInSale(0u))
					limitedNekobaaCampaigns.Add(GameConfig.limitedNekobaaCampaignType.Sale);
				if (!CreateItemController(ref _controller, limitedNekobaaCampaigns.Count, _parent))
					return;
				foreach (var item in limitedNekobaaCampaigns)
				{
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					campaignItem.SetInfo(GameConfig.limitedNekobaaCampaignUIList[item], 0);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			case CampaignType.Nekobaa:
				// Collects one icon name for each gem type on sale; all of them go into a single
				// grid item.
				var nekobaaCampaigns = new List<string>();
				if (ed.nm.IsNekobaaShopInSale(1u))
					nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem]);
				if (ed.nm.IsNekobaaShopInSale(2u))
					nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem_Rare]);
				if (ed.nm.IsNekobaaShopInSale(3u))
					nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem_Special]);
				if (!CreateItemController(ref _controller, nekobaaCampaigns.Count, _parent))
					return;
				// Only one item is added, so each rotation step restarts that same item's tweens.
				// The icon count only decides whether the controller is built.
				var campaignGridItem = Object.Instantiate(gridCampaignPrefab).GetComponent<GridCampaignItem>();
				// 70 is the depth given to each icon sprite; the icon prefab supplies only its
				// atlas.
				campaignGridItem.SetInfo(GameConfig.nekobaaCampaignUIList[GameConfig.nekobaaCampaignType.Sale], nekobaaCampaigns, 70, gridIconPrefab.GetComponent<UISprite>());
				_controller.SetItem(campaignGridItem);
				_controller.Init();
				break;

			default:
				return;
		}
	}

	public void CreateMissionCampainItem(ref CampaignItemController _controller, MissionCampaignType type, Transform _parent, int stageID)
	{
		switch (type)
		{
			case MissionCampaignType.Mission:
				var missionCampaigns = ed.GetMissionCampaigns((uint)stageID);
				// The count includes keys with no UI entry, so the controller can be built and
				// then receive no items at all.
				if (!CreateItemController(ref _controller, missionCampaigns.Count, _parent))
					return;
				foreach (var item in missionCampaigns)
				{
					// 表示方法不明ミッション対応
					if (!GameConfig.missionCampaignUIList.ContainsKey(item.Key))
					{
						continue;
					}
					var campaignItem = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
					campaignItem.SetInfo(GameConfig.missionCampaignUIList[item.Key], item.Value);
					_controller.SetItem(campaignItem);
				}
				_controller.Init();
				break;

			default:
				return;
		}
	}

	private bool CreateItemController(ref CampaignItemController _controller, int _campaignCount, Transform _parent)
	{
		// Returns whether the caller should fill the controller. An existing controller is
		// destroyed when there are no campaigns, or else its old items are cleared. A new
		// controller is made and parented only when there is at least one campaign.
		if ((_controller) != null)
		{
			if (_campaignCount < 1)
			{
				Object.Destroy(_controller.gameObject);
				return false;
			}
			_controller.Clear();
		}
		else
		{
			if (_campaignCount < 1)
				return false;
			_controller = Object.Instantiate(campaignControllerPrefab).GetComponent<CampaignItemController>();
			SetInfo(_controller, _parent);
		}
		return true;
	}

	public static void SetInfo<T>(T _obj, Transform _parent) where T : MonoBehaviour
	{
		// Places the object under _parent at zero local position with unit scale. Only the root
		// object's layer is copied from the parent; its children keep their own layers.
		_obj.transform.SetParent(_parent);
		_obj.transform.localPosition = new Vector3(0, 0, 0);
		_obj.transform.localScale = new Vector3(1, 1, 1);
		_obj.gameObject.layer = _parent.gameObject.layer;
	}
}
