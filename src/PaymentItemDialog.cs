/*
 * Fills a reward dialog with up to four item icons and a matching text list. SetPaymentItemDialog
 * creates hidden unit and present icons under DisableIconParent and parks all pooled icons there
 * again. For each shown reward it then moves that reward's icon into the icon grid and appends its
 * name and count to BonusLabel. The dialog type decides whether the title sprite shows and whether
 * a closing notice is added; the grid is laid out last, and then the unit icons are raised
 * slightly.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaymentItemDialog : MonoBehaviour
{
	public GameObject IconGridObject;

	public Transform DisableIconParent;

	private UIGrid IconGrid;

	public UILabel BonusLabel;

	public UISprite TitleSprite;

	public UILabel InfoLabel;

	/// <summary>
	/// Caps both the number of icons created per kind and the number of rewards shown.
	/// </summary>
	public static int DIALOG_ITEM_ICON_MAX = 4;

	public GameObject unitIconPrefab;

	public GameObject unitIconTexturePrefab;

	public GameObject presentItemIconPrefab;

	public UILabel sendPresentBoxLabel;

	private string calcStr = string.Empty;

	private List<UnitIconBase> unitIconBaseList = new List<UnitIconBase>();

	private List<PresentIconBase> presentItemIconBaseList = new List<PresentIconBase>();

	private void Init()
	{
		for (int i = 0; i < DIALOG_ITEM_ICON_MAX; i++)
		{
			UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, DisableIconParent);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			unitIconBase.gameObject.SetActive(value: false);
			unitIconBaseList.Add(unitIconBase);
			PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, DisableIconParent);
			presentIconBase.gameObject.SetActive(value: false);
			presentItemIconBaseList.Add(presentIconBase);
		}
	}

	/// <summary>
	/// Raises each of the first DIALOG_ITEM_ICON_MAX unit icons by 5 units from wherever it
	/// currently sits, whether shown or hidden.
	/// </summary>
	public void SetUnitIconPosition()
	{
		for (int i = 0; i < DIALOG_ITEM_ICON_MAX; i++)
		{
			Vector3 localPosition = unitIconBaseList[i].transform.localPosition;
			localPosition.y += 5f;
			unitIconBaseList[i].transform.localPosition = localPosition;
		}
	}

	public void SetPaymentItemDialog(ExternalData.PaymentItemType _paymentItemType, List<Net.BoxData> presentList, ExternalData _ed, string _infoString = "")
	{
		Init();
		ResetIconGrid();
		// The separator text is looked up once and reused on later calls.
		if (calcStr.Equals(string.Empty))
		{
			calcStr = _ed.GetLanguageData("common_name_463");
		}
		BonusLabel.text = string.Empty;
		sendPresentBoxLabel.enabled = false;
		// Controls whether the system_564 notice is appended; only MissionFirstClear turns it off.
		bool flag = true;
		switch (_paymentItemType)
		{
		case ExternalData.PaymentItemType.SubMissionClear:
		case ExternalData.PaymentItemType.Purchase_Bonus:
		case ExternalData.PaymentItemType.DropComplete:
			if (TitleSprite != null)
			{
				TitleSprite.enabled = false;
			}
			break;
		case ExternalData.PaymentItemType.MissionFirstClear:
			if (TitleSprite != null)
			{
				TitleSprite.enabled = false;
			}
			sendPresentBoxLabel.enabled = false;
			flag = false;
			break;
		// Only this type shows the title sprite. The first group hides it, and any other type
		// leaves it as it was.
		case ExternalData.PaymentItemType.PvP_FloorUp:
			if (TitleSprite != null)
			{
				TitleSprite.enabled = true;
			}
			break;
		}
		if (presentList != null)
		{
			// Rewards are batched first, and then at most four are shown. The i-th reward uses the
			// i-th pooled icon of its own kind.
			List<Net.BoxData> list = ExternalData.BatchingPresent(presentList);
			for (int i = 0; i < list.Count; i++)
			{
				if (i >= DIALOG_ITEM_ICON_MAX)
				{
					break;
				}
				Net.BoxData boxData = list[i];
				// A newline is added whenever the label already has text, even before a reward
				// type that then writes nothing.
				if (!string.IsNullOrEmpty(BonusLabel.text))
				{
					BonusLabel.text += "\n";
				}
				switch (boxData.ItemType)
				{
				case GameConfig.PresentItemType.Charactor:
				{
					unitIconBaseList[i].transform.parent = IconGridObject.transform;
					unitIconBaseList[i].gameObject.SetActive(value: true);
					Unit unit = unitIconBaseList[i].EditUnitData(false, false, false, boxData, false, true, InfiniteScrollItemBase.SortType.None);
					// Shows both of the unit's language names, followed by the separator text and
					// the reward count.
					BonusLabel.text += $"{_ed.GetLanguageData(unit.langId)} {_ed.GetLanguageData(unit.langId2)} {calcStr}{boxData.num}";
					break;
				}
				case GameConfig.PresentItemType.Jewel:
				case GameConfig.PresentItemType.Gem:
				case GameConfig.PresentItemType.Gem_Rare:
				case GameConfig.PresentItemType.Gem_Special:
				case GameConfig.PresentItemType.Coin:
				case GameConfig.PresentItemType.FriendPoint:
				case GameConfig.PresentItemType.GashaTicket:
				case GameConfig.PresentItemType.Gem_Limited:
				case GameConfig.PresentItemType.LotteryTicket:
					presentItemIconBaseList[i].transform.parent = IconGridObject.transform;
					presentItemIconBaseList[i].gameObject.SetActive(value: true);
					presentItemIconBaseList[i].EditItemDataExceptNum(boxData);
					BonusLabel.text += $"{_ed.GetItemLanguage(boxData)} {calcStr}{boxData.num}";
					break;
				}
			}
			if (flag)
			{
				// The notice follows two blank lines after the reward list.
				BonusLabel.text += $"\n\n\n{_ed.GetLanguageData("system_564")}";
			}
		}
		if (IconGrid == null)
		{
			IconGrid = IconGridObject.GetComponent<UIGrid>();
		}
		if (InfoLabel != null)
		{
			InfoLabel.text = _infoString;
		}
		// Layout runs before SetUnitIconPosition, so the 5-unit lift is applied on top of the grid
		// positions.
		IconGrid.Reposition();
		SetUnitIconPosition();
	}

	private void ResetGridItem()
	{
		if (!(IconGrid != null) || !IconGrid.transform)
		{
			return;
		}
		// Detaching each child before Destroy takes it out of the grid at once, because Unity
		// destroys objects only at the end of the frame.
		foreach (Transform transform in IconGrid.transform)
		{
			transform.gameObject.transform.parent = null;
			UnityEngine.Object.Destroy(transform.gameObject);
		}
	}

	/// <summary>
	/// Returns every pooled icon to the hidden parent and deactivates it, so a reused dialog starts
	/// with an empty grid.
	/// </summary>
	private void ResetIconGrid()
	{
		foreach (UnitIconBase unitIconBase in unitIconBaseList)
		{
			unitIconBase.transform.parent = DisableIconParent;
			unitIconBase.transform.transform.gameObject.SetActive(value: false);
		}
		foreach (PresentIconBase presentItemIconBase in presentItemIconBaseList)
		{
			presentItemIconBase.transform.parent = DisableIconParent;
			presentItemIconBase.transform.transform.gameObject.SetActive(value: false);
		}
	}
}
