/*
 * A list row that creates its own display child from itemPrefab in Awake and forwards GimmickData
 * to that child's FieldItemDescription, always tagged with the Field league item category.
 */
using UnityEngine;

public class InfiniteScrollLeagueFieldItemListItem : InfiniteScrollItemBase
{
  // リストの間隔.
  public const float LIST_ITEM_MARGIN = 140f;

  // Trarnsform caching.
  private Transform m_transform;

  // 親のスクロールリスト.
  public InfiniteScrollLeagueFieldItemList scrollList;

  public GameObject itemPrefab;
  public Item item;
  public FieldItemDescription itemDes;


  [System.Serializable]
  public class Item
  {
    public GimmickData itemVal;
    public Item(GimmickData _itemVal)
    {
      itemVal = _itemVal;
    }
  }

  public override void Awake()
  {
    base.Awake();

    m_transform = transform;

    // The child is reparented with unit scale and zero offset so it lines up with the row; SetData
    // depends on itemDes being found here.
    GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
    Transform trans = go.transform;
    trans.parent = m_transform;
    trans.localScale = Vector3.one;
    trans.localPosition = Vector3.zero;
    itemDes = go.GetComponent<FieldItemDescription>();
  }

  public void SetData(GimmickData _itemData) {
    itemDes.SetData(_itemData, ExternalData.LeagueItemCategory.Field);
  }

  public override void Update()
  {
    base.Update();
  }
 
}
