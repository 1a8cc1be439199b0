//
// ユニットアイコンベース
//

using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;
using MIROVIA.NGUI.Effect;
using Debug = UnityEngine.Debug;

/// <summary>
/// Shows one unit as an NGUI icon in lists and team slots, and handles the taps and drags made on
/// it. EditUnitData, reached through many thin overloads, looks up the Unit for a CharaData. It
/// then decides a set of local flags in a large switch on the mode read from ed.transitParam.to,
/// and applies them through the small Set* helpers. SetEject, DisableIcon, DeleteIcon, QuestionIcon
/// and AddMultiIcon instead clear the icon through EjectIcon into an empty or placeholder slot. A
/// press either starts a long-tap timer that Update turns into LongPress, or, in formation modes,
/// registers the icon as a drag source in the list reached through ed.GetSelectUnitIconBases;
/// OnTriggerEnter/OnTriggerExit add or drop the target there and OnRelease turns the pair into a
/// team swap. Fields such as id, charaNo, isSelectable and isChangePosition are written by each
/// fill and read later by the click, long-press and swap handlers, so an icon must be filled before
/// those handlers act on it.
/// </summary>
public class UnitIconBase : LongPressBase
{
	[SerializeField]
	private NGUIEffectController rare5Prefab;
	[SerializeField]
	private NGUIEffectController rare6Prefab;
	private static NGUIEffectController rare5Model;
	private static NGUIEffectController rare6Model;
    private UITexture rare5;
    private UITexture rare6;
    public UISprite iconBgSprite;
    public UISprite iconFrameSprite;
    /// <summary>
    /// Changed only through SetUsing, which touches it only when the state differs and switches an
    /// attached TweenAlpha along with it.
    /// </summary>
    public UILabel usingLabel;
    public UITexture newIcon;
    /// <summary>
    /// Only one of unitSelector and materialSelector is visible at a time: SetSelector picks one by
    /// ed.isCharaButton and disables the other.
    /// </summary>
    public UnitSelector unitSelector;
    public UnitSelector materialSelector;
    public UISprite favoriteIcon;
    public UISprite questionIcon;
    public UISprite iconTypeSprite1;
    public UISprite iconTypeSprite2;
    public UISprite iconRareSprite;
    /// <summary>
    /// Shown instead of iconRareSprite when the rare value is 90 or more; see SetRareText.
    /// </summary>
    public UISprite DecorationLegend;
    /// <summary>
    /// Switched only through SetBoxCollider, which does nothing while this is unassigned; the mode
    /// switches in EditUnitData and SetEject decide its state.
    /// </summary>
    public BoxCollider boxCollider;
    /// <summary>
    /// Placeholder for empty slots: SetEject shows it in several formation modes, as do
    /// SetEjectAlbum, QuestionIcon and AddMultiIcon, while every successful fill hides it.
    /// </summary>
    public GameObject nothingUnitObject;
    public UISprite blackBg;
    public UILabel deleteLabel;
    public UILabel costOverLabel;
    /// <summary>
    /// Two helpers drive it: SetSortLabel enables the sprite only while the label text is
    /// non-empty, and SetIconBg deactivates its whole GameObject when the rare is below 1.
    /// </summary>
    public UISprite statusBgSprite;
    public UILabel sortlabel;
    public UISprite favoriteFriendIcon;
    /// <summary>
    /// SetVeryIcon creates the very icon as a child of this object's transform.
    /// </summary>
    public GameObject veryIconParent;
    /// <summary>
    /// SetVeryIcon uses unitVeryIconPrefab while isMaxSecondaryStatus is false and
    /// unitVeryIcon2Prefab once it is true.
    /// </summary>
    public GameObject unitVeryIconPrefab;
    public GameObject unitVeryIcon2Prefab;
    /// <summary>
    /// SetAbilityMaxEffect instantiates this under the icon's own transform, and only for units at
    /// maximum ability and level.
    /// </summary>
    public GameObject MaxAbilityEffectPrefab;
    /// <summary>
    /// EditUnitDataEvolveTop and EditUnitDataExceedLimitTop instantiate this when no
    /// UnitAdressIconObject is found among the children.
    /// </summary>
    public GameObject UnitAdressIconPrefab;
    /// <summary>
    /// SetAbilityMaxEffect overwrites this with the created effect's GameObject each time the
    /// effect is kept; destroying the effect leaves this reference as it was.
    /// </summary>
    public GameObject maxAbilityEffectParent;
    /// <summary>
    /// Holds the small badges (tokkou, CSkill, luck/ability, blazing/revert) and the switch
    /// animation. EditUnitData deactivates it for the NextStepDialog sort, and SetDisableColor
    /// switches its gray mode.
    /// </summary>
    public NoticeItemController noticeItemController;
    /// <summary>
    /// SetNotHavingIcon shows this only in the tokkou list modes when no owned chara has this
    /// icon's id; EjectIcon hides it.
    /// </summary>
    public UILabel notHavingLabel;

    /// <summary>
    /// Holds the data of the last fill, or a fresh empty CharaData after SetEject or DisableIcon.
    /// LongPress, ForceGrayout, SetTokkouNoticeIcon and CheckNewIcon read it.
    /// </summary>
    [HideInInspector]
    public CharaData charaData;

    /// <summary>
    /// Written after the mode switch in each fill and set to 0 by the eject methods. SetUV, its
    /// load callback, SetNotHavingIcon and OnRelease all read it, so 0 means an empty slot.
    /// </summary>
    [HideInInspector]
    public UInt32 id;

    /// <summary>
    /// Identifies an owned chara; 0 for materials and empty slots. OnPressEvent only starts a drag
    /// and LongPress only opens the owned-chara detail when it is above 0.
    /// </summary>
    [HideInInspector]
    public UInt64 charaNo;

    /// <summary>
    /// Taken from unit.type3 on each fill and passed with id and charaNo to ed.AddSelectCharaData
    /// when OnRelease rebuilds the swap selection.
    /// </summary>
    [HideInInspector]
    public UInt32 charaType;

    /// <summary>
    /// Count shown in the sort label of unowned, non-battle units (see GetSortLabelNameFromType);
    /// defaults to 1 in the main EditUnitData.
    /// </summary>
    [HideInInspector]
    public UInt32 charaNum;

    /// <summary>
    /// Read only in the GashaResult_Result case, where it becomes isAbilityUp, so a caller must set
    /// it before calling EditUnitData.
    /// </summary>
    [HideInInspector]
    public bool useAbilityUp;

    /// <summary>
    /// Mirrors the delete label; SetDelete writes both together.
    /// </summary>
    [HideInInspector]
    public bool isDelete;

    /// <summary>
    /// Reset to false at the start of every fill; only the Unit_EvolveSelect case sets isEvoBlazing
    /// and isEvoRevert, and SetExecutableEvolve turns them into notice badges.
    /// </summary>
    [HideInInspector]
    public bool isEvoBlazing;

    [HideInInspector]
    public bool isEvoRevert;

    /// <summary>
    /// Added in Awake when not assigned in the inspector; iconTexture and SetUV both go through it.
    /// </summary>
    public UnitIconLoader iconLoader;
    private Transform _cachedTransform;
    private GameObject _cachedGameObject;
    /// <summary>
    /// Found among the parents in Start. OnDrag and OnPress forward to it when present, so a drag
    /// that begins on an icon still scrolls the surrounding list.
    /// </summary>
    private EndlessScroller scroller;
    private int index;
    /// <summary>
    /// Gate for OnClickSelectChara: reset to true by each fill, then cleared by the mode cases that
    /// gray out and block a unit.
    /// </summary>
    private bool isSelectable = true;
    /// <summary>
    /// OnRelease allows a swap only if every icon in the selection has this set, so empty formation
    /// slots get it from SetEject to be valid drop targets.
    /// </summary>
    private bool isChangePosition = true;
    /// <summary>
    /// When false, OnPressEvent takes the formation drag path in change-position modes, and
    /// OnRelease runs its swap logic instead of only clearing the selection.
    /// </summary>
    public bool isLongPress = true;
    /// <summary>
    /// Set in the Location_Top and submission cases from !_isChangePosition. It blocks drag starts
    /// in OnPressEvent and sends LongPress to the external-detail branch.
    /// </summary>
    private bool isFriend;
    /// <summary>
    /// Current very icon, created by SetVeryIcon and cleared by DestroyVeryIcon; null when the unit
    /// does not qualify.
    /// </summary>
    private UITexture unitVeryIconUITexture = null;
    /// <summary>
    /// Current max-ability effect. SetAbilityMaxEffect creates and destroys it, and several mode
    /// cases and eject paths destroy its GameObject directly.
    /// </summary>
    private UISprite maxAbilityEffect = null;

    /// <summary>
    /// OnPressEvent sets unitLastTap and unitTapFlg, OnDrag and OnRelease clear them, and Update
    /// polls them to fire LongPress once.
    /// </summary>
    private float unitLastTap = 0;   // 最後のロングタップ
    private bool unitTapFlg = false; // ロングタップ検知フラグ

    private void RareFrameEffect(int _rare)
    {
    }

    private static void SetRareEffect(UIWidget target, NGUIEffectController prefab, ref UITexture effect, ref NGUIEffectController model)
    {
        if (!prefab)
            return;

        if (!effect)
        {
            if (!model)
                model = GameObject.Instantiate(prefab) as NGUIEffectController;
            effect = model.SetEffect(target);
        }

        if (effect)
            effect.cachedGameObject.SetActive(true);
    }
    
    /// <summary>
    /// EditUnitData switches this badge off in every fill, so a caller that wants it shown must
    /// call this after the fill.
    /// </summary>
    public void SetCSkillIcon(bool isActive)
    {
        noticeItemController.SetCSkillIcon(isActive);
    }
    
    public void SetTokkouIcon(bool isActive)
    {
        noticeItemController.SetTokkouIcon(isActive);
    }

    /// <summary>
    /// EditUnitData starts this at the end of a fill in every mode except the formation ones in its
    /// second switch; EjectIcon stops it through ClearSwitchItem.
    /// </summary>
    public void StartSwitchAnimation()
    {
        noticeItemController.Init();
    }

    public void ClearSwitchItem()
    {
        noticeItemController.Disable();
    }

    #region UnityMethod
    /// <summary>
    /// Delegates to the loader's texture: the getter returns null without a loader and the setter
    /// then does nothing. SetUV uses a null result to skip loading.
    /// </summary>
    public UITexture iconTexture
    {
        get
        {
            if (iconLoader) return iconLoader.texture;
            return null;
        }
        set
        {
            if (iconLoader) iconLoader.texture = value;
        }
    }

