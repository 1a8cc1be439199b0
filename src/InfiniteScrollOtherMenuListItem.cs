/*
 * One row of the other-menu list. Awake instantiates menuPrefab as a child and keeps its
 * OtherMenuListItem, and SetData passes the MenuListItemData on to that child. A click plays the
 * selection sound and forwards the assigned Menu's menu id to UIManager.
 */
using UnityEngine;
using System;


public class InfiniteScrollOtherMenuListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140f;

    private Transform m_transform;

    public InfiniteScrollOtherMenuList scrollList;                         //スクロールリスト

    public GameObject menuPrefab;
    public Menu menu;

    public OtherMenuListItem item;

    //  Awake時に定義
    //  ------------------------------------------
    //	初期化
    //  ------------------------------------------
    public override void Awake()
    {
        base.Awake();

        m_transform = transform;

        GameObject listType00 = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;

        Transform hasTransform      = listType00.transform;
        // Reparenting keeps world values, so scale and local position are reset to place the child
        // on this row.
        hasTransform.parent         = m_transform;
        hasTransform.localScale     = Vector3.one;
        hasTransform.localPosition  = Vector3.zero;

        item = listType00.GetComponent<OtherMenuListItem>();
    }

    public void SetData(MenuListItemData _itemData)
    {
        item.SetData(_itemData);
    }
  
    //  ------------------------------------------
    //	更新
    //  ------------------------------------------
    public override void Update()
    {
        base.Update();
    }

    //  ------------------------------------------
    //	メニューリストアイテム選択
    //  ------------------------------------------
    public void OnClickSelectOtherMenu()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // The owning list must have assigned menu before any click, because its itemData supplies
        // the id.
        SingleObject<UIManager>.instance.OnClickSelectOtherMenu(menu.itemData.menuId);
    }

    //  ------------------------------------------
    //	リストパラメータによるクラス
    //  ------------------------------------------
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
