/*
 * Shows one mission row in the debug mission list. Awake builds the inner menu prefab under the
 * row and keeps its UnitMenuListItem. SetData fills in the row's id and title. A click plays a
 * sound, hands the row's MissionInfo to the story select page's list, and switches to that screen.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// スクロールリストアイテムクラス
/// </summary>
public class InfiniteScrollDebugMissionListItem : InfiniteScrollItemBase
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
    public InfiniteScrollDebugMissionList scrollList;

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

        // Awake runs when the list instantiates the row, so item already exists when SetItem calls
        // SetData.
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
        // A title containing a newline, such as "STAGE 03-07\n" followed by the mission title,
        // gets a name label height of 70.
        if (GetLineCount(_title) > 1)
        {
            item.name.height = 70;
        }
        debugAPIPageManager = _debugAPIPageManager;
    }

    private int GetLineCount(string str)
    {
        // Lines are counted as newlines plus one, so "" gives 1 and "a\nb" gives 2.
        return str.Count(c => c == '\n') + 1;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    public void OnClickMission()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The mission is stored on the story page's list before the screen change, because that
        // list's Initialize reads selectedMissionInfo.
        debugAPIPageManager.dataPageStoryDemoStorySelect.list.SetMission(this.menu.missionInfo);
        sm.TransitTo(TransitMode.Debug_StoryDemoStorySelect, false, false);
    }

    [System.Serializable]
    public class Menu
    {
        public MenuListItemData itemData;
        /// <summary>
        /// This is the mission handed to the story list when the row is clicked.
        /// </summary>
        public MissionInfo missionInfo;

        public Menu(MenuListItemData _itemData, MissionInfo _missionInfo)
        {
            itemData = _itemData;
            missionInfo = _missionInfo;
        }
    }
}