    /// <summary>
    /// Looked up once and reused; Unity's boolean check on the cached value also covers an object
    /// that has since been destroyed.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (!_cachedTransform)
                _cachedTransform = transform;
            return _cachedTransform;
        }
    }

    public GameObject cachedGameObject
    {
        get
        {
            if (!_cachedGameObject)
                _cachedGameObject = gameObject;
            return _cachedGameObject;
        }
    }

    /// <summary>
    /// Runs before any fill, so SetUV and iconTexture always have a loader to call.
    /// </summary>
    private void Awake()
    {
        if (iconLoader == null)
            iconLoader = gameObject.AddComponent<UnitIconLoader>();
    }

    /// <summary>
    /// Points every UIButtonMessage in the children at this GameObject, so their messages reach
    /// this component's handlers whatever object the button sits on.
    /// </summary>
    private void Start()
    {
        foreach (var e in GetComponentsInChildren<UIButtonMessage>())
            e.target = gameObject;

        if (scroller == null)
            scroller = GetComponentInParent<EndlessScroller>();
    }
    #endregion

    #region SetMethod
    /// <summary>
    /// An icon with chara_id 0 is an empty slot, so these modes allow a long press only when a unit
    /// is shown.
    /// </summary>
    private bool IsValidLongPress(CharaData _charaData)
    {
        return _charaData.chara_id != 0 ? true : false;
    }

    /// <summary>
    /// SetPurchasePresentUnit and SetUnitDetail fill with no collider, long press or position
    /// change, and return the Unit because _isGetUnitData is true.
    /// </summary>
    public Unit SetPurchasePresentUnit(BoxData _boxData)
    {
        return EditUnitData(false, false, false, _boxData, false, true);
    }

    public Unit SetUnitDetail(CharaData _charaData)
    {
        return EditUnitData(false, false, false, _charaData, false, true);
    }

    /// <summary>
    /// Builds the CharaData from the normal-mode Unit for the id and passes _isSelecter true; the
    /// result is null because _isGetUnitData keeps its default false.
    /// </summary>
    public Unit EditUnitData(UInt32 _unitId)
    {
        return EditUnitData(false, false, false, new CharaData(ExternalData.instance.GetUnit(_unitId, GameConfig.BattleMode.Normal)), true);
    }

    public Unit EditUnitData(Unit _unit)
    {
        return EditUnitData(false, false, false, new CharaData(_unit), false, false, InfiniteScrollItemBase.SortType.Level);
    }

    /// <summary>
    /// The bool is forwarded as _isGetUnitData, so it only decides whether the Unit is returned;
    /// the texture still loads because setIcon keeps its default true.
    /// </summary>
    public Unit EditUnitData(CharaData _charaData, bool _isSetIcon)
    {
        return EditUnitData(false, false, false, _charaData, false, _isSetIcon, InfiniteScrollItemBase.SortType.Level);
    }

    public Unit EditUnitData(CharaData _charaData)
    {
        return EditUnitData(false, false, false, _charaData, false, false, InfiniteScrollItemBase.SortType.Level);
    }
    /// <summary>
    /// 限界突破上限開放専用
    /// </summary>
    public Unit EditUnitDataEvolveTop(Unit _unit)
    {
        // Adds the address icon only when no UnitAdressIconObject is found among the children,
        // shows it, and fills with the collider enabled and the Level sort.
        if (GetComponentInChildren<UnitAdressIconObject>() == null)
        {
            ResourceManager.CreateObject<GameObject>(UnitAdressIconPrefab, transform);
        }
        SetUnitAdressIcon(true);
        return EditUnitData(true, false, false, new CharaData(_unit), false, false, InfiniteScrollItemBase.SortType.Level);
    }    
    /// <summary>
    /// 超限界開放専用
    /// </summary>
    public Unit EditUnitDataExceedLimitTop(Unit _unit)
    {
        // Performs the create-and-show step and then calls EditUnitDataEvolveTop, which repeats
        // it, so both entry points leave the icon in the same state.
        if (GetComponentInChildren<UnitAdressIconObject>() == null)
        {
            ResourceManager.CreateObject<GameObject>(UnitAdressIconPrefab, transform);
        }
        SetUnitAdressIcon(true);
        return EditUnitDataEvolveTop(_unit);
    }

    /// <summary>
    /// Passes sort None, no friend data or unit, charaNum 1 and the caller's _setIcon, so the
    /// texture load can be skipped; the result is always null.
    /// </summary>
    public Unit LevelUpEditUnitData(bool _isCollider, bool _isLongPress, bool _isChangePosition, 
        CharaData _charaData, bool _isSelecter, bool _setIcon)
    {
        return EditUnitData(_isCollider, _isLongPress, _isChangePosition, _charaData, _isSelecter, false, InfiniteScrollItemBase.SortType.None, null, null, 1, false, _setIcon);
    }

    /// <summary>
    /// Reward units get the collider and long press enabled, with no selection state.
    /// </summary>
    public Unit EditUnitData(RewardCommon.Unit _unitData)
    {
        return EditUnitData(true, true, false, new CharaData(_unitData), false);
    }
    
    /// <summary>
    /// chara_id is overwritten with the list entry's unit id after construction. The fill passes
    /// _isSelecter true and returns the Unit with the caller's sort type.
    /// </summary>
    public Unit EditUnitData(InfiniteScrollItemUnitList.UnitListData _unitListData, InfiniteScrollItemBase.SortType _sortType)
    {
        CharaData charaData = new CharaData(_unitListData);
        charaData.chara_id = _unitListData.unit.id;
        return EditUnitData(true, true, false, charaData, true, true, _sortType);
    }

    /// <summary>
    /// The PvP-member, box and package overloads only wrap their data in a CharaData and forward
    /// it; the PvP one defaults to the Level sort, the other two to None.
    /// </summary>
    public Unit EditUnitData(
        bool _isCollider, bool _isLongPress, bool _isChangePosition, PvPMemberCharaData charaData, bool _isSelecter, 
        bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.Level)
    {
        return EditUnitData(
            _isCollider, _isLongPress, _isChangePosition, new CharaData(charaData), _isSelecter,
            _isGetUnitData, _sortType);
    }

    public Unit EditUnitData(
        bool _isCollider, bool _isLongPress, bool _isChangePosition, BoxData _boxData, bool _isSelecter, 
        bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
    {
        return EditUnitData(
            _isCollider, _isLongPress, _isChangePosition, new CharaData(_boxData), _isSelecter,
            _isGetUnitData, _sortType);
    }

    public Unit EditUnitData(
        bool _isCollider, bool _isLongPress, bool _isChangePosition, ItemPackageData _packageData, bool _isSelecter,
        bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None)
    {
        return EditUnitData(
            _isCollider, _isLongPress, _isChangePosition, new CharaData(_packageData), _isSelecter,
            _isGetUnitData, _sortType);
    }

    /// <summary>
    /// Fills the icon in three stages: look up the Unit and reset per-fill state; decide local
    /// flags in a switch on the mode; apply every flag through the Set* helpers, then start the
    /// notice animation where allowed. An album entry not yet recorded is instead ejected and null
    /// returned. Otherwise the Unit is returned only when _isGetUnitData is true. teamNo is not
    /// read here.
    /// </summary>
    public Unit EditUnitData(
        bool _isCollider, bool _isLongPress, bool _isChangePosition, CharaData _charaData, bool _isSelecter,
        bool _isGetUnitData = false, InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.None,
        FriendData _friendData = null, Unit _unit = null, UInt32 _charaNum = 1, bool isCPU = false, bool setIcon = true, int teamNo = -1)
    {
        // Stored first so that helpers reading the field during this fill, such as
        // SetTokkouNoticeIcon and CheckNewIcon, see the new data.
        charaData = _charaData;
        Unit unit = ExternalData.instance.GetUnit(_charaData.chara_id, GameConfig.BattleMode.Normal);
        // Unit of the chara currently held in ExternalData.instance.selectCharaData; only the
        // Unit_MixAddMulti and Mix_Top cases use it for the mix and ability/luck checks.
        Unit selectUnit = ExternalData.instance.GetUnit(ExternalData.instance.selectCharaData.chara_id, GameConfig.BattleMode.Normal);

        charaType = (uint)unit.type3;
		charaNum = _charaNum;
        isLongPress = _isLongPress;
        isChangePosition = _isChangePosition;
        // Resets per-fill state so that an icon reused by a scrolling list does not keep the
        // selectability, friend or evolve flags of the unit it showed before.
        isSelectable = true;
        isFriend = false;
        isEvoBlazing = false;
        isEvoRevert = false;

        // Nothing reaches the widgets until after the switch: each case changes only the flags it
        // needs, and everything else keeps these defaults.
        bool isCollider = _isCollider;
        bool isSelector = false;
        bool isUsing = false;
        bool isFavorite = false;
        bool isCostOver = false;
        bool isDisable = false;
        bool isKarma = false;
        bool isSortLabel = false;
        bool isFavoriteFriend = false;
        bool isNew = false;
        bool isAbilityUp = false;
        bool isLuckUp = false;
        bool isMixDisable = false;
        string selectText = string.Empty;
        string sortText = string.Empty;

        //派生ロゴ等の有効化
        if (noticeItemController)
        {
            // In the NextStepDialog sort the whole notice badge object is hidden, together with
            // the very icon and the max mark below.
            noticeItemController.gameObject.SetActive(_sortType != InfiniteScrollItemBase.SortType.NextStepDialog);
        }

        //SortTypeがダイアログの場合はVeryアイコン、マックスアビリティマークを非表示
        if (_sortType != InfiniteScrollItemBase.SortType.NextStepDialog)
        {
            // SetVeryIcon has to run before SetAbilityMaxEffect, because the latter recolors the
            // very icon through SetVeryIconColor and would find the previous unit's icon or none.
            SetVeryIcon(unit, charaData);
            SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
        }

        if (noticeItemController)
        {
            // The CSkill badge is cleared on every fill; see SetCSkillIcon.
            noticeItemController.SetCSkillIcon(false);
        }

        // Several cases call SetAbilityMaxEffect with false and SetVeryIconColor(false) as soon as
        // they gray out a unit. The max-ability effect is not among the widgets SetDisableColor
        // recolors, so it has to be grayed here.
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Unit_Album_Top:
                // In the album, the Attribute, SubAttribute and Rare sorts fall back to CharNo, so
                // the label shows "No." plus the album id instead.
                switch (_sortType)
                {
                    case InfiniteScrollItemBase.SortType.Attribute:
                    case InfiniteScrollItemBase.SortType.SubAttribute:
                    case InfiniteScrollItemBase.SortType.Rare:
                        _sortType = InfiniteScrollItemBase.SortType.CharNo;
                        break;
                }
                //図鑑専用処理
                //図鑑に記入があるかどうか
                isSortLabel = true;
                isLongPress = false;
                isChangePosition = false;
                // An album entry that is not recorded sets isDisable, which later ejects the icon
                // and returns null. A recorded but not obtained one is only grayed through
                // isKarma.
                isDisable = !ExternalData.instance.IsAlbumChara(unit.id);
                isKarma = !ExternalData.instance.IsGetAlbumChara(unit.id);
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                
                //new表示のOn/Offに使用
                isNew = ExternalData.instance.userInfo.IsNewAlbum(_charaData.chara_id);
                break;
            case TransitMode.Unit_SellAddMulti:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_isSelecter)
                {
                    // A chara counts as in use when it is in any team or is the current helper.
                    isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no) || _charaData.chara_no == ExternalData.instance.helperCharaNo;
                    // Any positive favorite_flag, or use in a team, blocks the unit; the favorite
                    // mark itself appears only for a flag of exactly 1.
                    if (_charaData.favorite_flag > 0 || isUsing)
                    {
                        isKarma = true;
                        isSelectable = false;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                        if (_charaData.favorite_flag == 1)
                        {
                            isFavorite = true;
                        }
                        if (isUsing)
                            isKarma = true;
                    }
                    else if (ExternalData.instance.IsExistSelectChara(_charaData))
                    {
                        isSelector = true;
                        if (_charaData.chara_no > 0)
                        {
                            // Selection indices are 0-based, so the first selected chara (index 0)
                            // shows "1".
                            UInt64 _1base_index = (UInt64)ExternalData.instance.GetSelectCharaIndex(_charaData.chara_no) + 1;
                            selectText = _1base_index.ToString();
                        }
                        else
                        {
                            // Materials have no chara_no, so the selector shows how many of that
                            // chara_id are selected rather than a position.
                            UInt32 selectCount = ExternalData.instance.GetSelectMaterialNum(_charaData.chara_id);
                            selectText = selectCount.ToString();
                        }
                    }
                    else if (ExternalData.instance.GetSelectCharaCount() >= 20)
                    {
                        // Once 20 charas are selected, every further unselected icon is grayed and
                        // blocked. Selected icons take the branch above and keep isSelectable
                        // true, so they can still be tapped.
                        isSelectable = false;
                        isKarma = true;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                }
                break;
            case TransitMode.Unit_MixSelect:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                // Dialog previews keep only the sort label and skip every selection check.
                if (_sortType == InfiniteScrollItemBase.SortType.NextStepDialog) break;
                // A unit at its mix limit, or one that cannot battle, is grayed and blocked; being
                // in a team only shows the using label and does not block.
                if (unit.isMixLimitStatus(_charaData))
                {
                    isSelectable = false;
                    isKarma = true;
                    SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                    SetVeryIconColor(false);
                }
                if (!unit.CanBattle)
                {
                    isSelectable = false;
                    isKarma = true;
                }
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no);
                break;
            case TransitMode.Unit_EvolveSelect:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_sortType == InfiniteScrollItemBase.SortType.NextStepDialog) break;
                // Blocked only when none of the three mix kinds is possible; otherwise the blazing
                // and revert badges show which ones are.
                if (!unit.IsEvoMixEnabled && !unit.IsEvo2MixEnabled && !unit.IsDegMixEnabled)
                {
                    isKarma = true;
                    isSelectable = false;
                    SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                    SetVeryIconColor(false);
                }
                else
                {
                    isEvoBlazing = unit.IsEvo2MixEnabled;
                    isEvoRevert = unit.IsDegMixEnabled;
                }
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no);
                break;
            case TransitMode.Unit_ExceedLimitSelect:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_sortType == InfiniteScrollItemBase.SortType.NextStepDialog) break;
                // IsExLimitEnabled is checked against the owned data, so the same unit can be
                // enabled for one copy and blocked for another.
                if (!unit.IsExLimitEnabled(_charaData))
                {
                    isKarma = true;
                    isSelectable = false;
                    SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                    SetVeryIconColor(false);
                }
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no);
                break;
            case TransitMode.Unit_MixAddMulti:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);

                if (_isSelecter)
                {
                    isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no) || _charaData.chara_no == ExternalData.instance.helperCharaNo;
					
                    // With special mixing available, the pick-up, friend and memory frames are
                    // always allowed. The Xmas frame is allowed only if it matches
                    // selectUnit.growthCharaType, and any other unit only if its sameId matches
                    // the base. Without special mixing, only the Xmas frame is blocked.
                    if (selectUnit.IsSpecialMixEnabled)
                    {
                        switch( unit.type3 )
                        {
                        case (int)UnitType.isPickUp: // ピックアップ枠
                        case (int)UnitType.isFriend: // フレンド枠
                        case (int)UnitType.isMemory: // メモリア枠
                            break;                    
                        case (int)UnitType.isXmas: // クリスマスユニット
                            if (selectUnit.growthCharaType != unit.type3)
                            {
                                isMixDisable = true;
                            }
                            break;
                        default:
                            if (unit.sameId != selectUnit.sameId)
                            {
                                isMixDisable = true;
                            }
                            break;
                        }
                    }
                    else
                    {
                        // 合体不可でもクリスマスユニットは出来ないように
                        switch( unit.type3 )
                        {
                        case (int)UnitType.isXmas: // クリスマスユニット
                            isMixDisable = true;
                            break;
                        }                    
                    }
                    
                    // The base chara itself (same chara_no as selectCharaData) is blocked as a
                    // material too.
                    if (_charaData.favorite_flag > 0 || isUsing || ExternalData.instance.selectCharaData.chara_no == _charaData.chara_no ||
                        isMixDisable)
                    {
                        isKarma = true;
                        isSelectable = false;
                        if (_charaData.favorite_flag == 1)
                        {
                            isFavorite = true;
                        }
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                    // The ability-up and luck-up badges are decided only for units other than the
                    // base.
                    if (ExternalData.instance.selectCharaData.chara_no != _charaData.chara_no)
                    {
                        // The ability badge applies only while the base's ability_count is below
                        // its unit's abilityCount. It then shows for units in the base's
                        // evoAbilityTree entry or for units that IsAbilityUpUnit reports for the
                        // base's album id.
                        if (ExternalData.instance.selectCharaData.ability_count < selectUnit.abilityCount)
                        {
                            List<UInt32> abilityUpUnitList = ExternalData.instance.rm.evoAbilityTree.Find(ExternalData.instance.selectCharaData.chara_id);
                            if (abilityUpUnitList.Contains(unit.id))
                            {
                                // ラックアビリティ発動対象
                                isAbilityUp = true;
                            }
                            // アビリティアップ対象
                            else if (unit.IsAbilityUpUnit(selectUnit.albumId))
                            {
                                isAbilityUp = true;
                            }
                        }
                        // Luck-up shows while the base's luck is not at maximum, for units
                        // matching the base on both sameId and langId2, or for any memory-type
                        // unit.
                        if (!ExternalData.instance.IsLuckMax(ExternalData.instance.selectCharaData.chara_no))
                        {
                            if ((unit.sameId == selectUnit.sameId && unit.langId2 == selectUnit.langId2) ||
                                unit.type3 == (int)UnitType.isMemory)
                            {
                                // ラックアップ発動対象
                                isLuckUp = true;
                            }
                        }
                    }
                    if (ExternalData.instance.IsExistSelectChara(_charaData))
                    {
                        isSelector = true;
                        if (_charaData.chara_no > 0)
                        {
                            selectText = (ExternalData.instance.GetSelectCharaIndex(_charaData.chara_no) + 1).ToString();
                        }
                        else
                        {
                            selectText = ExternalData.instance.GetSelectMaterialNum(_charaData.chara_id).ToString();
                        }
                        // A favorite is blocked above, yet one already in the selection gets
                        // isSelectable back so that it can be tapped again.
                        if (_charaData.favorite_flag == 1)
                        {
                            isSelectable = true;
                        }
                    }
                    else if (ExternalData.instance.GetSelectCharaCount() >= 10)
                    {
                        // Here the selection is capped at 10: once reached, unselected icons are
                        // grayed and blocked.
                        isKarma = true;
                        isSelectable = false;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                }
                break;
            case TransitMode.Unit_LocationSelectOne:
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:
            case TransitMode.Unit_LocationSelectOne_Mission_Host:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                // Units that cannot battle are grayed and blocked before any team or cost check
                // runs.
                if (!unit.CanBattle)
                {
                    isKarma = true;
                    isSelectable = false;
                }
                else
                {
                    // The effect and very icon are first set back to white, so an effect kept from
                    // an earlier grayed fill of this icon does not stay gray.
                    SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                    SetVeryIconColor(true);
                    isUsing = ExternalData.instance.IsExsistCurrentTeamMember(_charaData.chara_no);
                    if (isUsing)
                    {
                        isKarma = true;
                        isSelectable = false;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                    else if (ExternalData.instance.IsLocationChangeCostOver(unit.GetCostWithAbility(_charaData)))
                    {
                        // IsLocationChangeCostOver receives the cost after abilities. When it
                        // reports over, the cost-over label is shown as well as the gray.
                        isKarma = true;
                        isCostOver = true;
                        isSelectable = false;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                }
                break;
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
                // All checks here depend on _isSelecter; without it the icon keeps the defaults
                // and shows no sort label.
                if (_isSelecter)
                {
                    isSortLabel = true;
                    sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                    if (_charaData.favorite_flag == 1)
                    {
                        isFavorite = true;
                    }
                    if (!unit.CanBattle)
                    {
                        isKarma = true;
                        isSelectable = false;
                    }
                    else
                    {
                        SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                        SetVeryIconColor(true);
                        if (ExternalData.instance.IsExistSelectChara(_charaData))
                        {
                            isSelector = true;
                            // A selected chara shows the location_id stored with its entry in
                            // selectCharaList instead of a running number.
                            selectText = ExternalData.instance.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
                        }
                        else if (ExternalData.instance.getPlayerTeamCost - ExternalData.instance.getSelectCharaCost - unit.GetCostWithAbility(_charaData) < 0)
                        {
                            // The unit is over cost when the player's team cost, minus the cost
                            // already selected, minus this unit's cost after abilities, falls
                            // below zero.
                            isKarma = true;
                            isCostOver = true;
                            isSelectable = false;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                        else if (ExternalData.instance.GetActiveCharaCount >= 5)
                        {
                            // With 5 charas active, unselected icons are grayed and blocked; the
                            // tower and league multi-select cases below use 6 and PvP uses 3.
                            isKarma = true;
                            isSelectable = false;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                    }
                }
                break;
            case TransitMode.Unit_PvPSelectOne:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                if (!unit.CanBattle)
                {
                    isKarma = true;
                    isSelectable = false;
                    // Leaves the case early, so the team check below runs only for battle-capable
                    // units.
                    break;
                }
                isUsing = ExternalData.instance.IsExsistCurrentPvPTeamMember(_charaData.chara_no);
                if (isUsing)
                {
                    isKarma = true;
                    isSelectable = false;
                }
                break;
            case TransitMode.Unit_PvPAddMulti:
                if (_isSelecter)
                {
                    isSortLabel = true;
                    sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                    if (_charaData.favorite_flag == 1)
                    {
                        isFavorite = true;
                    }
                    if (!unit.CanBattle)
                    {
                        isKarma = true;
                        isSelectable = false;
                    }
                    else
                    {
                        // The PvP multi-select has no cost check, only the selection display and
                        // the cap of 3.
                        if (ExternalData.instance.IsExistSelectChara(_charaData))
                        {
                            isSelector = true;
                            selectText = ExternalData.instance.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
                        }
                        else if (ExternalData.instance.GetActiveCharaCount >= 3)
                        {
                            isKarma = true;
                            isSelectable = false;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                    }
                }
                break;
            case TransitMode.Unit_TowerSelectOne:
            case TransitMode.Unit_TowerConfirmSelectOne:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                if (!unit.CanBattle)
                {
                    isKarma = true;
                    isSelectable = false;
                }
                else
                {
                    SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                    SetVeryIconColor(true);
                    int towerTeamNo = ExternalData.instance.GetTowerTeamContainsCharacter(_charaData.chara_no);
                    // A positive team number from GetTowerTeamContainsCharacter means the chara is
                    // in some tower team. It is grayed but, unlike the other single-select cases,
                    // stays selectable.
                    isUsing = (towerTeamNo > 0);
                    if (isUsing)
                    {
                        isKarma = true;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                }
                break;
            case TransitMode.Unit_TowerAddMulti:
            case TransitMode.Unit_TowerConfirmAddMulti:
                if (_isSelecter)
                {
                    isSortLabel = true;
                    sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                    if (_charaData.favorite_flag == 1)
                    {
                        isFavorite = true;
                    }
                    if (!unit.CanBattle)
                    {
                        isKarma = true;
                        isSelectable = false;
                    }
                    else
                    {
                        SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                        SetVeryIconColor(true);
                        int towerTeamNo = ExternalData.instance.GetTowerTeamContainsCharacter(_charaData.chara_no);
                        // In multi-select only membership in a tower team other than
                        // currentTowerTeamNo counts as in use, and that still leaves the icon
                        // selectable.
                        isUsing = (towerTeamNo > 0 && towerTeamNo != ExternalData.instance.currentTowerTeamNo);
                        if (isUsing)
                        {
                            isKarma = true;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                        if (ExternalData.instance.IsExistSelectChara(_charaData))
                        {
                            isSelector = true;
                            selectText = ExternalData.instance.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
                        }
                        else if (ExternalData.instance.GetActiveCharaCount >= 6)
                        {
                            isKarma = true;
                            isSelectable = false;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                    }
                }
                break;
            case TransitMode.Unit_LeagueSelectOne:
            case TransitMode.Unit_LeagueConfirmSelectOne:
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                if (!unit.CanBattle)
                {
                    isKarma = true;
                    isSelectable = false;
                }
                else
                {
                    SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                    SetVeryIconColor(true);
                    isUsing = ExternalData.instance.IsExsistCurrentLeagueTeamMember(_charaData.chara_no);
                    if (isUsing)
                    {
                        isKarma = true;
                        isSelectable = false;
                        SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                        SetVeryIconColor(false);
                    }
                }
                break;
            case TransitMode.Unit_LeagueAddMulti:
            case TransitMode.Unit_LeagueConfirmAddMulti:
                if (_isSelecter)
                {
                    isSortLabel = true;
                    sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                    if (_charaData.favorite_flag == 1)
                    {
                        isFavorite = true;
                    }
                    if (!unit.CanBattle)
                    {
                        isKarma = true;
                        isSelectable = false;
                    }
                    else
                    {
                        SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                        SetVeryIconColor(true);
                        // The selection check here passes chara_no to IsExistSelectChara, whereas
                        // the other cases pass the CharaData.
                        if (ExternalData.instance.IsExistSelectChara(_charaData.chara_no))
                        {
                            isSelector = true;
                            selectText = ExternalData.instance.selectCharaList.Find(p => p.chara_no == _charaData.chara_no).location_id.ToString();
                        }
                        else if (ExternalData.instance.GetActiveCharaCount >= 6)
                        {
                            isKarma = true;
                            isSelectable = false;
                            SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                            SetVeryIconColor(false);
                        }
                    }
                }
                break;

            case TransitMode.Friend_MultiTop:
            case TransitMode.Friend_MultiTop_mode:
            case TransitMode.Location_Top:
            case TransitMode.Location_Top_mission_Solo_Setting:
            case TransitMode.Location_Top_mission_Host_Setting:
            case TransitMode.Location_Top_mission_Guest_Setting:
            case TransitMode.Location_Top_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_mission_Host_standby:
            case TransitMode.Location_Top_mission_Guest_standby:
            case TransitMode.Location_Top_mission_Guest_mode_standby:
                isSortLabel = true;
                isLongPress = IsValidLongPress(charaData);
                isChangePosition = false;
                // When the caller passes _isChangePosition false the slot is treated as a
                // friend's: isFriend is set and selection is blocked.
                isFriend = !_isChangePosition;
                isSelectable = _isChangePosition;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Location_Top_ChangePosition:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
            case TransitMode.Tower_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPositionLocked:
                // In position-change modes the collider and the gray state both follow
                // _isChangePosition, so slots that cannot move are grayed and ignore touches.
                isCollider = _isChangePosition;
                isSortLabel = true;
                isLongPress = false;
                isKarma = !_isChangePosition;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Location_SubMission:
            case TransitMode.Location_SubMission_Mission_Solo:
            case TransitMode.Location_SubMission_Mission_Host:
            case TransitMode.Location_SubMission_Mission_Guest:
            case TransitMode.Location_SubMission_Mission_Guest_mode:
                isSortLabel = true;
                isFriend = (!_isChangePosition);
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Arena_Location:
                isSortLabel = true;
                isLongPress = IsValidLongPress(_charaData);
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Arena_Location_Top_ChangePosition:
                isSortLabel = true;
                isLongPress = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            // The effect and very icon are set back to white here, since these lists never gray
            // units.
            case TransitMode.Arena_RankingGeneral:
            case TransitMode.Arena_RankingFriend:
            case TransitMode.Arena_RankingAround:
            case TransitMode.Arena_OpponentTeamConfirm:
            case TransitMode.BattleResult_FirstMeeting:
                isSortLabel = true;
                isLongPress = false;
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                SetAbilityMaxEffect(unit, _charaData.ability_count, true, charaData);
                SetVeryIconColor(true);
                break;
            case TransitMode.Arena_ResultPrepare:
            case TransitMode.BattleResult_MainReward:
            case TransitMode.BattleResult_GuestReward:
                isSortLabel = false;
                isLongPress = false;
                isChangePosition = false;
                break;
            // These modes keep every default: collider, long press and position change as the
            // caller passed them, and no sort label.
            case TransitMode.Arena_RewardFloor:
            case TransitMode.Arena_RewardRanking:
            case TransitMode.Tower_Top:
            case TransitMode.Tower_RewardComplete:
            case TransitMode.Tower_RewardMap:
            case TransitMode.Tower_RewardFirstClear:
                break;
            case TransitMode.Tower_BrigadeTeamTop:
            case TransitMode.Tower_AutoBrigadeConfirm:
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_BrigadeTeamLocked:
                isSortLabel = true;
                isLongPress = IsValidLongPress(_charaData);
                isChangePosition = false;
                isSelectable = _isChangePosition;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Tower_StaminaRecovery:
            case TransitMode.Tower_StaminaRecoveryJewelError:
                isSortLabel = false;
                isLongPress = false;
                isChangePosition = false;
                // Removes any very icon left from an earlier fill of this recycled icon.
                VeryIconDestroy();
                break;
            case TransitMode.BattleResult_GetCharaExp:
            case TransitMode.BattleResult_TowerGetCharaExp:
            case TransitMode.BattleResult_Friend_RequestConfirm:
            case TransitMode.League_FriendRequestConfirm:
            case TransitMode.Friend_Detail:
            case TransitMode.Friend_RequestConfirm:
            case TransitMode.Friend_AcceptConfirm:
            case TransitMode.Friend_FriendConfirm:
            case TransitMode.LeagueResult_Reward:
            case TransitMode.LeagueResult_RewardDetail:
            case TransitMode.LeagueResult_FriendRequestConfirm:
            case TransitMode.LeagueResult_TutorialBattle:
                isSortLabel = true;
                isCollider = false;
                // Always labels with the Level sort, whatever sort type was passed.
                sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level, _charaData, unit);
                break;
            case TransitMode.League_RecordMatching:
            case TransitMode.League_FriendBattleRecordMatching:
            case TransitMode.Friend_Top_Request:
            case TransitMode.Friend_Top_Accept:
            case TransitMode.League_RankingTitleTotal:
            case TransitMode.League_RankingTitleMy:
            case TransitMode.League_RankingWorldTotal:
            case TransitMode.League_RankingWorldFriend:
            case TransitMode.League_RankingWorldMy:
            case TransitMode.League_RankingWorldRecordTotal:
            case TransitMode.League_RankingWorldRecordFriend:
            case TransitMode.League_RankingWorldRecordMy:
            case TransitMode.League_TeamDetailFriendList:
            case TransitMode.League_TeamDetailFriendListFriendBattle:
            case TransitMode.League_TeamDetailRankingTitleTotal:
            case TransitMode.League_TeamDetailRankingTitleMy:
            case TransitMode.League_TeamDetailRankingWorldTotal:
            case TransitMode.League_TeamDetailRankingWorldFriend:
            case TransitMode.League_TeamDetailRankingWorldMy:
            case TransitMode.League_TeamDetailRankingWorldRecordTotal:
            case TransitMode.League_TeamDetailRankingWorldRecordFriend:
            case TransitMode.League_TeamDetailRankingWorldRecordMy:
            case TransitMode.League_TeamDetailFriendBattle:
                isSortLabel = true;
                // Long press is allowed only when a unit is actually shown in the slot.
                isLongPress = IsValidLongPress(_charaData);
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Evolve_Top:
            case TransitMode.ExceedLimit_Top:
            case TransitMode.BlazingEvolve_Top:
            case TransitMode.RevertEvolve_Top:
                isLongPress = false;
                isChangePosition = false;
                break;
            case TransitMode.Unit_Top:
            case TransitMode.Unit_Material:
                isSortLabel = true;
                isLongPress = false;
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);

                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                }
                break;
            
            case TransitMode.Mix_RareConfirm:
            case TransitMode.Common_MixRareConfirm:
                isCollider = false;
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                if (_isSelecter)
                {
                    isUsing = ExternalData.instance.IsExsistAllTeamMember(_charaData.chara_no);
                    if (_charaData.favorite_flag > 0 || isUsing)
                    {
                        isKarma = true;
                        if (_charaData.favorite_flag == 1)
                        {
                            isFavorite = true;
                        }
                        if (isUsing)
                            isKarma = true;
                    }
                    else if (ExternalData.instance.IsExistSelectChara(_charaData))
                    {
                        isSelector = true;
                        if (_charaData.chara_no > 0)
                        {
                            UInt64 _1base_index = (UInt64)ExternalData.instance.GetSelectCharaIndex(_charaData.chara_no) + 1;
                            selectText = _1base_index.ToString();
                        }
                        else
                        {
                            UInt32 selectCount = ExternalData.instance.GetSelectMaterialNum(_charaData.chara_id);
                            selectText = selectCount.ToString();
                        }
                    }
                    else if (ExternalData.instance.GetSelectCharaCount() >= 20)
                    {
                        isKarma = true;
                        isSelectable = false;
                    }
                }
                break;

            case TransitMode.Mix_Top:
                isSortLabel = true;
                // The label always uses the Level sort here, and the mode is passed along so that
                // unowned materials get the count text.
                sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level, _charaData, unit, (TransitMode)ed.transitParam.to);
                if (_sortType == InfiniteScrollItemBase.SortType.NextStepDialog) break;
                // Only owned charas (chara_no not 0) get a collider and the long press.
                if (_charaData.chara_no != 0)
                {
                    isCollider = true;
                    isLongPress = IsValidLongPress(_charaData);
                    isChangePosition = false;
                }
                else
                {
                    isCollider = false;
                    isLongPress = false;
                    isChangePosition = false;
                }
                // A favorite is grayed without being blocked: isSelectable stays true.
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                    isKarma = true;
                }
                else
                {
                    isFavorite = false;
                    isKarma = false;
                }
                // Same ability and luck badge rules as in Unit_MixAddMulti, but without excluding
                // the base chara itself.
                if (ExternalData.instance.selectCharaData.ability_count < selectUnit.abilityCount)
                {
                    List<UInt32> abilityUpUnitList = ExternalData.instance.rm.evoAbilityTree.Find(ExternalData.instance.selectCharaData.chara_id);
                    if (abilityUpUnitList.Contains(unit.id))
                    {
                        isAbilityUp = true;
                    }
                    else if (unit.IsAbilityUpUnit(selectUnit.albumId))
                    {
                        isAbilityUp = true;
                    }
                }
                if (!ExternalData.instance.IsLuckMax(ExternalData.instance.selectCharaData.chara_no))
                {
                    if ((unit.sameId == selectUnit.sameId && unit.langId2 == selectUnit.langId2) ||
                        unit.type3 == (int)UnitType.isMemory)
                    {
                        isLuckUp = true;
                    }
                }
                break;
            case TransitMode.Mix_FavoriteConfirm:
                isSortLabel = false;
                if (_charaData.chara_no != 0)
                {
                    isCollider = true;
                    isLongPress = IsValidLongPress(_charaData);
                    isChangePosition = false;
                }
                else
                {
                    isCollider = false;
                    isLongPress = false;
                    isChangePosition = false;
                }
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite = true;
                    isKarma = true;
                }
                else
                {
                    isFavorite = false;
                    isKarma = false;
                }
                break;
            case TransitMode.Battle_Shop_JewellPurchase:
            case TransitMode.Battle_Shop_JewellPaymentBonus:
            case TransitMode.Shop_JewellPurchase:
            case TransitMode.Shop_JewellPaymentBonus:
                isLongPress = false;
                isChangePosition = false;
                isSortLabel = false;
                break;
            case TransitMode.Shop_NekobaaTop:
            case TransitMode.Shop_TrialCoinTop:
            case TransitMode.Shop_LeagueCoinTop:
            case TransitMode.Shop_LimitedCoinFirst:
            case TransitMode.Shop_LimitedCoinSecond:
            case TransitMode.Shop_LimitedCoinThird:
            case TransitMode.Shop_LimitedCoinFourth:
            case TransitMode.Shop_LimitedCoinFifth:
                // The collider is turned on whatever the caller passed, with the other flags left
                // at their defaults.
                isCollider = true;
                break;
            case TransitMode.Battle_Main:
            case TransitMode.Battle_CharaDetail:
                isSortLabel = true;
                isUsing = false;
                sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level, _charaData, unit);
                break;
            case TransitMode.GashaResult_Result:
                isSortLabel = false;
                isLongPress = false;
                isChangePosition = false;
                // Copies the public useAbilityUp flag, which the caller sets before the fill.
                isAbilityUp = useAbilityUp;
                break;
            
            case TransitMode.Arena_Confirm:
            case TransitMode.Arena_ConfirmRecoverArenaPoint:
            case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
            case TransitMode.Unit_PvPNoSelectOne:
                isSortLabel = true;
                isUsing = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Friend_Top:
            case TransitMode.Friend_Top_Support:
            case TransitMode.Friend_Top_FriendInviteMailList:

            case TransitMode.Friend_SortPanel:
            case TransitMode.Friend_TypeSort:
            case TransitMode.Friend_TypeFilter:
            case TransitMode.Friend_Top_Support_SortPanel:
            case TransitMode.Friend_Top_Support_TypeSort:
            case TransitMode.Friend_Top_Support_TypeFilter:
            case TransitMode.Friend_Top_Invite_SortPanel:
            case TransitMode.Friend_Top_Invite_TypeSort:
            case TransitMode.Friend_Top_Invite_TypeFilter:
                // These lists mark favorite friends from _friendData and allow no long press; with
                // no friend data the mark stays off.
                if (_friendData != null && _friendData.favorite_flag == 1)
                {
                    isFavoriteFriend = true;
                }
                isSortLabel = true;
                isCollider = true;
                isLongPress = false;
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.Friend_Top_MailBox:
                if (_friendData != null && _friendData.favorite_flag == 1)
                {
                    isFavoriteFriend = true;
                }
                isSortLabel = true;
                isCollider = true;
                isLongPress = IsValidLongPress(_charaData);
                isChangePosition = false;
                sortText = GetSortLabelNameFromType(_sortType, _charaData, unit);
                break;
            case TransitMode.League_MatchingFriendBattle:
            case TransitMode.LeagueResult_FriendBattle:
                isUsing = false;
                isCollider = false;
                isLongPress = false;
                isChangePosition = false;

                // While the common league matching root page is active the sort label is hidden;
                // otherwise it shows the level.
                if (cm.pageManager.rootPageCommonLeagueMatching.gameObject.activeSelf == true)
                {
                    isSortLabel = false;
                    sortText = string.Empty;
                }
                else
                {
                    isSortLabel = true;
                    sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level, _charaData, unit);
                }
                break;
            case TransitMode.League_Matching:
                isUsing = false;
                isCollider = false;
                isLongPress = false;
                isChangePosition = false;
                isSortLabel = false;
                // Destroys the max-ability effect, so matching icons never show it.
                if (maxAbilityEffect)
                {
                    DestroyObject(maxAbilityEffect.gameObject);
                }
                break;

            // フレンドソート詳細
            case TransitMode.LeagueResult_FriendBattleFriendRequest:
                isUsing = false;
                isCollider = false;
                isLongPress = false;
                isChangePosition = false;
                isSortLabel = true;
                sortText = GetSortLabelNameFromType(InfiniteScrollItemBase.SortType.Level, _charaData, unit);
                break;

            // ヘルパー選択
            case TransitMode.Unit_HelperSelect:
            case TransitMode.Unit_HelperSelect_Location:
            {
                isSortLabel    = true;
                isLongPress    = IsValidLongPress(_charaData);
                isChangePosition = false;
                sortText       = GetSortLabelNameFromType(_sortType, _charaData, unit);
                
                if (_charaData.favorite_flag == 1)
                {
                    isFavorite     = true;
                }
                // The chara already chosen as helper is shown as in use, grayed and blocked.
                if (_charaData.chara_no == ExternalData.instance.helperCharaNo)
                {
                    isUsing    = true;
                    isKarma    = true;
                    isSelectable = false;
                    SetAbilityMaxEffect(unit, _charaData.ability_count, false, charaData);
                    SetVeryIconColor(false);
                }
                break;
            }

            // Unlisted modes get a bare icon: no collider, label, long press or gray, and the
            // max-ability effect and very icon are removed.
            default:
                isCollider = false;
                isSortLabel = false;
                isDisable = false;
                isKarma = false;
                isSortLabel = false;
                isLongPress = false;
                isChangePosition = false;
                sortText = string.Empty;
                if (maxAbilityEffect)
                {
                    DestroyObject(maxAbilityEffect.gameObject);
                }
                VeryIconDestroy();
                break;
        }

        // id and charaNo are set only after the switch. Code inside the switch that read the
        // fields would see the previous unit's values.
        id = _charaData.chara_id;
        charaNo = _charaData.chara_no;

        //SortTypeがダイアログの場合はNewアイコンを非表示
        if (_sortType != InfiniteScrollItemBase.SortType.NextStepDialog)
        {
            // CheckNewIcon reads the id field and charaData just assigned, so it must stay below
            // that assignment. An album NEW state already found is kept by the OR.
            isNew = isNew || CheckNewIcon();
        }

        // Only the album case sets isDisable. The icon is ejected (resetting charaData, id and
        // charaNo) and null is returned, whatever _isGetUnitData asked for.
        if (isDisable)
        {
            SetEject(false, -1);
            return null;
        }

        SetTokkouNoticeIcon(unit.IsMaterialUnit(), isCPU, _friendData);
        // SetNotHavingIcon receives true for non-battle units and then always returns false; for
        // battle units, a true result grays the icon on top of any earlier isKarma.
        isKarma = SetNotHavingIcon(!unit.IsBattleUnit()) || isKarma;
        SetBlackBg(false);
        SetDelete(false);
        SetQuestion(false);
        SetNothing(false);
        // Rare, frame and attribute visuals index GameConfig name lists by the unit's rare and
        // attr values.
        SetIconBg(unit.rare);
        SetRareText(unit.rare, unit.IsDegMixEnabled);
        SeCharaFrame(unit.rare);
        SetAttrIcon(unit.attr, unit.attr2);
        // Applies every flag decided above; each helper sets both on and off, so leftovers from
        // the previous unit are overwritten.
        SetBoxCollider(isCollider);
        SetSelector(isSelector, selectText);
        SetUsing(isUsing);
        SetFavorite(isFavorite);
        SetCostOver(isCostOver);
        SetNew(isNew);
        SetLuckAbilityUp(isAbilityUp, isLuckUp);
        SetSortLabel(isSortLabel, sortText);
        SetFavoriteFriend(isFavoriteFriend);
        SetExecutableEvolve(isEvoBlazing, isEvoRevert);

        // The texture load is asynchronous and keyed by the grade; LevelUpEditUnitData can skip it
        // through setIcon.
        if (setIcon)
        {
            SetUV(charaData.grade);
        }

        // Runs last, so the gray state covers the widgets configured just above, including the
        // notice badges.
        SetDisableColor(isKarma);

        // Formation modes skip the notice switch animation; every other mode restarts it on each
        // fill.
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Location_Top:
            case TransitMode.Location_Top_mission_Solo_Setting:
            case TransitMode.Location_Top_mission_Host_Setting:
            case TransitMode.Location_Top_mission_Guest_Setting:
            case TransitMode.Location_Top_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_mission_Host_standby:
            case TransitMode.Location_Top_mission_Guest_standby:
            case TransitMode.Location_Top_mission_Guest_mode_standby:
            case TransitMode.Location_Top_ChangePosition:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
            case TransitMode.Location_TopReload:
            case TransitMode.Tower_BrigadeTeamTop:
            case TransitMode.Tower_BrigadeTeamExit:
            case TransitMode.Tower_ChangeTeamPosition:
            case TransitMode.Arena_Location:
            case TransitMode.Arena_Location_Top_ChangePosition:
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_BrigadeTeamLocked:
            case TransitMode.League_ChangeTeamPositionLocked:
                break;
            default:
                StartSwitchAnimation();
                break;
        }

        // Callers that do not ask for the Unit get null, the same value the album early return
        // gives.
        if (_isGetUnitData)
            return unit;

        return null;
    }

    /// <summary>
    /// Does nothing for a null unit. For a battle-capable unit whose ability level is at maximum,
    /// it recolors any existing effect and the very icon (white or gray by _color_mode). It keeps
    /// or creates the effect only when chara_level also equals GetMaxLevel(); in every other case
    /// the effect is destroyed and the reference cleared.
    /// </summary>
    private void SetAbilityMaxEffect(Unit _unit, UInt32 _ability_count, bool _color_mode, CharaData _charaData = null)
    {
        if (_unit == null) return;

        bool isMaxLevelUnit = false;
        // Example: max ability but level 79 with a max of 80 recolors an existing effect and then
        // destroys it, because isMaxLevelUnit stays false.
        if (_unit.CanBattle == true && _unit.isAbilityLevelMax(_ability_count) == true)
        {
            if (maxAbilityEffect != null)
            {
                if (_color_mode == true)
                {
                    maxAbilityEffect.color = Color.white;
                    SetVeryIconColor(true);
                }
                else
                {
                    maxAbilityEffect.color = Color.gray;
                    SetVeryIconColor(false);
                }
            }
            if (_charaData.chara_level == _unit.GetMaxLevel())
            {
                isMaxLevelUnit = true;
            }
        }

        if (isMaxLevelUnit == true)
        {
            if (maxAbilityEffect == null)
            {
                maxAbilityEffect = ResourceManager.CreateObject<UISprite>(MaxAbilityEffectPrefab, transform);
            }
            // Points the public maxAbilityEffectParent slot at the effect that is kept.
            maxAbilityEffectParent = maxAbilityEffect.gameObject;
        }
        else
        {
            if (maxAbilityEffect != null)
            {
                DestroyObject(maxAbilityEffect.gameObject);
                maxAbilityEffect = null;
            }
        }
    }

    /// <summary>
    /// Called through VeryIconDestroy at the start of each SetVeryIcon and by the eject paths, so
    /// at most one very icon exists per icon.
    /// </summary>
    private void DestroyVeryIcon()
    {
        if (unitVeryIconUITexture)
        {
            // The whole GameObject of the icon is destroyed.
            DestroyObject(unitVeryIconUITexture.gameObject);
            unitVeryIconUITexture = null;
        }
    }

    /// <summary>
    /// Recreates the very icon from scratch on every call. It is created only for a shown
    /// battle-capable unit whose rare equals its maximum evolution rare, and only when
    /// isAllMaxStatus holds for the owned data.
    /// </summary>
    public void SetVeryIcon(Unit _unit, CharaData _charaData)
    {
        VeryIconDestroy();

        // ユニットが存在、所持レア度と最大レア度が同一、かつ全ステータスが最大
        bool isVarySameRareUnitHaving = _charaData.chara_id > 0
                               && _unit.CanBattle == true
                               && ExternalData.instance.GetMaxEvoRareValue(_unit.id) == _unit.rare
                               && _unit.isAllMaxStatus(_charaData);

        if (isVarySameRareUnitHaving)
        {
            Transform _createTransform = veryIconParent.transform;
            // Units that also reach maximum secondary status get the second prefab.
            GameObject iconPrefab = (_unit.isMaxSecondaryStatus(_charaData) == false) ? unitVeryIconPrefab
                                                                                      : unitVeryIcon2Prefab;
            unitVeryIconUITexture = VeryIconCreate(iconPrefab, _createTransform);
        }
    }

    /// <summary>
    ///  ていぞくアイコンを生成する
    /// </summary>
    /// <param name="iconPrefab">生成するアイコンのプレハブ</param>
    /// <param name="createTransform">生成場所</param>
    /// <returns></returns>
    public UITexture VeryIconCreate(GameObject iconPrefab, Transform createTransform)
    {
        return ResourceManager.CreateObject<UITexture>(iconPrefab, createTransform);
    }

    /// <summary>
    /// ていぞくアイコンを破棄する
    /// </summary>
    public void VeryIconDestroy()
    {
        DestroyVeryIcon();
    }

    /// <summary>
    /// Does nothing when no very icon exists, so callers can call it without checking.
    /// </summary>
    public void SetVeryIconColor(bool color_mode)
    {
        if (unitVeryIconUITexture == null) return;

        if (color_mode == true)
        {
            unitVeryIconUITexture.color = Color.white;
        }
        else
        {
            unitVeryIconUITexture.color = Color.gray;
        }
    }

    /// <summary>
    /// 特効　アイコン表示回り
    /// </summary>
    private void SetTokkouNoticeIcon(bool isMaterial, bool isCPU, FriendData _friendData)
    {
        // The badge is turned on only by reaching the end of the method through a break; every
        // refusing path turns it off and returns. The second argument of IsTokkouChara is the
        // mail-caller flag in the first group and always true in the mission, tower, league and
        // PvP groups; the friend case checks the friend's stage instead.
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Unit_LocationSelectOne:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_MixSelect:
            case TransitMode.Unit_MixAddMulti:
            case TransitMode.Unit_EvolveSelect:
            case TransitMode.Unit_ExceedLimitSelect:
            case TransitMode.Unit_SellAddMulti:
            case TransitMode.Unit_Material:
            case TransitMode.Unit_Top:
            case TransitMode.Mix_Top:
            {
                bool isMailCaller = false;
                // For the two guest modes the multiplay caller decides: Mail sets the mail flag, a
                // caller of 0 refuses at once, and any other caller checks with the flag false.
                if ((TransitMode)ed.transitParam.to == TransitMode.Unit_LocationAddMulti_Mission_Guest ||
                    (TransitMode)ed.transitParam.to == TransitMode.Unit_LocationSelectOne_Mission_Guest)
                {
                    MultiplayManager.CallerType caller = SingleObject<MultiplayManager>.instance.connectCaller;
                    if (caller == MultiplayManager.CallerType.Mail)
                    {
                        isMailCaller = true;
                    }
                    else if (caller == 0)
                    {
                        noticeItemController.SetTokkouIcon(false);
                        return;
                    }
                }
                // Material units never get the badge in these list modes.
                if (isMaterial || !ed.IsTokkouChara((Int32)charaData.chara_id, isMailCaller))
                {
                    noticeItemController.SetTokkouIcon(false);
                    return;
                }
                break;
            }
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:
            case TransitMode.Unit_LocationSelectOne_Mission_Host:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
            case TransitMode.Unit_TowerSelectOne:
            case TransitMode.Unit_TowerAddMulti:
            case TransitMode.Tower_ConfirmTeam:
            case TransitMode.Unit_LeagueSelectOne:
            case TransitMode.Unit_LeagueAddMulti:
                if (ed.IsTokkouChara((Int32)charaData.chara_id, true))
                {
                    break;
                }
                else
                {
                    noticeItemController.SetTokkouIcon(false);
                    return;
                }
            case TransitMode.Unit_PvPSelectOne:
            case TransitMode.Unit_PvPAddMulti:
            case TransitMode.Arena_Confirm:
                // CPU-controlled entries never get the badge in PvP and arena screens.
                if (isCPU || ed.IsTokkouChara((Int32)charaData.chara_id, true) == false)
                {
                    noticeItemController.SetTokkouIcon(false);
                    return;
                }
                break;
            case TransitMode.Friend_MultiTop:
            case TransitMode.Friend_MultiTop_mode:
                // Checks the chara against the stage type and stage id carried by the friend's
                // data.
                if (ed.IsTokkouChara((Int32)charaData.chara_id, (GameConfig.StageCategory)_friendData.stageType, _friendData.stageId))
                {
                    break;
                }
                else
                {
                    noticeItemController.SetTokkouIcon(false);
                    return;
                }
            default:
                noticeItemController.SetTokkouIcon(false);
                return;
        }
        noticeItemController.SetTokkouIcon(true);
    }

    /// <summary>
    /// Returns true only when the icon should be grayed because the chara is not owned. The
    /// parameter receives !IsBattleUnit() from EditUnitData, and a true argument just hides the
    /// label.
    /// </summary>
    private bool SetNotHavingIcon(bool isMaterial)
    {
        if (isMaterial)
        {
            notHavingLabel.gameObject.SetActive(false);
            return false;
        }

        // This mode comes from cm.pageManager.transitMode, not from ed.transitParam.to as in the
        // other switches.
        switch (cm.pageManager.transitMode)
        {
            case TransitMode.Common_TokkouCharaListWithDetail:
            case TransitMode.Common_TokkouCharaListWithStage:
            case TransitMode.Common_TokkouCharaDetail:
            case TransitMode.Common_TokkouCharaStage:
                // Linear scan over every owned chara for one with this icon's id; the first match
                // hides the label. Example: a tokkou list entry with id 1200 and no owned chara
                // 1200 shows the label and returns true.
                foreach (KeyValuePair<string, CharaData> kvp in ed.userCharas)
                {
                    if (kvp.Value.chara_id != id)
                        continue;
                    notHavingLabel.gameObject.SetActive(false);
                    return false;
                }
                notHavingLabel.gameObject.SetActive(true);
                return true;
            default:
                notHavingLabel.gameObject.SetActive(false);
            return false;
        }
    }
    
    /// <summary>
    /// NEW marks appear only on the unit list and selection screens listed; everywhere else the
    /// result is false.
    /// </summary>
    private bool CheckNewIcon()
    {
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Unit_LocationSelectOne:
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:
            case TransitMode.Unit_LocationSelectOne_Mission_Host:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
            case TransitMode.Unit_MixSelect:
            case TransitMode.Unit_EvolveSelect:
            case TransitMode.Unit_ExceedLimitSelect:
            case TransitMode.Unit_SellAddMulti:
            case TransitMode.Unit_Material:
            case TransitMode.Unit_Top:
			{
				// Owned charas are checked by their full data, materials (chara_no 0) by the chara
				// id alone.
				if (charaData.chara_no > 0)
				{
					return ExternalData.instance.userInfo.IsNewChara(charaData);
				}
				return ExternalData.instance.userInfo.IsNewCharaMaterial(id);
			}
            default:
                break;
        }
        return false;
    }
    
    /// <summary>
    /// Tolerates an unassigned collider, so icons without one can still use every fill and eject
    /// path.
    /// </summary>
    private void SetBoxCollider(bool _isEnable)
    {
        if (boxCollider == null)
            return;

        boxCollider.enabled = _isEnable;
    }
    
    #region SetIcon
    
    /// <summary>
    /// A rare below 1 (the eject value 0) deactivates both the background and the status background
    /// objects; otherwise both are activated and the background sprite is taken from
    /// mainRareBgNameList at index _rare.
    /// </summary>
    private void SetIconBg(int _rare)
    {
        iconBgSprite.enabled = _rare > 0;
        iconBgSprite.spriteName = GameConfig.mainRareBgNameList[_rare];
        if (_rare < 1)
        {
            if (iconBgSprite != null && iconBgSprite.gameObject != null)
            {
                if (iconBgSprite.gameObject.activeSelf)
                    iconBgSprite.gameObject.SetActive(false);
            }
            if (statusBgSprite != null && statusBgSprite.gameObject != null)
            {
                if (statusBgSprite.gameObject.activeSelf)
                    statusBgSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            if (iconBgSprite != null)
            {
                if (!iconBgSprite.gameObject.activeSelf)
                    iconBgSprite.gameObject.SetActive(true);
               
				iconBgSprite.spriteName = GameConfig.mainRareBgNameList[_rare];
            }
            if (statusBgSprite != null && !statusBgSprite.gameObject.activeSelf)
                statusBgSprite.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Each attribute below 1 deactivates its icon; otherwise the icon is activated with the large
    /// sprite at that index. Example: attr 2 and attr2 0 show only the first icon.
    /// </summary>
    private void SetAttrIcon(int _attr1, int _attr2)
    {
        if (_attr1 < 1)
        {
            if (iconTypeSprite1 != null && iconTypeSprite1.gameObject != null)
            {
                if (iconTypeSprite1.gameObject.activeSelf)
                    iconTypeSprite1.gameObject.SetActive(false);
            }
        }
        else if (iconTypeSprite1 != null)
        {
            if (!iconTypeSprite1.gameObject.activeSelf)
                iconTypeSprite1.gameObject.SetActive(true);
            
			iconTypeSprite1.spriteName = GameConfig.mainAttrIconLargeNameList[_attr1];
        }
        
        if (_attr2 < 1)
        {
            if (iconTypeSprite2 != null && iconTypeSprite2.gameObject != null)
            {
                if (iconTypeSprite2.gameObject.activeSelf)
                    iconTypeSprite2.gameObject.SetActive(false);
            }
        }
        else if (iconTypeSprite2 != null)
        {
            if (!iconTypeSprite2.gameObject.activeSelf)
                iconTypeSprite2.gameObject.SetActive(true);
            
			iconTypeSprite2.spriteName = GameConfig.mainAttrIconLargeNameList[_attr2];
        }
    }
    
    /// <summary>
    /// Disabled for rare 0, yet the sprite name is still set from index 0 of the frame list.
    /// </summary>
    private void SeCharaFrame(int _rare)
    {
        iconFrameSprite.enabled = _rare > 0;
		iconFrameSprite.spriteName = GameConfig.mainRareFrameNameList[_rare];
        RareFrameEffect(_rare);
    }
    
    /// <summary>
    /// A rare of 90 or more hides the rare sprite and shows DecorationLegend instead. Example: rare
    /// 95 shows only DecorationLegend, and rare 0 disables the rare sprite and hides the legend.
    /// </summary>
    private void SetRareText(int _rare, bool _isBlazing = false)
    {
        iconRareSprite.enabled = _rare > 0;
        if (_rare >= 90)
        {
            iconRareSprite.enabled = false;
            DecorationLegend.enabled = true;
        }
        else
        {
            DecorationLegend.enabled = false;
            iconRareSprite.spriteName = GameConfig.mainRareTextNameList[_rare];
			// Only R6 units that can revert (the IsDegMixEnabled value passed in) get the blazing
			// suffix appended to their rare sprite name.
			if(_rare == Rare.R6){
				if( _isBlazing ){
					iconRareSprite.spriteName += GameConfig.mainRareTextNameAddBlazing;
				}
			}
        }
    }
    
    private void SetNothing(bool _enable)
    {
        nothingUnitObject.SetActive(_enable);
    }

    private void SetQuestion(bool _enable)
    {
        questionIcon.enabled = _enable;
    }

    /// <summary>
    /// Touches the label only when the state differs, so repeated fills with the same state do not
    /// restart its TweenAlpha.
    /// </summary>
    private void SetUsing(bool isUsing)
    {
        if (usingLabel == null)
        {
            return;
        }

        if (usingLabel.enabled != isUsing)
        {
            usingLabel.enabled = isUsing;

            // The label's Update is called directly right after the change, before the tween is
            // switched.
            usingLabel.Update();

            TweenAlpha tweenAlpha = usingLabel.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.enabled = isUsing;
            }
        }
    }

    private void SetNew(bool isNew)
    {
        newIcon.enabled = isNew;
    }

    private void SetFavorite(bool isFavorite)
    {
        favoriteIcon.enabled = isFavorite;
    }

    /// <summary>
    /// Reports the favorite icon's visible state, so it reflects the last fill or eject.
    /// </summary>
    public bool isFavorite
    {
        get { return favoriteIcon.enabled; }
    }

    private void SetFavoriteFriend(bool isFavoriteFriend)
    {
        favoriteFriendIcon.enabled = isFavoriteFriend;
    }

    /// <summary>
    /// Only one selector is used, chosen by ed.isCharaButton; the other is always disabled. The
    /// text is set even when hiding.
    /// </summary>
    public void SetSelector(bool isEnable, string setText)
    {
        if (ed.isCharaButton)
        {
            unitSelector.SetEnable(isEnable);
            unitSelector.SetText(setText);
            materialSelector.SetEnable(false);
        }
        else
        {
            unitSelector.SetEnable(false);
            materialSelector.SetEnable(isEnable);
            materialSelector.SetText(setText);
        }
    }

    /// <summary>
    /// Same change-only pattern as SetUsing: the label, its immediate Update and its TweenAlpha
    /// switch together.
    /// </summary>
    private void SetCostOver(bool _isCostOver)
    {
        if (costOverLabel == null)
        {
            return;
        }

        if (costOverLabel.enabled != _isCostOver)
        {
            costOverLabel.enabled = _isCostOver;

            costOverLabel.Update();

            TweenAlpha tweenAlpha = costOverLabel.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.enabled = _isCostOver;
            }
        }
    }

    /// <summary>
    /// Skips all work when neither visibility nor text changes. When either changes, the status
    /// background follows the text alone: a hidden label with text keeps it, an empty one hides it.
    /// </summary>
    private void SetSortLabel(bool _isSort, string _label = "")
    {
        if (sortlabel == null)
        {
            return;
        }
        bool isChange = false;
        if (sortlabel.enabled != _isSort || sortlabel.text != _label )
        {
            isChange = true;
        }
        
        if (isChange)
        {
            sortlabel.enabled = _isSort;
            sortlabel.text = _label;

            sortlabel.Update();
            statusBgSprite.enabled = !string.IsNullOrEmpty(_label);
        }
    }

    /// <summary>
    /// The combined luck/ability badge shows when either flag is set, beside the individual ability
    /// and luck marks.
    /// </summary>
    private void SetLuckAbilityUp(bool isAbilityUp, bool isLuckUp)
    {
        noticeItemController.SetLuckAblityIcon(isAbilityUp || isLuckUp);
        noticeItemController.SetAbility(isAbilityUp);
        noticeItemController.SetLuck(isLuckUp);
    }

    /// <summary>
    /// Shows or hides the first UnitAdressIconObject found among the children; does nothing when
    /// there is none.
    /// </summary>
    private void SetUnitAdressIcon(bool isUnitAdressIcon)
    {
        UnitAdressIconObject obj = GetComponentInChildren<UnitAdressIconObject>();
        if (obj == null)
        {
            return;
        }
        obj.gameObject.SetActive(isUnitAdressIcon);
    }

    /// <summary>
    /// 実行可能枠の更新
    /// </summary>
    /// <param name="isEvoBlazing">進化覚醒</param>
    /// <param name="isEvoRevert">進化リバート</param>
    private void SetExecutableEvolve(bool isEvoBlazing, bool isEvoRevert )
    {
        noticeItemController.SetBlazingIcon(isEvoBlazing);
        noticeItemController.SetRevertIcon(isEvoRevert);
    }

    private void SetBlackBg(bool _enable)
    {
        blackBg.enabled = _enable;
    }

    /// <summary>
    /// Keeps the public isDelete field in step with the delete label.
    /// </summary>
    public void SetDelete(bool _enable)
    {
        isDelete = _enable;
        deleteLabel.enabled = _enable;
    }

    /// <summary>
    /// Loads the icon image for the unit at the id field, so id must be set before this is called.
    /// The callback reads id again when the load finishes: it disables the texture for id 0 and
    /// skips layout for ids not in ed.units.
    /// </summary>
    private void SetUV(ushort _quality)
    {
        if (!iconTexture)
            return;
        Unit unit = ExternalData.instance.GetUnit(id, GameConfig.BattleMode.Normal);
        iconLoader.LoadIconTexture(unit.GetIconImageId(_quality), () =>
        {
            iconTexture.enabled = (id != 0);
            if (id < 1)
                return;
            if (!ed.units.ContainsKey(id))
                return;
            // Valid units get a fixed layout on every load: depth 75, 128 by 128, unit scale, and
            // 5 units up from the icon centre.
            iconTexture.depth = 75;
            iconTexture.width = 128;
            iconTexture.height = 128;
            Transform transform = iconTexture.transform;
            transform.localScale = Vector3.one;
            transform.localPosition = new Vector3(0f, 5f);
            return;
        });
    }
    #endregion

    /// <summary>
    /// Clears the data fields first, so that EjectIcon's SetUV hides the texture for id 0, and then
    /// sets up the empty slot for the current mode.
    /// </summary>
    public void SetEject(bool _isLongPress, int _index = -1)
    {
        charaData = new CharaData();
        index = _index;
        id = 0;
        charaNo = 0;
        isChangePosition = false;
        EjectIcon(_isLongPress);

        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Location_Top:
            case TransitMode.Location_Top_mission_Solo_Setting:
            case TransitMode.Location_Top_mission_Host_Setting:
            case TransitMode.Location_Top_mission_Guest_Setting:
            case TransitMode.Location_Top_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_mission_Host_standby:
            case TransitMode.Location_Top_mission_Guest_standby:
            case TransitMode.Location_Top_mission_Guest_mode_standby:
            case TransitMode.Location_Top_ChangePosition:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
            case TransitMode.League_TeamDetailFriendList:
            case TransitMode.League_TeamDetailFriendListFriendBattle:
            case TransitMode.League_TeamDetailRankingTitleTotal:
            case TransitMode.League_TeamDetailRankingTitleMy:
            case TransitMode.League_TeamDetailRankingWorldTotal:
            case TransitMode.League_TeamDetailRankingWorldFriend:
            case TransitMode.League_TeamDetailRankingWorldMy:
            case TransitMode.League_TeamDetailRankingWorldRecordTotal:
            case TransitMode.League_TeamDetailRankingWorldRecordFriend:
            case TransitMode.League_TeamDetailRankingWorldRecordMy:
            case TransitMode.League_TeamDetailFriendBattle:
            case TransitMode.League_BrigadeTeamLocked:
            case TransitMode.League_ChangeTeamPositionLocked:
            case TransitMode.Tower_BrigadeTeamTop:
            case TransitMode.Tower_ChangeTeamPosition:
            case TransitMode.Tower_SelectTeam:
            case TransitMode.Arena_Location:
            case TransitMode.Arena_Location_Top_ChangePosition:
            case TransitMode.Arena_OpponentTeamConfirm:
            case TransitMode.League_RecordSeason:
            case TransitMode.Tower_AutoBrigadeConfirm:
            case TransitMode.League_BrigadeTeam:
            case TransitMode.League_ChangeTeamPosition:
                // Formation and team-view slots show the empty placeholder with a live collider
                // and isChangePosition set, so they can receive a drag in OnRelease. Leftover
                // effects are destroyed.
                isChangePosition = true;
                SetNothing(true);
                SetBoxCollider(true);
                if (maxAbilityEffect)
                {
                    DestroyObject(maxAbilityEffect.gameObject);
                }
                VeryIconDestroy();
                // In the league formation and record-season modes an empty slot is also made
                // selectable again.
                if (ed.transitParam.to == (UInt32)TransitMode.League_BrigadeTeam || ed.transitParam.to == (UInt32)TransitMode.League_ChangeTeamPosition || ed.transitParam.to== (uint)TransitMode.League_RecordSeason)
                {
                    isSelectable = true;
                }
                break;
            // Tower confirmation and stamina screens show the placeholder but accept no touches.
            case TransitMode.Tower_ConfirmTeam:
            case TransitMode.Tower_StaminaRecovery:
            case TransitMode.Tower_StaminaRecoveryJewelError:
                isChangePosition = false;
                SetNothing(true);
                SetBoxCollider(false);
                if (maxAbilityEffect)
                {
                    DestroyObject(maxAbilityEffect.gameObject);
                }
                VeryIconDestroy();
                break;
            case TransitMode.Friend_MultiTop:
            case TransitMode.Friend_MultiTop_mode:
                SetNothing(true);
                SetBoxCollider(false);
                break;
            case TransitMode.Unit_Album_Top:
                SetBoxCollider(false);
                break;
            case TransitMode.Location_SubMission:
            case TransitMode.Location_SubMission_Mission_Solo:
            case TransitMode.Location_SubMission_Mission_Host:
            case TransitMode.Location_SubMission_Mission_Guest:
            case TransitMode.Location_SubMission_Mission_Guest_mode:
            case TransitMode.BattleResult_GetCharaExp:
            case TransitMode.BattleResult_TowerGetCharaExp:
                SetNothing(true);
                SetBoxCollider(false);
                break;
            // Every other mode only disables the collider; the placeholder stays hidden as
            // EjectIcon left it.
            default:
                SetBoxCollider(false);
                break;
        }
    }

    /// <summary>
    /// Unlike SetEject, this leaves charaData and isChangePosition as they were and always shows
    /// the question mark with the placeholder.
    /// </summary>
    public void SetEjectAlbum(bool _isLongPress, int _index = -1)
    {
        index = _index;
        id = 0;
        charaNo = 0;
        EjectIcon(_isLongPress);

        SetQuestion(true);
        SetNothing(true);
        SetBoxCollider(false);

    }

    /// <summary>
    /// Clears the icon like SetEject with no collider, skipping the per-mode placeholder and
    /// collider handling.
    /// </summary>
    public void DisableIcon()
    {
        charaData = new CharaData();
        index = -1;
        id = 0;
        charaNo = 0;
        EjectIcon(false);
    }

    /// <summary>
    /// Shared clearing step for all eject paths: turns off every mark and visual, removes the
    /// effect and very icon, and stops the notice animation. _bcEnable only sets the collider.
    /// </summary>
    public void EjectIcon(bool _bcEnable)
    {
        SetBoxCollider(_bcEnable);

        // Relies on the caller having set id to 0 already, so the load callback disables the
        // texture.
        SetUV(0);
        SetIconBg(0);
        SeCharaFrame(0);
        SetAttrIcon(0, 0);
        SetRareText(0, false);
        SetSortLabel(false, string.Empty);
        SetBlackBg(false);
        SetDelete(false);
        SetQuestion(false);
        SetNothing(false);
        SetUsing(false);
        SetNew(false);
        SetSelector(false, string.Empty);
        SetFavorite(false);
        SetFavoriteFriend(false);
        SetCostOver(false);
        SetLuckAbilityUp(false, false);
        SetUnitAdressIcon(false);
        if (maxAbilityEffect)
        {
            DestroyObject(maxAbilityEffect.gameObject);
        }
        VeryIconDestroy();
        ClearSwitchItem();
        notHavingLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Noticeを含む各アイコンのみを有効・無効化
    /// </summary>
    /// <param name="_isActive"></param>
    public void SetActive(bool _isActive)
    {
        // Unlike SetDisableColor, this also switches the collider and leaves the notice badges'
        // gray mode alone; the flag means the opposite (false grays).
        SetBoxCollider(_isActive);

        iconTexture.color = (_isActive == false) ? Color.gray : Color.white;
        iconBgSprite.color = (_isActive == false) ? Color.gray : Color.white;
        iconFrameSprite.color = (_isActive == false) ? Color.gray : Color.white;
        iconTypeSprite1.color = (_isActive == false) ? Color.gray : Color.white;
        iconTypeSprite2.color = (_isActive == false) ? Color.gray : Color.white;
        iconRareSprite.color = (_isActive == false) ? Color.gray : Color.white;
        DecorationLegend.color = (_isActive == false) ? Color.gray : Color.white;
        statusBgSprite.color = (_isActive == false) ? Color.gray : Color.white;
        newIcon.color = (_isActive == false) ? Color.gray : Color.white;
        sortlabel.color = (_isActive == false) ? Color.gray : Color.white;
        favoriteIcon.color = (_isActive == false) ? Color.gray : Color.white;

        if (unitVeryIconUITexture)
        {
            unitVeryIconUITexture.color = (_isActive == false) ? Color.gray : Color.white;
        }
    }

    /// <summary>
    /// Grays or restores every main widget plus the very icon, and sets the notice controller's
    /// gray-out mode. EditUnitData calls it last with isKarma.
    /// </summary>
    public void SetDisableColor(bool _disable)
    {
        iconTexture.color = (_disable == true) ? Color.gray : Color.white;
        iconBgSprite.color = (_disable == true) ? Color.gray : Color.white;
        iconFrameSprite.color = (_disable == true) ? Color.gray : Color.white;
        iconTypeSprite1.color = (_disable == true) ? Color.gray : Color.white;
        iconTypeSprite2.color = (_disable == true) ? Color.gray : Color.white;
        iconRareSprite.color = (_disable == true) ? Color.gray : Color.white;
        DecorationLegend.color = (_disable == true) ? Color.gray : Color.white;
        statusBgSprite.color = (_disable == true) ? Color.gray : Color.white;
        newIcon.color = (_disable == true) ? Color.gray : Color.white;
        sortlabel.color = (_disable == true) ? Color.gray : Color.white;
        favoriteIcon.color = (_disable == true) ? Color.gray : Color.white;

        if (unitVeryIconUITexture)
        {
            unitVeryIconUITexture.color = (_disable == true) ? Color.gray : Color.white;
        }

        // The notice badges are grayed through their controller, so they follow the same gray
        // state.
        noticeItemController.ChangeGrayOutMode(_disable);
    }

    /// <summary>
    /// Starts from SetEject, then overrides it into a delete slot: selectable, collider on, black
    /// background and delete label, with the rare visuals cleared.
    /// </summary>
    public void DeleteIcon()
    {
        isSelectable = true;
        SetEject(true, -1);
        SetBoxCollider(true);
        SetIconBg(0);
        SeCharaFrame(0);
        SetAttrIcon(0, 0);
        SetRareText(0, false);
        SetBlackBg(true);
        SetDelete(true);
        SetSortLabel(false, string.Empty);
        SetNothing(false);
        if (maxAbilityEffect)
        {
            DestroyObject(maxAbilityEffect.gameObject);
        }
        VeryIconDestroy();
    }

    /// <summary>
    /// Same clearing as AddMultiIcon, but with the question mark shown and no collider.
    /// </summary>
    public void QuestionIcon()
    {
        SetEject(true, -1);
        SetBoxCollider(false);
        SetIconBg(0);
        SeCharaFrame(0);
        SetAttrIcon(0, 0);
        SetRareText(0, false);
        SetBlackBg(true);
        SetDelete(false);
        SetSortLabel(false, string.Empty);
        SetNothing(true);
        SetQuestion(true);
        if (maxAbilityEffect)
        {
            DestroyObject(maxAbilityEffect.gameObject);
        }
        VeryIconDestroy();
    }

    /// <summary>
    /// Placeholder with black background and the empty-slot object, no collider and no question
    /// mark.
    /// </summary>
    public void AddMultiIcon()
    {
        SetEject(true, -1);
        SetBoxCollider(false);
        SetIconBg(0);
        SeCharaFrame(0);
        SetAttrIcon(0, 0);
        SetRareText(0, false);
        SetBlackBg(true);
        SetDelete(false);
        SetSortLabel(false, string.Empty);
        SetNothing(true);
        SetQuestion(false);
        if (maxAbilityEffect)
        {
            DestroyObject(maxAbilityEffect.gameObject);
        }
        VeryIconDestroy();
    }
    #endregion

    #region getMethod

    /// <summary>
    /// The GameObject name is parsed as the 1-based slot index; TryParse leaves 0 when the name is
    /// not a number. Clicks on blocked icons (isSelectable false) do nothing.
    /// </summary>
    public void OnClickSelectChara()
    {
        int _1base_index = 0;
        Int32.TryParse(gameObject.name, out _1base_index);

        if (isSelectable)
        {
            bool select = um.OnClickSelectChara(this, _1base_index);
            // In Multi_Place_Select_CharaCreate the click sound is skipped.
            if (ed.transitParam.to != (uint)TransitMode.Multi_Place_Select_CharaCreate) {
                ClickSePlay(select);
            }
        }
    }

    /// <summary>
    /// Builds the sort label text. It returns an empty string for an empty slot (chara_id or unit
    /// id below 1), uses a separate branch for unowned non-battle units, and otherwise switches on
    /// the sort type. Several branches add NGUI color tags of the form [RRGGBBAA].
    /// </summary>
    public string GetSortLabelNameFromType(InfiniteScrollItemBase.SortType _type, CharaData _chara, Unit _unit, TransitMode _mode = TransitMode.Transit_NONE)
    {
        string _text = string.Empty;

        // 未所持なら
        if (_chara.chara_id < 1 || _unit.id < 1) return _text;
        // Unowned materials (no chara_no and not battle-capable) show a count, album number or
        // plus sum depending on the sort. Other sorts show "-", or the count when in Mix_Top and
        // the chara is among the selected materials.
        if (_chara.chara_no < 1 && !_unit.CanBattle)
        {
            if (_type == InfiniteScrollItemBase.SortType.None)
            {
                _text = string.Empty;
            }
            else if (_type == InfiniteScrollItemBase.SortType.Attribute
                || _type == InfiniteScrollItemBase.SortType.Rare)
            {
				// The count is capped for display: charaNum 1234 shows the language text followed
				// by "999+", and charaNum 12 shows the text followed by 12.
				if( charaNum <= 999){
					_text = ed.GetLanguageData("common_name_463") + charaNum;
				}else{
					_text = ed.GetLanguageData("common_name_463") + 999 + "+";
				}
            }
            else if (_type == InfiniteScrollItemBase.SortType.CharNo
                || _type == InfiniteScrollItemBase.SortType.ListNo)
            {
                _text = "No." + ed.GetUnit(_chara.chara_id, GameConfig.BattleMode.Normal).albumId.ToString();
            }
            else if(_type == InfiniteScrollItemBase.SortType.Plus)
            {
                // Plus sums plus_a, plus_d and plus_s; L_Plus adds plus_sp as well. Example: 3, 5
                // and 2 give "10".
                UInt32 plus = _chara.plus_a + _chara.plus_d + _chara.plus_s;
                _text = plus.ToString();
            }
            else if(_type == InfiniteScrollItemBase.SortType.L_Plus)
            {
                UInt32 plus = _chara.plus_a + _chara.plus_d + _chara.plus_s + _chara.plus_sp;
                _text = plus.ToString();
            }
            else
            {
                // An unowned material in Mix_Top with no selected entry keeps an empty label.
                if (_mode == TransitMode.Mix_Top)
                {
                    CharaMaterialData charaMaterialData = ExternalData.instance.selectMaterialCharaList.Find(data => data.chara_id == _chara.chara_id);
                    if (charaMaterialData != null)
                    {
                        _text = ed.GetLanguageData("common_name_463") + charaNum;
                    }
                }
                else
                {
                    _text = "-";
                }
            }
            return _text;
        }

        switch (_type)
        {
            case InfiniteScrollItemBase.SortType.Attribute:
            case InfiniteScrollItemBase.SortType.Level:
            case InfiniteScrollItemBase.SortType.Rare:
            case InfiniteScrollItemBase.SortType.GetTime:
            case InfiniteScrollItemBase.SortType.Favorite:
            case InfiniteScrollItemBase.SortType.SubAttribute:
            case InfiniteScrollItemBase.SortType.RegNo:
            case InfiniteScrollItemBase.SortType.LastPlay:
            case InfiniteScrollItemBase.SortType.Tokkou:
            case InfiniteScrollItemBase.SortType.NextStepDialog:
            {
                // Example: level 80 at a max of 80 with exlimit_count 0 and exLimitMax 0 uses the
                // second color tag and the system_576 text in place of the number. With exLimitMax
                // 3 it stays white and shows "80". Any exlimit_count above 0 uses the first color
                // tag.
                bool isMax = _chara.chara_level >= _unit.GetMaxLevel(_chara);
                bool kakusei_mark = _chara.exlimit_count > 0;
                bool ekakusei_mark = (_unit.exLimitMax-_chara.exlimit_count) > 0;
                string lv_txt = _chara.chara_level.ToString();
                string color = "[FFFFFFFF]";
                if( kakusei_mark ){
                    color = "[FC566AFF]";
                }else if( isMax && !ekakusei_mark ){
                    color = "[FFEF37FF]";
                }
                if( isMax && !ekakusei_mark )
                {
                    lv_txt = ed.GetLanguageData("system_576");
                }
                // Joins the level caption, a space, the chosen color tag and the level text.
                _text = ed.GetLanguageData("common_name_85") + " " + color + lv_txt;
                break;
            }
            case InfiniteScrollItemBase.SortType.Hp:
            {
                int hp = _unit.GetHp(_chara.chara_level);
                _text = hp.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.Attack:
            {
                int atk = _unit.GetAtk(_chara.chara_level);
                _text = atk.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.Reach:
            {
                _text = _unit.GetRangeTypeName();
                break;
            }
            case InfiniteScrollItemBase.SortType.Cost:
            {
                if (_unit.CanBattle)
                {
                    int cost = _unit.GetCostWithAbility(_chara);
                    // The cost is white when abilities leave it unchanged and in
                    // GameConfig.DownColorCode when they change it; "[-]" closes the color. Units
                    // that cannot battle show "-".
                    string color = (cost == _unit.GetCost()) ? "[FFFFFFFF]" : GameConfig.DownColorCode;
                    _text = string.Format("{0}{1}[-]", color, cost);
                }
                else
                {
                    _text = "-";
                }
                break;
            }
            case InfiniteScrollItemBase.SortType.MixCount:
            {
                _text = _chara.growth_count.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.Luck:
            {
                _text = _chara.luck.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.Plus:
            {
                UInt32 plus = _chara.plus_a + _chara.plus_d + _chara.plus_s;
                _text = plus.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.ExLimit:
            {
                _text = _chara.exlimit_count.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.Affiliation:
            {
                _text = _unit.GetLeagueCharaTypeName(0);
                break;
            }
            case InfiniteScrollItemBase.SortType.L_Hp:
            {
                int hp = _unit.GetLeagueHp(_chara.chara_level);
                _text = hp.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.L_Attack:
            {
                int atk = _unit.GetLeagueAtk(_chara.chara_level);
                _text = atk.ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.L_Speed:
            {
                _text = _unit.GetSpeed(_chara.chara_level).ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.L_Reach:
            {
                _text = _unit.GetLeagueRangeTypeName();
                break;
            }
            case InfiniteScrollItemBase.SortType.L_Plus:
            {
                _text = (_chara.plus_a + _chara.plus_d + _chara.plus_s + _chara.plus_sp).ToString();
                break;
            }
            case InfiniteScrollItemBase.SortType.CharNo:
            case InfiniteScrollItemBase.SortType.ListNo:
            {
                _text = "No." + ed.GetUnit(_chara.chara_id, GameConfig.BattleMode.Normal).albumId.ToString();
                break;
            }
            default:
                _text = string.Empty;
                break;
        }

        return _text;
    }

    /// <summary>
    /// Uses SE_TAB_CHOICE in the multi-select modes listed and SE_SELECT elsewhere, then plays it
    /// at the configured SE volume.
    /// </summary>
    public void ClickSePlay(bool select)
    {        
        AudioManager.SE_Type seType = AudioManager.SE_Type.SE_SELECT;
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
            case TransitMode.Unit_MixAddMulti:
            case TransitMode.Unit_SellAddMulti:
			case TransitMode.Unit_PvPAddMulti:
                if (select)
                    seType = AudioManager.SE_Type.SE_TAB_CHOICE;
                else
                    seType = AudioManager.SE_Type.SE_TAB_CHOICE;
                break;
            default:
                break;
        }
        AudioManager.instance.SE_UI_play(seType, ExternalData.instance.getSEVolume);
    }

    /// <summary>
    /// Grays and blocks the currently shown unit after a fill, including the max-ability effect and
    /// very icon, using the stored charaData.
    /// </summary>
    public void ForceGrayout()
    {
        Unit unit = ExternalData.instance.GetUnit(this.charaData.chara_id, GameConfig.BattleMode.Normal);
        SetDisableColor(true);
        isSelectable = false;
        SetAbilityMaxEffect(unit, this.charaData.ability_count, false, this.charaData);
        SetVeryIconColor(false);
    }

    /// <summary>
    /// Disables the box collider through SetBoxCollider, so the icon stops taking touches.
    /// </summary>
    public void ForceEnableCollider()
    {
        SetBoxCollider(false);
    }

    void Update()
    {
        // Fires LongPress once after the press has lasted longDuration: the flag is cleared first,
        // so a held press does not repeat it.
        if (unitTapFlg && Time.realtimeSinceStartup - unitLastTap > longTapDuration)
        {
            // ロングタップ処理
            unitTapFlg = false;
            LongPress();
        }
    }

    /// <summary>
    /// ロングタップ時の挙動定義
    /// </summary>
    protected void LongPress()
    {
        // Nothing opens when long press is disabled for this fill, during the tutorial, or for an
        // empty slot.
        if (!isLongPress ||
            ed.isNowTutorialPlay ||
            charaData == null ||
            charaData.chara_id == 0 )
        {
            return;
        }
        
        // 覚醒シーンでは、覚醒前情報を見せる挙動になるため分岐
        if (sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneEvolve))
        {
            // プレイヤー所持の詳細表示
            if (ed.GetPlayerCharaData(charaNo) != null)
            {
                // In the evolve scene an owned chara is looked up by charaNo and anything else by
                // the unit id, before the unit detail scene loads.
                ed.SetAfterAwakeCharaData(charaNo);
            }
            else
            {
                ed.SetAfterAwakeCharaData(this.id);
            }
            AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
            sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
        }
        // プレイヤー所持の詳細表示　※プレゼント画面からの制限(ボタン表示を消す都合上)
        else if (charaNo > 0 && !isFriend )
        {
            // Owned charas open their player data. If that lookup returns null, the long press
            // does nothing and no scene loads.
            if (ed.GetPlayerCharaData(charaNo) != null)
            {
                ed.SetLongPressCharaDataDetail(ed.GetPlayerCharaData(charaNo));
                AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
                sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
            }
        }
        // 外部ユニット詳細表示
        else
        {
            // Friend or external units open the detail with the data stored on the icon.
            ed.SetLongPressCharaDataDetail(charaData);
            AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
            sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status);
        }
    }

    /// <summary>
    /// Any drag cancels a pending long tap before the drag is forwarded to the scroller.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        unitLastTap = 0;
        unitTapFlg = false;

        if (scroller != null)
            scroller.OnDrag(delta);
    }

    public void OnPress(bool isDown)
    {
        if (scroller != null)
        {
            scroller.OnPress(isDown);
        }
    }

    /// <summary>
    /// In change-position modes, pressing a shown unit (charaNo above 0) raises the parent panel
    /// depth by one and registers the icon as the drag source. This happens only when it is not
    /// already the drag source, long press is off and the slot is not a friend's. In every other
    /// mode the press starts the long-tap timer that Update checks.
    /// </summary>
    public override void OnPressEvent()
    {
        switch ((TransitMode)ed.transitParam.to)
        {
            case TransitMode.Location_Top_ChangePosition:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
            case TransitMode.League_ChangeTeamPosition:
            case TransitMode.League_ChangeTeamPositionLocked:
                if (!isLongPress && !isFriend)
                {
                    if (!ed.IsDragPosition(this))
                    {
                        if (charaNo > 0)
                        {
                            UIPanel panel = GetComponentInParent<UIPanel>();
                            if (panel != null)
                            {
                                // OnRelease lowers the depth by one again, so the two must stay
                                // paired.
                                panel.depth += 1;
                            }
                            ed.AddSelectUnitIconBases(this);
                        }
                    }
                }
                break;
            case TransitMode.Arena_Location_Top_ChangePosition:
                if (!isLongPress && !isFriend)
                {
                    if (!ed.IsDragPosition(this))
                    {
                        if (charaNo > 0)
                        {
                            UIPanel panel = GetComponentInParent<UIPanel>();
                            if (panel != null)
                            {
                                panel.depth += 1;
                            }
                            ed.AddSelectUnitIconBases(this);
                        }
                    }
                }
                break;
            case TransitMode.Tower_ChangeTeamPosition:
                if (!isLongPress && !isFriend)
                {
                    if (!ed.IsDragPosition(this))
                    {
                        if (charaNo > 0)
                        {
                            UIPanel panel = GetComponentInParent<UIPanel>();
                            if (panel != null)
                            {
                                panel.depth += 1;
                            }
                            ed.AddSelectUnitIconBases(this);
                        }
                    }
                }
                break;

            default:
                unitLastTap = Time.realtimeSinceStartup;
                unitTapFlg = true;
                break;
        }
    }

    /// <summary>
    /// Ends a press. Icons without long press resolve a drag: two or more registered icons are
    /// turned into a swap, otherwise the selection is dropped and the icon snaps back. Icons with
    /// long press just clear the selection. An exception thrown inside is caught and ignored.
    /// </summary>
    public override void OnRelease()
    {
        try
        {
            unitLastTap = 0;
            unitTapFlg = false;

            if (!isLongPress) {
                if (ed.IsDragPosition(this)) {
                    UIPanel panel = GetComponentInParent<UIPanel>();
                    if (panel != null) {
                        panel.depth -= 1;
                    }
                    // More than one entry means a drop target was registered by OnTriggerEnter
                    // beside this drag source.
                    if (ed.GetSelectUnitIconBases.Count > 1) {
                        ed.ClearAllSelectCharaData();
                        bool isCanChange = true;
                        foreach (UnitIconBase unitBase in ed.GetSelectUnitIconBases) {
                            int _1base_index = 0;
                            // Each icon's slot index comes from its GameObject name; icons whose
                            // name does not parse are not added to the selection data.
                            if (Int32.TryParse(unitBase.name, out _1base_index)) {
                                ed.AddSelectCharaData(unitBase.id, unitBase.charaType, unitBase.charaNo, _1base_index);
                            }

                            // A single icon without isChangePosition cancels the whole swap; the
                            // positions are still reset to zero.
                            if (!unitBase.isChangePosition) {
                                isCanChange = false;
                            }
                            unitBase.transform.localPosition = Vector3.zero;
                        }
                        if (isCanChange) {
                            var managerPageBase = sm.GetNowSceneCache();
                            
                            if (sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneLocation)) {
                                // Moving the leader onto an empty slot is refused: if the first
                                // selected chara is the leader and the second has no chara_no, the
                                // swap is cancelled with the cancel sound.
                                if (ed.IsLeaderChara(ed.selectCharaList[0].chara_no) == true &&
                                    ed.selectCharaList[1].chara_no < 1) {
                                    ed.ClearSelectUnitIconBases();
                                    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume);
                                    return;
                                }
                                
								// 入れ替え
                                ed.ChangeMissionTeamLocation();
                                // After the location swap, the deck display is refreshed and the
                                // connect-skill animation is flagged and played.
                                managerPageBase.locationPageManager.SetDeckMemberSingle(true);
                                AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
                                ed.isMemberChangeConnectSkillAnimFlag = true;
                                cm.PlayConnectSkillAnimMissionTeam();
                            } else if (sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneArena)) {
                                if (ed.IsPvPLeaderChara(ed.selectCharaList[0].chara_no) == true &&
                                    ed.selectCharaList[1].chara_no < 1) {
                                    ed.ClearSelectUnitIconBases();
                                    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume);
                                    return;
                                }
								// 入れ替え
                                ed.ChangePvPTeamLocation();
                                managerPageBase.arenaPageManager.SetDeckMemberSingle();
                                AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
                                ed.isMemberChangeConnectSkillAnimFlag = true;
                                cm.PlayConnectSkillAnimPvPTeam();
                            } else if (sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneTower)) {
                                ed.ChangeTowerTeamLocation();
                                managerPageBase.towerPageManager.ResetAllItems();
                                AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
                                ed.isMemberChangeConnectSkillAnimFlag = true;
                                cm.PlayConnectSkillAnimSRoadTeam();
                            } else if(sm.nowScene.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneLeague)) {
                                if (ed.IsLeagueLeaderChara(ed.selectCharaList[0].chara_no) == true && ed.selectCharaList[1].chara_no < 1) {
                                    ed.ClearSelectUnitIconBases();
                                    AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume);
                                    return;
                                }
								// 入れ替え
                                ed.ChangeLeagueTeamLocation();
                                managerPageBase.leaguePageManager.ResetAllItems();
                                AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
                                ed.isMemberChangeConnectSkillAnimFlag = true;
                                cm.PlayConnectSkillAnimRtPvPTeam();
                            }
                            // Marks the team as changed and empties the drag list for every scene
                            // branch above.
                            ed.isMemberChange = true;
                            ed.ClearSelectUnitIconBases();
                        } else {
                            ed.ClearSelectUnitIconBases();
                            AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume);
                        }
                    }
                    else {
                        // A lone drag source had no target: the selection is cleared and the icon
                        // returns to its slot position with the cancel sound.
                        ed.ClearSelectUnitIconBases();
                        ed.ClearAllSelectCharaData();
                        transform.localPosition = Vector3.zero;
                        AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume);
                    }
                }
                else {
                    // Drag state is cleared on any release where the icon is not the drag source,
                    // whatever the count.
                    ed.ClearSelectUnitIconBases();
                    ed.ClearAllSelectCharaData();
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Adds an icon this one touches as the drop target. The list keeps at most the source plus one
    /// target: when two entries exist, the last is replaced by the newest icon. The drag source
    /// itself is never added.
    /// </summary>
    void OnTriggerEnter(Collider _collision)
    {
        UnitIconBase unitIconBase = _collision.GetComponent<UnitIconBase>();

        if (unitIconBase != null)
        {
            if (ed.IsDragPosition(unitIconBase))
            {
                return;
            }

            if (ed.GetSelectUnitIconBases.Count < 2)
            {
                ed.AddSelectUnitIconBases(unitIconBase);
            }
            else
            {
                ed.ClearLastSelectUnitIconBase();
                ed.AddSelectUnitIconBases(unitIconBase);
            }
        }
    }

    /// <summary>
    /// Counterpart of OnTriggerEnter, removing the target when the dragged icon leaves it.
    /// </summary>
    void OnTriggerExit(Collider _collision)
    {
        UnitIconBase unitIconBase = _collision.GetComponent<UnitIconBase>();

        if (unitIconBase != null)
        {
            // The entry is only removed while a target exists (count above 1), so leaving a
            // collider never drops the drag source, and only when the icon left is that target:
            // leaving a place passed over on the way keeps the newer one that replaced it.
            if (ed.GetSelectUnitIconBases.Count > 1 && ed.GetSelectUnitIconBases[ed.GetSelectUnitIconBases.Count - 1] == unitIconBase)
            {
                ed.ClearLastSelectUnitIconBase();
            }
        }
    }
    #endregion
}
