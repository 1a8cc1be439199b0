/*
 * Fills a mission's sub-mission panel. Initialize walks the sub-missions in order and, for each
 * index, writes the name label, recolors the label background, and switches the number lamp
 * sprites on or off by clear state. It also creates or reuses a reward icon under
 * rewardIconParent[index]. Unit rewards (type 1) get a UnitIconBase with a texture child, and
 * other rewards get a PresentIconBase. Cleared rewards also get a stamp sprite. The inspector
 * arrays are indexed by sub-mission position, and the Set methods can later switch one index
 * between its on and off look.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サブミッション報酬共通コンポーネント.
/// </summary>
public class CommonMissionSpacialRewardItems : LanguageUtil {

    #region Inspecter

    /// <summary>
    /// サブミッション報酬ラベル.
    /// </summary>
    public UILabel[] SubMissionLabel;

    /// <summary>
    /// サブミッション報酬番号.
    /// </summary>
    public UISprite[] SubMissionSprite;

    /// <summary>
    /// サブミッション報酬番号の背景.
    /// </summary>
    public UISprite[] SubMissionSpriteBg;

    /// <summary>
    /// サブミッション報酬ラベルの背景.
    /// </summary>
    public UISprite[] SubMissionLabelBg;

    /// <summary>
    /// サブミッション報酬ID.
    /// </summary>
    public UISprite[] SubMissionSpriteID;

    /// <summary>
    /// サブミッション報酬IDの背景.
    /// </summary>
    public UISprite[] SubMissionSpriteIDBg;

    /// <summary>
    /// ユニットアイコンの作成親.
    /// </summary>
    public GameObject unitIconBaseParent;

    /// <summary>
    /// ユニットアイコンのプレハブ.
    /// </summary>
    public GameObject unitIconTexturePrefab;

    /// <summary>
    /// アイテムアイコンのプレハブ.
    /// </summary>
    public GameObject presentItemIconPrefab;

    /// <summary>
    /// クリア済アイテムのスタンプ.
    /// </summary>
    public GameObject rewardItemStampPrefab;

    /// <summary>
    /// アイテムアイコンの作成先.
    /// </summary>
    public Transform[] rewardIconParent;

    #endregion

    #region Field

    /// <summary>
    /// 報酬名の有効色.
    /// </summary>
    [System.NonSerialized]
    public Color enableRewardColor = new Color(201.0f / 255.0f, 57.0f / 255.0f, 24.0f / 255.0f);

    /// <summary>
    /// 報酬名の無効色.
    /// </summary>
    [System.NonSerialized]
    public Color disableRewardColor = new Color(127.5f / 255.0f, 127.5f / 255.0f, 127.5f / 255.0f);

    /// <summary>
    /// 報酬アイコンのオブジェクトリスト.
    /// </summary>
    List<GameObject> rewardItemIcons = new List<GameObject>();

    /// <summary>
    /// 販売アイテムに表記するスタンプのリスト.
    /// </summary>
    List<UISprite> stampSprites = new List<UISprite>();

    /// <summary>
    /// 報酬のリスト.
    /// </summary>
    List<Net.BoxData> boxDataList = new List<Net.BoxData>();

    /// <summary>
    /// サブミッションの進捗.
    /// </summary>
    List<bool> beforeFlags = new List<bool>();

    #endregion

    #region Function

    /// <summary>
    /// ステータス情報の初期化.
    /// </summary>
    public void Initialize(uint _missionId, MissionInfo _missionInfo) {
        // Label, background, number and ID updates are skipped for arrays shorter than the
        // sub-mission count. rewardIconParent has no such check, so it must hold an entry for
        // every sub-mission.
        int subMissionCount = _missionInfo.subMission.Count;
        for(int index = 0; index < subMissionCount; ++index) {
            SubMissionInfo subMission = _missionInfo.subMission[index];
            Net.BoxData subMissionReward = _missionInfo.subMission[index].subMissionReward.GetConvertRewardItem();
            // Clear state comes from ed and drives every on/off choice below.
            bool isCleared = ed.IsSubMissionClear(_missionId, subMission.id);

            if(SubMissionLabel.Length > index) {
                SubMissionLabel[index].text = ed.GetLanguageData(_missionInfo.subMission[index].langSubMissionNameId);
            }
            if(SubMissionLabelBg.Length > index) {
                SetSubMissionEnable(index, isCleared);
            }
            if(SubMissionSprite.Length > index) {
                SetSubMissionSpriteName(index, isCleared);
            }
            if(SubMissionSpriteID.Length > index) {
                SetSubMissionIDEnable(index, isCleared);
            }

            // Type 1 is shown as a unit icon, and any other type goes to the item-icon branch.
            if(subMissionReward.type == 1) {
                UnitIconBase unitIcon = null;
                // A new icon is created only when rewardItemIcons has no entry at this index yet.
                // Otherwise the stored one is fetched and its data rewritten.
                if(rewardItemIcons.Count <= index) {
                    unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBaseParent, rewardIconParent[index]);
                    unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
                } else {
                    unitIcon = rewardItemIcons[index].GetComponent<UnitIconBase>();
                }
                unitIcon.EditUnitData(true, true, false, subMissionReward, false, false, InfiniteScrollItemBase.SortType.None);
                // A unit icon is greyed while not cleared. An item icon in the other branch is
                // instead shown or hidden by clear state.
                unitIcon.SetDisableColor(!isCleared);
                rewardItemIcons.Add(unitIcon.gameObject);
            } else {
                PresentIconBase itemIcon = null;
                if(rewardItemIcons.Count <= index) {
                    itemIcon = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, rewardIconParent[index]);
                } else {
                    itemIcon = rewardItemIcons[index].GetComponent<PresentIconBase>();
                }
                itemIcon.EditItemData(subMissionReward);
                itemIcon.SetActive(isCleared);
                rewardItemIcons.Add(itemIcon.gameObject);
            }

            // Padding with a null slot keeps stampSprites[index] valid whether or not a stamp is
            // ever created for this index.
            if(stampSprites.Count <= index) {
                stampSprites.Add(null);
            }
            if(isCleared) {
                UISprite sprite = stampSprites[index];
                if(sprite == null) {
                    sprite = ResourceManager.CreateObject<UISprite>(rewardItemStampPrefab, rewardIconParent[index]);
                    stampSprites[index] = sprite;
                }
                // Depth 150 and local offset (30, 30) place the stamp up and to the right of the
                // icon's origin.
                sprite.depth = 150;
                sprite.transform.localPosition = new Vector3(30.0f, 30.0f);
            }
            // The icon is read back by index and scaled to three quarters size.
            rewardItemIcons[index].transform.localScale = new Vector3(0.75f, 0.75f);
            // beforeFlags and boxDataList are appended on each call, in sub-mission order.
            beforeFlags.Add(isCleared);
            boxDataList.Add(subMissionReward);
        }
    }

    public UISprite GetSubMissionSprite(int _rewardIdx) {
        return SubMissionSprite[_rewardIdx];
    }

    /// <summary>
    /// 番号表記の有効未設定.
    /// </summary>
    public void SetSubMissionIDEnable(int _rewardIdx, bool _isEnable) {
        // The number is one-based and zero-padded. Index 0 not cleared gives
        // submission_lamp_number01_off, and index 1 cleared gives submission_lamp_number02_on.
        SubMissionSpriteID[_rewardIdx].spriteName = string.Format("submission_lamp_number{0:D2}_{1}", _rewardIdx + 1, (_isEnable == false ? "off" : "on"));
        SubMissionSpriteIDBg[_rewardIdx].spriteName = string.Format("submission_lamp_bg_{0}", (_isEnable == false ? "off" : "on"));
    }

    /// <summary>
    /// 報酬アイコンのの有効未設定.
    /// </summary>
    public void SetSubMissionIconEnable(int _rewardIdx, bool _isEnable) {
        // Only unit reward icons respond. An item reward has no UnitIconBase, so GetComponent
        // returns null and nothing changes.
        UnitIconBase icon = rewardItemIcons[_rewardIdx].GetComponent<UnitIconBase>();
        if(icon != null) {
            icon.SetActive(_isEnable);
        }

    }

    /// <summary>
    /// サブミッションの背景有効未設定.
    /// </summary>
    public void SetSubMissionEnable(int _rewardIdx, bool _isEnable) {
        if(SubMissionLabelBg.Length > _rewardIdx) {
            // disableRewardColor is mid grey, 127.5/255 on each channel. enableRewardColor is 201,
            // 57, 24 over 255.
            SubMissionLabelBg[_rewardIdx].color = (_isEnable == false ? disableRewardColor : enableRewardColor);
        }
    }

    /// <summary>
    /// 報酬番号のスプライト更新.
    /// </summary>
    public void SetSubMissionSpriteName(int _rewardIdx, bool _isEnable) {
        // Uses the same naming scheme as SetSubMissionIDEnable, applied to the number sprite and
        // its background.
        SubMissionSprite[_rewardIdx].spriteName = string.Format("submission_lamp_number{0:D2}_{1}", _rewardIdx + 1, (_isEnable == false ? "off" : "on"));
        SubMissionSpriteBg[_rewardIdx].spriteName = string.Format("submission_lamp_bg_{0}", (_isEnable == false ? "off" : "on"));

    }

    #endregion
}
