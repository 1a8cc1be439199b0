/// <summary>
/// Shows a list of present-box entries that scrolls without limit, creating a row GameObject only
/// when its row comes into view. Initialize wraps each Net.BoxData in a Present, keeps them in
/// reverse order, and creates rows for the first table.viewCount entries. Each frame, Update calls
/// UpdateList, which creates any missing rows once the scroll position changes. Each row's item
/// builds its present child in Awake. Tapping a row runs a chain of checks and then sends a BoxGet
/// request for that single box.
/// </summary>
public class InfiniteScrollPresentBoxList : InfiniteScrollBase
{
	/// <summary>
	/// Holds one Present per list row, in reverse order of the list passed to Initialize. The list
	/// index is the row number used by SetItem and UpdateList.
	/// </summary>
	public System.Collections.Generic.List<InfiniteScrollPresentBoxListItem.Present> presents;

	public void Initialize(ManagerPageBase _mpb, System.Collections.Generic.List<Net.BoxData> presentList = null)
	{
		mpb = _mpb;
		// With no prefab assigned, only mpb is stored; presents and max keep their earlier values.
		if (!listItemPrefab)
			return;

		ResetListItems(false);

		// A null list gives max 0, so both loops are skipped and presents ends up empty.
		max = presentList != null ? presentList.Count : 0;

		int index = 0;
		presents = new System.Collections.Generic.List<InfiniteScrollPresentBoxListItem.Present>();
		// Walks the input backwards so its last entry becomes row 0. For example, input [A, B, C]
		// gives presents [C, B, A], with listNo and index set to 0, 1 and 2.
		for (int i = max - 1; i >= 0; i--)
		{
			Net.BoxData boxData = presentList[i];
			InfiniteScrollPresentBoxListItem.Present present = new InfiniteScrollPresentBoxListItem.Present(index, index, boxData);
			presents.Add(present);
			++index;
		}


		for (int i = 0; i < max; i++)
		{
			if (i >= presents.Count)
				break;

			InfiniteScrollPresentBoxListItem.Present present = presents[i];

			// Only the rows that fit the view get an object now; rows further down are created
			// later by UpdateList.
			if (i < table.viewCount)
				SetItem(present, i);
		}

		offsetHeight = 50f;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();

		// An empty list skips UpdateList completely, including base.UpdateList.
		if (max < 1)
			return;

		UpdateList();
	}

	public override void UpdateList()
	{
		int IdPos = GetIdPos();
		// Nothing is rebuilt until the top row changes; beforeIdPos holds the top row from the
		// last pass.
		if (beforeIdPos == IdPos)
			return;
		beforeIdPos = IdPos;

		InfiniteScrollPresentBoxListItem[] items = table.GetComponentsInChildren<InfiniteScrollPresentBoxListItem>();

		// Scans min(viewCount, spawned children) rows from the top row. For example, viewCount 8
		// with 6 children scans rows IdPos to IdPos+5.
		int length = table.viewCount >= items.Length ? items.Length : table.viewCount;
		for (int i = IdPos; i < IdPos + length; i++)
		{
			// Rows before the start or past the last present are skipped, so presents[i] stays in
			// range.
			if (i < 0)
				continue;
			if (i > max - 1)
				continue;

			InfiniteScrollPresentBoxListItem.Present present = presents[i];

			bool is_spawned = false;
			// Linear search of the existing children, so a row already on screen is not created
			// twice.
			foreach (InfiniteScrollPresentBoxListItem item in items)
			{
				if (item.listNo == i)
					is_spawned = true;
			}
			//出現位置にアイテムがいるかもしれないので、スルー
			if (is_spawned)
				continue;

			SetItem(present, i);
		}

		base.UpdateList();
	}

