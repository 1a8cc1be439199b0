/*
 * Splits a list of multi-stamp data into pages of MAX_STAMP_ITEM_COUNT items, each page being one
 * MultiStampListItem placed 750 units apart. A roll list adviser is created only when there is
 * more than one page; it drives paging, the page label and the arrows, and every other method does
 * nothing without it. List item objects are kept and reused across Initialize calls. The arrow
 * handlers wrap the page index and reset stamp intervals before recentering.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiStampController : LanguageUtil
{
	/********************************
			public パラメータ
	********************************/
	public static int MAX_STAMP_ITEM_COUNT = 8;
	public Transform multiStampSheetParent;
	public GameObject RollListAdviserPrefab;
	public GameObject MultiStampListItemPrefab;
	public UILabel pageLabel;
	public GameObject leftArrow, rightArrow;
	/********************************
			private パラメータ
	********************************/
	MultiStampRollListAdviser rollListAdviser = null;

	public UISprite leftArrowSprite;
	public BoxCollider leftArrowCollider;

	public UISprite rightArrowSprite;
	public BoxCollider rightArrowCollider;

	List<MultiStampListItem> multiStampListItems = new List<MultiStampListItem>();
	/********************************
			初期化関連
	********************************/
	public void Initialize(List<MultiStampData> _dataList, System.Action _intervalCallback)
	{
		GameObject g = null;
		Transform t = null;
		transform.localPosition = new Vector3(0.0f, 0.0f);

		// Rounds up: 17 stamps give 3 pages, 8 give 1, and 0 give 0, which builds no items.
		int groupCount = Mathf.CeilToInt((float)_dataList.Count / (float)MAX_STAMP_ITEM_COUNT);

		// The adviser is created once, on the first call with two or more pages, and kept for
		// later calls.
		if( 1 < groupCount && rollListAdviser == null)
		{
			g = Instantiate(this.RollListAdviserPrefab) as GameObject;
			t = g.transform;
			t.parent = this.multiStampSheetParent;
			t.localScale = Vector3.one;
			t.localPosition = Vector3.zero;
			this.rollListAdviser = g.GetComponent<MultiStampRollListAdviser>();
		}

		for(int i = 0; i < groupCount; i++)
		{
			MultiStampListItem item = null;

			// Page objects are created only when missing and reused otherwise. Pages beyond
			// groupCount left over from an earlier call are not touched.
			if( multiStampListItems.Count < i + 1)
			{
				GameObject itemObj = null;
				Transform itemTrans = null;

				itemObj = Instantiate(this.MultiStampListItemPrefab) as GameObject;
				itemTrans = itemObj.transform;
				itemTrans.parent = 1 < groupCount ? this.rollListAdviser.contents : transform;
				itemTrans.localScale = Vector3.one;
				// Each page sits 750 units right of the previous one; page index 2 lands at x
				// 1500.
				itemTrans.localPosition = new Vector3(i * 750f, 0.0f, 0.0f);

				item = itemObj.GetComponent<MultiStampListItem>();
				multiStampListItems.Add(item);
			}
			else item = multiStampListItems[i];

			// Every page receives the full list together with its own index and the page size.
			item.Initialize(MAX_STAMP_ITEM_COUNT, i, _dataList, _intervalCallback);
		}

		// ページ表示　とりあえず装飾
		this.pageLabel.transform.localPosition = new Vector3(320f, 0f);

		// 機能さしてみる
		if(rollListAdviser)
		{
			if(1 < groupCount)
			{
				rollListAdviser.pageLabel = this.pageLabel;
				rollListAdviser.scroller = GetComponentInParent<UIScrollView>();

				// 矢印
				rollListAdviser.leftArrow = this.leftArrow;
				rollListAdviser.rightArrow = this.rightArrow;
			}

			// The adviser can survive from an earlier multi-page call, so a later single-page call
			// hides the label and arrows through the adviser's stored references.
			if(groupCount < 2)
			{
				// 複数ページなし
				rollListAdviser.pageLabel.gameObject.SetActive(false);
				rollListAdviser.leftArrow.gameObject.SetActive(false);
				rollListAdviser.rightArrow.gameObject.SetActive(false);
			}

			rollListAdviser.Initialize(0);
		}
		else
		{
			// 表示しない
			pageLabel.gameObject.SetActive(false);
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Grays or restores only the page at the adviser's current target, plus both arrows and the
	/// adviser's collider when it has one. Without an adviser, that is with a single page, nothing
	/// changes.
	/// </summary>
	public void SetTargetActive(bool _active)
	{
		if (!rollListAdviser)
		{
			return;
		}
		
		int target = rollListAdviser.target;
		this.multiStampListItems[target].SetActive(_active);
		
		this.leftArrowSprite.color = _active ? Color.white : Color.gray;
		this.leftArrowCollider.enabled = _active;

		this.rightArrowSprite.color = _active ? Color.white : Color.gray;
		this.rightArrowCollider.enabled = _active;

		if (this.rollListAdviser.GetComponent<BoxCollider>() != null)
		{
			this.rollListAdviser.GetComponent<BoxCollider>().enabled = _active;
		}
	}

	/// <summary>
	/// Toggles the click colliders of every built page, the arrows and the adviser without changing
	/// the arrow colors.
	/// </summary>
	public void SetTargetActiveColliderAll(bool _active)
	{
		if (!rollListAdviser)
		{
			return;
		}
		
		foreach (MultiStampListItem mslItem in this.multiStampListItems)
		{
			mslItem.SetActiveCollider(_active);

			this.leftArrowCollider.enabled = _active;

			this.rightArrowCollider.enabled = _active;

			if (this.rollListAdviser.GetComponent<BoxCollider>() != null)
			{
				this.rollListAdviser.GetComponent<BoxCollider>().enabled = _active;
			}
		}
	}

	/********************************
		クリックイベント関連
	********************************/
	public void OnClickLeftArrow()
	{
		if(!rollListAdviser)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		int targetPage = this.rollListAdviser.target;
		targetPage--;
		// Wraps backwards: from page 0 with a max of 3, it moves to page 2.
		if( targetPage < 0) targetPage = this.rollListAdviser.max - 1;
		this.cm.battleMultiStamp.ResetMultiStampIntervalAll();
		this.rollListAdviser.SetCenterChild(targetPage);
	}

	public void OnClickRightArrow()
	{
		if(!rollListAdviser)
		{
			return;
		}
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		int targetPage = this.rollListAdviser.target;
		targetPage++;
		// Wraps forwards: from page 2 with a max of 3, it returns to page 0.
		if( this.rollListAdviser.max <= targetPage ) targetPage = 0;
			this.cm.battleMultiStamp.ResetMultiStampIntervalAll();
		this.rollListAdviser.SetCenterChild(targetPage);
	}

	public void ResetCenterChild()
	{
		if (!rollListAdviser)
		{
			return;
		}
	
		this.rollListAdviser.SetCenterChild(0);
	}

    /********************************
            クローズイベント
    ********************************/
    public void OnClickCloseMultiStampMenu()
    {
        this.cm.CloseMultiStampMenu();
    }
	/***********************************
				コールバック(イベント)
	***********************************/
	private void OnApplicationPause(bool pause)
	{
		if (!rollListAdviser)
		{
			return;
		}

		// Marks the adviser for an update whenever the app pauses or resumes.
		this.rollListAdviser.isUpdate = true;
	}
}
