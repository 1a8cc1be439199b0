/*
 * Builds and refreshes the six slot icons of a league team screen. SetState creates an icon base
 * with a child texture only for slots the list does not cover yet, placing them by
 * GameConfig.LocationLeaguePosition. It then fills each slot from the ExternalData singleton's
 * selection whose location_id equals the slot index plus one. The button handlers play a sound and
 * delegate to the UIManager singleton, and clear passes SetState as the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// マルチ編成画面 ユニットアイコン設定
public class UnitLeagueAddMulti : MonoBehaviour
{
    public const Single UNIT_ICON_BASE_POSITION_MERGIN = 100f;

    // インスペクタ参照用
    public GameObject unitIconBasePrefab;

    public GameObject unitIconTexturePrefab;

    public Transform units;

    public CommonButtonSetting clearButton;
    public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

    // ユニットアイコンの状態設定
    public void SetState()
    {
        // Later calls skip creation because the list already holds the six slots;
        // LocationLeaguePosition must have at least six entries.
        for (Int32 index = 0; index < 6; index++)
        {
            if (iconBaseList.Count <= index)
            {
                GameObject gameObject = Instantiate(unitIconBasePrefab);
                Transform transform = gameObject.transform;
                transform.parent = units;
                transform.localPosition = new Vector3(GameConfig.LocationLeaguePosition[index], 0f, 0f);
                transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                UnitIconBase component = gameObject.GetComponent<UnitIconBase>();

                GameObject gameObject2 = Instantiate(this.unitIconTexturePrefab);
                Transform transform2 = gameObject2.transform;
                transform2.parent = transform;
                transform2.localScale = Vector3.one;
                transform2.localPosition = Vector3.zero;
                component.iconTexture = gameObject2.GetComponent<UITexture>();
                component.name = index.ToString();
                this.iconBaseList.Add(component);
            }
        }

        for (Int32 _index = 0; _index < 6; _index++)
        {
            Net.CharaData charaData = null;
            // Find returns null when no selection has this location_id, leaving charaData null.
            ExternalData.SelectUICharaData selectUiCharaData = ed.selectCharaList.Find(p => p.location_id == _index + 1);
            if (selectUiCharaData != null) {
                charaData = ed.GetPlayerCharaData(selectUiCharaData.chara_no);
            }

            // Whenever Find matched, Exists is also true, so the branch turns on charaData; a
            // selection whose chara_no yields null player data shows the empty icon.
            if (charaData != null && ed.selectCharaList.Exists(p => p.location_id == _index + 1))
            {
                this.iconBaseList[_index].EditUnitData(false, false, false, charaData, false);
            }
            else
            {
                this.iconBaseList[_index].AddMultiIcon();
            }
        }
    }

    // マルチ編成決定ボタン
    public void OnClickLeagueAddMultiCommit()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        this.um.OnClickLeagueAddMultiCommit();
    }

    // マルチ編成画面全解除
    public void OnClickLeagueAddMultiUnitsClear()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);

        // マルチ編成画面全解除
        um.OnClickAddMultiLeagueUnitsClear(SetState);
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
