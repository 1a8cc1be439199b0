/// <summary>
/// One row of the random item list. Awake instantiates the item prefab under the row and keeps its
/// RandomItemDescription, and SetData passes a data entry to that description. The nested Item
/// wraps a single data entry for the list.
/// </summary>
public class InfiniteScrollLeagueRandomItemListItem : InfiniteScrollItemBase {
	public const float LIST_ITEM_MARGIN = 140.0f;
	
	private UnityEngine.Transform m_transform;
	public InfiniteScrollLeagueRandomItemList scrollList;
	
	public UnityEngine.GameObject itemPrefab;
	public InfiniteScrollLeagueRandomItemListItem.Item item = null;
	public RandomItemDescription itemDes;

	public override void Awake() {
		base.Awake();
		m_transform = transform;
		UnityEngine.GameObject itemObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(itemPrefab);
		UnityEngine.Transform itemTransform = itemObject.transform;
		// Setting transform.parent keeps the world position, so scale and position are reset to
		// place the item at the row origin.
		itemTransform.parent = m_transform;
		itemTransform.localScale = UnityEngine.Vector3.one;
		itemTransform.localPosition = UnityEngine.Vector3.zero;
		itemDes = itemObject.GetComponent<RandomItemDescription>();
	}

	public void SetData(BattleItemLeagueData.ExTypeContains _itemData) {
		itemDes.SetData(_itemData);
	}

	public override void Update() {
		base.Update();
	}
	
	[System.Serializable]
	public class Item {
		public BattleItemLeagueData.ExTypeContains itemVal;
		
		public Item(BattleItemLeagueData.ExTypeContains _itemVal) {
			itemVal = _itemVal;
		}
	}
}
