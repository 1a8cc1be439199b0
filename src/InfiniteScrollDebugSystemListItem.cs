/*
 * One row of the debug system list. On Awake it instantiates menuPrefab as a child and keeps that
 * child's UnitMenuListItem, which SetData fills with the menu id and title. The owning list
 * assigns listNo, menu and scrollList, and sets the debugAPIPageManager reference through SetData.
 * A click clears the selected character data, plays the selection sound and routes the menu id to
 * one debug action on that manager.
 */
using UnityEngine;
using System;


public class InfiniteScrollDebugSystemListItem : InfiniteScrollItemBase
{
    public const float LIST_ITEM_MARGIN = 140f;

    public DebugAPIPageManager debugAPIPageManager;

    private Transform m_transform;

    public InfiniteScrollDebugSyatemList scrollList;                         //スクロールリスト

    public GameObject menuPrefab;
    public Menu menu;

    public UnitMenuListItem item;

    /// <summary>
    /// Falls back to the row's list index when no Menu has been assigned; otherwise it uses the id
    /// from the Menu's MenuListItemData.
    /// </summary>
    public int MenuId
    {
        get
        {
            if (menu == null) return listNo;
            return menu.itemData.menuId;
        }
    }

    //  Awake時に定義
    //  ------------------------------------------
    //	初期化
    //  ------------------------------------------
    public override void Awake()
    {
        base.Awake();

        // The transform is cached before the child is parented under it.
        m_transform = transform;

        // menuPrefab must already be set when Awake runs, because the child is created here and
        // not when data arrives.
        GameObject listType00 = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;

        Transform hasTransform = listType00.transform;
        // Reparenting keeps world values, so scale and local position are reset afterwards to
        // place the child exactly on this row.
        hasTransform.parent           = m_transform;
        hasTransform.localScale       = Vector3.one;
        hasTransform.localPosition    = Vector3.zero;

        item = listType00.GetComponent<UnitMenuListItem>();
    }

    /// <summary>
    /// The ref parameter's current reference is stored in this row's field.
    /// OnClickSelectDebugSystemMenu calls through that field, so SetData must run before the row is
    /// clicked.
    /// </summary>
    public void SetData(int _menuId,string _title , ref DebugAPIPageManager _debugAPIPageManager)
    {
        item.DebugListSetData(_menuId, _title);
        debugAPIPageManager = _debugAPIPageManager;

    }

    //  ------------------------------------------
    //	更新
    //  ------------------------------------------
    public override void Update()
    {
        base.Update();
    }

    //  呼出し主はScrollViewについているButtonTarget側
    //  ------------------------------------------
    //	メニューリストアイテム選択
    //  ------------------------------------------
    public void OnClickSelectDebugSystemMenu(int _menuId)
    {
        // Selected character data is cleared and the sound played whatever the id, including ids
        // that have no matching case.
        ed.ClearAllSelectCharaData();
        ed.ClearSelectCharaData();

        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Each id from 0 to 18 maps to one manager action. The case labels are not in numeric
        // order, since 18 sits between 13 and 14. Any other id only clears data and plays the
        // sound.
        switch(_menuId)
        {
            case 0:
                this.debugAPIPageManager.OnClickDelplayer();
                break;

            case 1:
                this.debugAPIPageManager.OnClickAddBox();
                break;

            case 2:
                this.debugAPIPageManager.OnClickModTutorial();
                break;

            case 3:
                this.debugAPIPageManager.OnClickModLoginCount();
                break;

            case 4:
                this.debugAPIPageManager.OnClickResetDescriptionData();
                break;

            case 5:
                this.debugAPIPageManager.OnClickResetBeginnerAchievementData();
                break;

            case 6:
                this.debugAPIPageManager.OnClickResetStartAchievementRankData();
                break;

            case 7:
                this.debugAPIPageManager.OnClickResetRuleViewData();
                break;

            case 8:
                this.debugAPIPageManager.OnClickEventStoryDemoClear();
                break;

            case 9:
                this.debugAPIPageManager.OnClickResetNewsData();
                break;

            case 10:
                this.debugAPIPageManager.OnClickResetPurchaseAPIDebugModeON();
                break;

            case 11:
                this.debugAPIPageManager.OnClickResetPurchaseAPIDebugModeOFF();
                break;
            case 12:
                this.debugAPIPageManager.OnClickResetBeginnerSignScrollStageId();
                break;
            case 13:
                this.debugAPIPageManager.OnClickResetBeginnerAchievement();
                break;
            case 18:
                this.debugAPIPageManager.OnClickResetGDPRLastAgreement();
                break;
            case 14:
                this.debugAPIPageManager.OnClickResetSawAchievement();
                break;
            case 15:
                this.debugAPIPageManager.OnClickDialogWindow();
                break;
            case 16:
                this.debugAPIPageManager.OnClickBeginnerAchievementUpdate();
                break;
            case 17:
                this.debugAPIPageManager.OnClickUserDetailView();
                break;
        }
    }

    //  ------------------------------------------
    //	リストパラメータによるクラス
    //  ------------------------------------------
    [Serializable]
    public class Menu
    {
        /// <summary>
        /// Menu is marked Serializable so Unity can serialize the row's menu field; it carries only
        /// the MenuListItemData.
        /// </summary>
        public MenuListItemData itemData;
        public Menu(MenuListItemData _itemData)
        {
            itemData = _itemData;
       }
    }
}
