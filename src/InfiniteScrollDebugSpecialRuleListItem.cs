/*
 * Shows one special rule row. Awake builds the inner menu prefab under the row, keeps its
 * UnitMenuListItem, and records that item's line sprite in the Menu it holds. SetData fills in the
 * label and records the line again. A click plays a sound and forwards an id to the special rule
 * page's list.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// スクロールリストアイテムクラス
/// </summary>
public class InfiniteScrollDebugSpecialRuleListItem : InfiniteScrollItemBase
{
    //リストアイテム間のマージン
    public const float LIST_ITEM_MARGIN = 140.0f;
    //チェックボックス表示用アイコン名_ON
    public const string CHECKBOX_ICON_ON = "common_btn_check_on";
    //チェックボックス表示用アイコン名_OFF
    public const string CHECKBOX_ICON_OFF = "common_btn_check_off";

    public DebugAPIPageManager debugAPIPageManager;
    //rectTransform
    private Transform m_transform;
    //スクロール表示
    public InfiniteScrollDebugSpecialRuleList scrollList;

    public GameObject menuPrefab;
    public Menu menu;
    public UnitMenuListItem item;

    /// <summary>
    /// Returns listNo when no Menu is assigned. Otherwise it returns menu.itemData.menuId, which
    /// SetItem has also set to listNo.
    /// </summary>
    public int MenuId
    {
        get
        {
            if (menu == null)
            {
                return listNo;
            }
            return menu.itemData.menuId;
        }
    }
    /// <summary>
    /// Awake
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_transform = this.transform;

        GameObject dr_obj = (GameObject)GameObject.Instantiate(menuPrefab);
        Transform dr_transform = dr_obj.transform;
        dr_transform.parent = m_transform;
        dr_transform.localScale = Vector3.one;
        dr_transform.localPosition = Vector3.zero;
        item = dr_obj.GetComponent<UnitMenuListItem>();
        // This writes into the Menu the item holds during Awake, before SetItem assigns the list's
        // Menu. SetItem and SetData then copy the same line sprite into that Menu.
        menu.line = item.line;
    }

    public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
    {
        item.DebugListSetData(_menuId, _title);
        
        if (GetLineCount(_title) > 1)
        {
            // Rule names containing a newline get a name label height of 70.
            item.name.height = 70;
        }
        // menu is the list's Menu by this point, because SetItem assigns it before calling
        // SetData.
        menu.line = item.line;
        debugAPIPageManager = _debugAPIPageManager;

    }
    private int GetLineCount(string str)
    {
        // Lines are counted as newlines plus one, so "a\nb" gives 2.
        return str.Count(c => c == '\n') + 1;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    public void OnClickSpecialRule(int _menuId)
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
                // The id comes from the caller, not from menu, and is passed to the list
                // unchanged.
                debugAPIPageManager.dataPageDebugSpecialRule.list.OnClickSpecialFlagData(_menuId);
    }


    [System.Serializable]
    public class Menu
    {
        public MenuListItemData itemData;
        public UISprite line;
        public Menu(MenuListItemData _itemData)
        {
            itemData = _itemData;
        }
    }
}
