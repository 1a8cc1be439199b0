/*
 * One help-list row. On Awake it instantiates menuPrefab as its child and keeps the
 * OtherHelpListItem, which SetData fills with a number and a title. On click, the stored Menu's
 * type decides whether its listNo is written to ed as the selected main or sub help index, and
 * UIManager.OnClickSelectOtherMenu is then called with 12 for Main or 13 for Sub.
 */
using UnityEngine;
using System;


public class InfiniteScrollOtherHelpListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140f;

    private Transform m_transform;

    public InfiniteScrollOtherHelpList scrollList;                         //スクロールリスト

    public GameObject menuPrefab;
    public Menu menu;

    public OtherHelpListItem item;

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

        item = listType00.GetComponent<OtherHelpListItem>();
    }

    public void SetData(int _menuId, string _title)
    {
        item.SetData(_menuId, _title);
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
    public void OnClickSelectHelpMenu(InfiniteScrollOtherHelpListItem.Menu menu)
    {
        // Any type other than Main or Sub does nothing. listNo is the index in the source help
        // list, not the row's position.
        switch (menu.helpListType)
        {
            case HelpListType.Main:
                ed.selectHelpMainIndex  = menu.listNo;
                SingleObject<UIManager>.instance.OnClickSelectOtherMenu(12);
                break;

            case HelpListType.Sub:
                ed.selectHelpSubIndex   = menu.listNo;
                SingleObject<UIManager>.instance.OnClickSelectOtherMenu(13);
                break;
        }
    }

    //  ------------------------------------------
    //	リストパラメータによるクラス
    //  ------------------------------------------
    [Serializable]
    public class Menu
    {
        public int listNo;          //リスト番号
        public string listTitle;    //リストテキスト
        public HelpListType helpListType;

        public Menu(int _listNo,string _listTitle,HelpListType _helpListType)
        {
            listNo              = _listNo;
            listTitle           = _listTitle;
            helpListType        = _helpListType;
        }
    }
}
