/*
 * Shows one story event row. Awake builds the inner menu prefab under the row and keeps its
 * UnitMenuListItem. SetData fills in the row's id and title. A click plays a sound and asks the
 * page manager to play the event whose id the list stored in the Menu's storyId.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// スクロールリストアイテムクラス
/// </summary>
public class InfiniteScrollDebugStoryListItem : InfiniteScrollItemBase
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
    public InfiniteScrollDebugStoryList scrollList;

    public GameObject menuPrefab;
    public Menu menu;
    public UnitMenuListItem item;

    /// <summary>
    /// Awake
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_transform = this.transform;


        // One inner prefab is made per row and parented here with unit scale and zero offset. Its
        // UnitMenuListItem is kept for SetData.
        GameObject dr_obj = (GameObject)GameObject.Instantiate(menuPrefab);
        Transform dr_transform = dr_obj.transform;
        dr_transform.parent = m_transform;
        dr_transform.localScale = Vector3.one;
        dr_transform.localPosition = Vector3.zero;
        item = dr_obj.GetComponent<UnitMenuListItem>();
    }

    public void SetData(int _menuId, string _title, ref DebugAPIPageManager _debugAPIPageManager)
    {
        item.DebugListSetData(_menuId, _title);
        if( GetLineCount(_title) > 1)
        {
            // Every story title contains a newline, so every story row gets a name label height of
            // 70.
            item.name.height = 70;
        }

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

    public void OnClickStory()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // menu is assigned by the list's SetItem, and its storyId is an event id above zero taken
        // from the mission.
        debugAPIPageManager.PlayStoryDemo(menu.storyId);
    }

    [System.Serializable]
    public class Menu
    {
        public MenuListItemData itemData;
        /// <summary>
        /// The event id to play. itemData.menuId only holds the row position.
        /// </summary>
        public uint storyId;

        public Menu(MenuListItemData _itemData)
        {
            itemData = _itemData;
        }
    }
}
