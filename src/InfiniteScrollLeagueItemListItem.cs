/*
 * A league item row that builds its display child from itemPrefab in Awake and hands each
 * ItemDetail, together with its grade, to that child's LeagueItemDescription.
 */
using UnityEngine;

public class InfiniteScrollLeagueItemListItem : InfiniteScrollItemBase
{
  // リストの間隔.
  public const float LIST_ITEM_MARGIN = 140f;

  // Trarnsform caching.
  private Transform m_transform;

  // 親のスクロールリスト.
  public InfiniteScrollLeagueItemList scrollList;

  public GameObject itemPrefab;
  public Item item;
  public LeagueItemDescription itemDes;


  [System.Serializable]
  public class Item
  {
    public BattleItemLeagueData.ItemDetail itemVal;
    /// <summary>
    /// Grade index set by InfiniteScrollLeagueItemList: 0 normal, 1 rare, 2 super rare.
    /// </summary>
    public uint itemLevel;
    public Item(BattleItemLeagueData.ItemDetail _itemVal, uint _itemLevel)
    {
      itemVal = _itemVal;
      itemLevel = _itemLevel;
    }
  }

  public override void Awake()
  {
    base.Awake();

    m_transform = transform;

    // Reparented with unit scale and zero offset; SetData needs the itemDes found here.
    GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
    Transform trans = go.transform;
    trans.parent = m_transform;
    trans.localScale = Vector3.one;
    trans.localPosition = Vector3.zero;
    itemDes = go.GetComponent<LeagueItemDescription>();
  }

  public void SetData(BattleItemLeagueData.ItemDetail _itemData, uint _itemLevel) {
    itemDes.SetData(_itemData, _itemLevel);
  }

  public override void Update()
  {
    base.Update();
  }
 
}
