/*
 * Keeps the Tower and League guide icons placed relative to the home roll list. Initialize creates
 * the two icons once, and later calls keep them. Every Update after that measures the ring
 * distance from rollList.target to each item's index in both directions. It then reparents each
 * icon to the pool or a grid and sets its mirroring. Icon clicks come back through
 * OnClickHomeGuidIcon, which centers the roll list on that item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HomeGuideIconManager : MonoBehaviour
{
	public GameObject poolAnchor;
	public UIGrid leftGrid;
	public UIGrid rightGrid;
	public GameObject homeGuideIconPrefab;
	public GameObject center;

	//アリーナ・タワー・ランキングタブ用
	private GameObject homeButtonTower;
	private GameObject homeButtonLeague;

	[System.NonSerialized]
	public ManagerPageBase mpb;
	private bool isInitialized;

	private List<HomeGuideIcon> homeGuideIcons = new List<HomeGuideIcon>();

	private HomeRollListAdviser rollList { get { return mpb.homeManager.dataPageHome.rollListAdviser; } }

	public void Initialize(ManagerPageBase _mpb)
	{
		mpb = _mpb;

		// Icons are created only when the list is empty, so repeated Initialize calls keep the
		// same two.
		if (!homeGuideIcons.Any())
		{
			CreateIcon(HomeGuideIcon.IconType.Tower);
			CreateIcon(HomeGuideIcon.IconType.League);
		}


		isInitialized = true;
	}

	public void Update()
	{
		if (isInitialized)
		{
			// With no open tower, the Tower icon is parked in the pool, and its mirroring is
			// computed from the League index.
			if (mpb.ed.isExistOpenTower)
			{
				// Tower's orientation is worked out from the Tower index.
				SetIconAnchor(HomeGuideIcon.IconType.Tower, GetAnchor(GetTowerIndex(), HomeGuideIcon.IconType.Tower), UIDisplayCheck(GetTowerIndex(), HomeGuideIcon.IconType.Tower));
			}
			else
			{
				SetIconAnchor(HomeGuideIcon.IconType.Tower, HomeGuideIcon.Anchor.Pool, UIDisplayCheck(GetLeagueIndex(), HomeGuideIcon.IconType.Tower));
			}
			// The League icon always goes to the pool; only its mirroring follows the roll list.
			SetIconAnchor(HomeGuideIcon.IconType.League, HomeGuideIcon.Anchor.Pool, UIDisplayCheck(GetLeagueIndex(), HomeGuideIcon.IconType.League));
		}
	}

	private void CreateIcon(HomeGuideIcon.IconType iconType)
	{
		GameObject go = NGUITools.AddChild(poolAnchor, homeGuideIconPrefab);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		HomeGuideIcon hgi = go.GetComponent<HomeGuideIcon>();
		if (hgi != null)
		{
			hgi.Setup(iconType,this);
			homeGuideIcons.Add(hgi);
		}
		else
		{
			// A prefab copy without HomeGuideIcon is destroyed and not tracked.
			Object.DestroyObject(go);
		}
	}

	/// <summary>
	/// アイコンをアンカーにセット
	/// </summary>
	private void SetIconAnchor(HomeGuideIcon.IconType iconType, HomeGuideIcon.Anchor anchor,bool uiDisplayState)
	{
		// Because SetAnchor always returns true, both grids are repositioned whenever an icon of
		// this type exists, which happens every Update.
		bool apply = false;
		foreach (HomeGuideIcon hgi in homeGuideIcons)
		{
			if (hgi.iconType != iconType)
				continue;

			switch (anchor)
			{
				case HomeGuideIcon.Anchor.Pool:
					if (hgi.SetAnchor(iconType,anchor, poolAnchor.transform,uiDisplayState))
					{
						apply = true;
					}
					break;
				case HomeGuideIcon.Anchor.Left:
					if (hgi.SetAnchor(iconType, anchor, leftGrid.transform,uiDisplayState))
					{
						apply = true;
					}
					break;
				case HomeGuideIcon.Anchor.Right:
					if (hgi.SetAnchor(iconType, anchor, rightGrid.transform,uiDisplayState))
					{
						apply = true;
					}
					break;
			}
		}
		if (apply)
		{
			leftGrid.Reposition();
			rightGrid.Reposition();
		}
	}

	/// <summary>
	/// アンカー情報を取得
	/// </summary>
	/// <param name="index">取得元</param>
	/// <param name="iconType">取得先</param>
	private HomeGuideIcon.Anchor GetAnchor(int index, HomeGuideIcon.IconType iconType)
	{
		// With max 5 and target 0: index 0 gives Pool, index 4 (minus 1) gives Left, and index 1
		// (plus 1) gives Right. Indices 2 and 3 give Right for Tower and Left for League. With max
		// 2, index 1 is one step both ways and gives Left, because minus is checked first.
		int minus = GetMinusLength(rollList.target, index, rollList.max);
		int plus = GetPlusLength(rollList.target, index, rollList.max);

		if (minus == 0 || plus == 0)
		{
			return HomeGuideIcon.Anchor.Pool;
		}
		else if (minus == 1 || plus == 1)
		{
			if (minus == 1)
			{
				return HomeGuideIcon.Anchor.Left;
			}
			if (plus == 1)
			{
				return HomeGuideIcon.Anchor.Right;
			}
		}
		else
		{
			if (minus == plus)
			{
				return iconType == HomeGuideIcon.IconType.League ? HomeGuideIcon.Anchor.Left : HomeGuideIcon.Anchor.Right;		// uiデザイン要望により右↔左変更
			}
			else if (minus < plus)
			{
				return (iconType == HomeGuideIcon.IconType.League ? HomeGuideIcon.Anchor.Left : HomeGuideIcon.Anchor.Right);		// uiデザイン要望により右↔左変更
			}
			else
			{
				return (iconType == HomeGuideIcon.IconType.League ? HomeGuideIcon.Anchor.Left : HomeGuideIcon.Anchor.Right);		// uiデザイン要望により右↔左変更
			}
		}
		return HomeGuideIcon.Anchor.Pool;
	}

	/// <summary>
	/// UIの向きを取得
	/// </summary>
	public bool UIDisplayCheck(int index, HomeGuideIcon.IconType iconType)
	{
		// Uses the same distances as GetAnchor. Distance 0 gives false, one step minus gives true,
		// and one step plus gives false. When both distances are equal, League returns true only
		// if the League button's world x is 0 or less; other types return false. When minus is
		// shorter, Tower uses the same world x test on the Tower button and other types return
		// true. When plus is shorter, the result is false.
		int minus = GetMinusLength(rollList.target, index, rollList.max);
		int plus = GetPlusLength(rollList.target, index, rollList.max);

		if (minus == 0 || plus == 0)
		{
			return false;
		}
		else if (minus == 1 || plus == 1)
		{
			if (minus == 1)
			{
				return true;
			}
			if (plus == 1)
			{
				return false;
			}
		}
		else
		{
			if (minus == plus)
			{
				if (iconType == HomeGuideIcon.IconType.League)
				{
					if (homeButtonLeague == null)
					{
						// The named child must exist under center, since its gameObject is read
						// directly.
						homeButtonLeague = center.transform.Find("HomeButtonLeague(Clone)").gameObject;
					}
					Vector3 pos = homeButtonLeague.transform.position;
					if (pos.x > 0)
					{
						return false;
					}
					return true;
				}
				return false;
			}
			else if (minus < plus)
			{
				//タワー専用処理タワーがスワイプの中央付近に来ると矢印を切り替える
				if (iconType == HomeGuideIcon.IconType.Tower)
				{
					if (homeButtonTower == null)
					{
						homeButtonTower = center.transform.Find("HomeButtonTower(Clone)").gameObject;
					}

					Vector3 pos = homeButtonTower.transform.position;
					if (pos.x > 0)
					{
						return false;
					}
					return true;
				}
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// canvasが指定されたindexに到達するまで何回かかるか（プラス方向へ）
	/// </summary>
	private int GetPlusLength(int current, int target, int max)
	{
		// Steps forward from current, wrapped by NGUIMath.RepeatIndex, until it equals target. For
		// example, current 3, target 1 and max 5 take 3 steps (4, 0, 1). The loop ends only when
		// max is positive and target lies in 0..max-1.
		int result = 0;
		while (NGUIMath.RepeatIndex(current, max) != target)
		{
			current += 1;
			result += 1;
		}

		return result;
	}

	/// <summary>
	/// canvasが指定されたindexに到達するまで何回かかるか（マイナス方向へ）
	/// </summary>
	private int GetMinusLength(int current, int target, int max)
	{
		// Same count going backward: current 3, target 1 and max 5 take 2 steps (2, 1).
		int result = 0;
		while (NGUIMath.RepeatIndex(current, max) != target)
		{
			current -= 1;
			result += 1;
		}

		return result;
	}

	/// <summary>
	/// アリーナの居場所を特定する
	/// </summary>
	private int GetArenaIndex()
	{
		// If no item of this type is in the list, it falls back to rollList.current; the Tower and
		// League lookups below do the same.
		HomeListItem item = rollList.homeListItems.FirstOrDefault(x => x.GetItemType() == HomeListItem.ItemType.Arena);
		if (item != null)
		{
			return item.index;
		}
		return rollList.current;
	}

	/// <summary>
	/// タワーの居場所を特定する
	/// </summary>
	private int GetTowerIndex()
	{
		HomeListItem item = rollList.homeListItems.FirstOrDefault(x => x.GetItemType() == HomeListItem.ItemType.Tower);
		if (item != null)
		{
			return item.index;
		}
		return rollList.current;
	}

	/// <summary>
	/// リーグの居場所を特定する
	/// </summary>
	private int GetLeagueIndex()
	{
		HomeListItem item = rollList.homeListItems.FirstOrDefault(x => x.GetItemType() == HomeListItem.ItemType.League);
		if (item != null)
		{
			return item.index;
		}
		return rollList.current;
	}

	public void OnClickHomeGuidIcon(HomeGuideIcon.IconType iconType)
	{
		// Centers the roll list on the item matching the clicked icon's type.
		switch (iconType)
		{
			case HomeGuideIcon.IconType.Arena: rollList.SetCenterChild(GetArenaIndex()); break;
			case HomeGuideIcon.IconType.Tower: rollList.SetCenterChild(GetTowerIndex()); break;
			case HomeGuideIcon.IconType.League: rollList.SetCenterChild(GetLeagueIndex()); break;
		}
	}
}
