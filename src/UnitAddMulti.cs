/*
 * Builds and refreshes the five slot icons of a multi-play team screen, then totals the HP and
 * cost of the placed units into labels. SetState creates an icon base with a child texture only
 * for slots the list does not cover yet, so repeated calls reuse the same icons. It then fills
 * each slot from the ExternalData singleton's selection whose location_id equals the slot index
 * plus one, or shows the empty multi icon. The commit and clear handlers play a sound and delegate
 * to the UIManager singleton, and clear passes SetState as the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// マルチ編成画面 ユニットアイコン設定
public class UnitAddMulti : MonoBehaviour
{

    public const Single UNIT_ICON_BASE_POSITION_MERGIN = 100f;

    // インスペクタ参照用
    public GameObject unitIconBasePrefab;

    public GameObject unitIconTexturePrefab;

    public Transform units;

    public CommonButtonSetting clearButton;

    public UILabel TotalCostMax;
    public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();
    public UILabel TotalHPLabel;

    // ユニットアイコンの状態設定
    public void SetState()
    {
        // Slots are created only for indexes the list does not reach yet, so after the first call
        // this loop adds nothing; GameConfig.LocationPosition must hold at least five entries.
        for (Int32 index = 0; index < 5; index++)
        {
            if (iconBaseList.Count <= index)
            {
                GameObject gameObject = Instantiate(unitIconBasePrefab);
                Transform transform = gameObject.transform;
                // The parent is set before localPosition, so the x offset is relative to the units
                // container.
                transform.parent = this.units;
                transform.localPosition = new Vector3(GameConfig.LocationPosition[index], 0f, 0f);
                transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                UnitIconBase component = gameObject.GetComponent<UnitIconBase>();

                GameObject gameObject2 = Instantiate(this.unitIconTexturePrefab);
                Transform transform2 = gameObject2.transform;
                transform2.parent = transform;
                transform2.localScale = Vector3.one;
                transform2.localPosition = Vector3.zero;
                component.iconTexture = gameObject2.GetComponent<UITexture>();
                // Each slot object is named by its index, "0" to "4".
                component.name = index.ToString();
                this.iconBaseList.Add(component);
            }
        }
        

        Int32 num = 0; // HP
        Int32 num2 = 0; // Cost
        Int32 num3 = 0; // 運

        // location_id is one-based, so slot 0 shows the selection with location_id 1.
        for (Int32 _index = 0; _index < 5; _index++)
        {
            if (ed.selectCharaList.Exists(p => p.location_id == _index + 1))
            {
                this.iconBaseList[_index].EditUnitData(false, false, false, ed.GetPlayerCharaData(ed.selectCharaList.Find(p => p.location_id == _index + 1).chara_no), false);
            }
            else
            {
                this.iconBaseList[_index].AddMultiIcon();
            }

            // Only slots whose charaNo is non-zero add to the HP and cost totals.
            if (iconBaseList[_index].charaNo != 0)
            {
                Unit data = ed.GetUnit(this.iconBaseList[_index].id, GameConfig.BattleMode.Normal);
                
                // HPの算出
                num += data.GetHp(this.iconBaseList[_index].charaData.chara_level);
                num2 += data.GetCostWithAbility(this.iconBaseList[_index].charaData);
                num3 += (Int32)this.iconBaseList[_index].charaData.luck;
            }
        }

        //ボタン活性化
        this.clearButton.ChangeGrayOutMode(this.ed.selectCharaList.Count < 1);

        // マルチ編成 状態マーク
        this.TotalHPLabel.text = num.ToString();

        // マルチ編成 コスト
        UILabel totalCostMax = this.TotalCostMax;
        String format = "{0}/{1}";
        // num4 keeps the summed cost before num2 is reused for the maximum; swapping these two
        // lines would print the maximum on both sides.
        Int32 num4 = num2;
        num2 = (int)this.ed.getMaxTeamCost;
        // For a summed cost of 45 and a team maximum of 60, the label reads "45/60".
        totalCostMax.text = String.Format(format, num4, num2);
    }

    // マルチ編成決定ボタン
    public void OnClickAddMultiCommit()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        this.um.OnClickAddMultiCommit();
    }

    // マルチ編成画面全解除
    public void OnClickAddMultiUnitsClear()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);

        // マルチ編成画面全解除
        um.OnClickAddMultiUnitsClear(SetState);
    }

    #region private function

    // UIManager
    public UIManager um
    {
        get
        {
            // um and ed look up the singleton on every access instead of caching it.
            return SingleObject<UIManager>.instance;
        }
    }

    // ExternalData
    public ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }
    #endregion
}