	/// <summary>
	/// Creates a child of the table for one row, places it by row number and binds its data. The y
	/// position is -30 - row*(cellHeight+cellPadiding); for example, height 100 and padding 10 put
	/// row 2 at -250. The object is named after its row number.
	/// </summary>
	void SetItem(InfiniteScrollPresentBoxListItem.Present _present, int _listNo)
	{
		UnityEngine.GameObject listItemObject = NGUITools.AddChild(table.gameObject, listItemPrefab);
		UnityEngine.Vector3 itemPosition = new UnityEngine.Vector3(0, -30 + _listNo * -(cellHeight + cellPadiding), 0);
		listItemObject.transform.localPosition = itemPosition;
		listItemObject.name = _listNo.ToString();

		InfiniteScrollPresentBoxListItem infiniteScrollPresentBoxListItem = listItemObject.GetComponent<InfiniteScrollPresentBoxListItem>();
		// If the prefab has no item component or there is no present, the new object is destroyed
		// so no empty row is left behind.
		if (infiniteScrollPresentBoxListItem == null || _present == null)
		{
			UnityEngine.Object.DestroyObject(listItemObject);
			return;
		}

		infiniteScrollPresentBoxListItem.listNo = _listNo;
		infiniteScrollPresentBoxListItem.present = _present;
		infiniteScrollPresentBoxListItem.mParentTrans = table.transform;
		infiniteScrollPresentBoxListItem.manager = gameObject;

		infiniteScrollPresentBoxListItem.scrollList = this;
		// Runs before SetData, so the table-related fields set just above are applied before the
		// box data.
		infiniteScrollPresentBoxListItem.UpdateTableItem();
		infiniteScrollPresentBoxListItem.SetData(_present.boxData);
	}
}

/// <summary>
/// One row of the present list. It holds its Present, builds the visual child from presentPrefab,
/// and handles taps on the row.
/// </summary>
public class InfiniteScrollPresentBoxListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140;//画像の高さ * ここ数値を調整して余白調整

	private UnityEngine.Transform m_transform;

	public InfiniteScrollPresentBoxList scrollList;

	public UnityEngine.GameObject presentPrefab;
	public Present present;
	private PresentItem item;

	/// <summary>
	/// Instantiates presentPrefab under this row at unit scale and local origin. It then caches the
	/// first PresentItem found in the children, which SetData depends on.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		m_transform = transform;
		UnityEngine.GameObject item = UnityEngine.Object.Instantiate(presentPrefab) as UnityEngine.GameObject;
		UnityEngine.Transform t = item.transform;
		t.parent = m_transform;
		t.localScale = UnityEngine.Vector3.one;
		t.localPosition = UnityEngine.Vector3.zero;
		this.item = GetComponentInChildren<PresentItem>();
	}

	public void SetData(Net.BoxData _boxData)
	{
		item.SetState(_boxData);
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickSelectPresent()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// The sound plays at once; everything else runs inside the callback passed to um. The box
		// is stored in ed.getPresentBoxData, and each check below uses that stored copy.
		um.OnClickSelectPresent(this, () =>
		{
			ed.getPresentBoxData = present.boxData;
			System.Collections.Generic.List<ulong> box_no = new System.Collections.Generic.List<ulong>();
			box_no.Add(present.boxData.box_no);
			//フレンドポイントを受け取る
			if (!ed.isGetPresentFriendPoint(ed.getPresentBoxData, ed.getFriendPoint))
			{
				scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
				return;
			}

			// Only types 3, 4 and 5 go through the extra isGetGem check.
			if (ed.getPresentBoxData.type == 3 || ed.getPresentBoxData.type == 4 || ed.getPresentBoxData.type == 5)
			{
				if (!ed.isGetGem(ed.getPresentBoxData, 0))
				{
					scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
					return;
				}
			}

			if (ed.getPresentBoxData.ItemType == GameConfig.PresentItemType.GashaTicket)
			{
				// The count of that ticket the player already owns is read first and passed to the
				// limit check.
				uint g_ticket_num = ed.GetGashaTicketPossess(ed.getPresentBoxData.g_ticket_id);
				if (!ed.isGetPresentGashaTicket(ed.getPresentBoxData, g_ticket_num))
				{
					scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
					return;
				}
			}

			if (ed.getPresentBoxData.ItemType == GameConfig.PresentItemType.Gem_Limited)
			{
				//ジェムを受け取る直前にチェツク
				if (!ed.isGetGemLimited(ed.getPresentBoxData, 0))
				{
					scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Error);
					return;
				}
			}

			// Sends a list with just this one box number. Only a response that
			// IsConflictResponseOk accepts leads to PresentBox_Confirm; any other response causes
			// no transition here.
			ed.nm.BoxGet(box_no, (Net.CommonData res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					scrollList.mpb.sm.TransitTo(TransitMode.PresentBox_Confirm);
				}
			});
		});
	}

	/// <summary>
	/// Pairs a row number and an index with its box data. Initialize gives listNo and index the
	/// same value.
	/// </summary>
	[System.Serializable]
	public class Present
	{
		public int listNo;
		public int index;
		public Net.BoxData boxData;

		public Present(int _listNo, int _index, Net.BoxData _boxData)
		{
			listNo = _listNo;
			index = _index;
			boxData = _boxData;
		}
	}
}
