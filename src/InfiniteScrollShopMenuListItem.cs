/*
 * Wraps one row of the shop menu list. On Awake it instantiates menuPrefab as a child and keeps
 * its ShopMenuListItem. SetData passes the row's menu to that child, and a click forwards the
 * row's menu ID to the UIManager.
 */
using UnityEngine;
using System;

public class InfiniteScrollShopMenuListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140.0f;

    // Public Inspactor
    
    Transform m_transform;
    public InfiniteScrollShopMenuList scrollList;	
    public GameObject menuPrefab;
    // リストアイテム
    
	public Menu menu;

    public ShopMenuListItem item;

    public override void Awake()
    {
        base.Awake();
        m_transform = transform;

        // The child is reset to unit scale at the row's origin so it lines up with the row.
        GameObject obj = (GameObject)GameObject.Instantiate(menuPrefab);
        Transform t = obj.transform;
        t.parent = m_transform;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        item = obj.GetComponent<ShopMenuListItem>();
    }

    public void SetData(Menu _menu)
    {
        if (!item.SetData(_menu))
        {
            // When the child rejects the data, the row's collider is turned off so the row stops
            // receiving clicks.
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public void OnClickSelectShopMenu()
    {
        SingleObject<UIManager>.instance.OnClickSelectShopMenu(menu.itemData.menuId);
    }

    [Serializable]
    public class Menu
    {
        public MenuListItemData itemData;

        public Menu(MenuListItemData _itemData)
        {
            itemData = _itemData;
        }
    }
}
