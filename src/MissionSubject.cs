/*
 * Fills the header for a selected mission. The category picks which of seven variant objects is
 * active, and each variant's optional stage and mission labels are written. A callback, when
 * given, shows the sub-mission detail button and is kept for OnClickSubMissionDetail to invoke.
 * Passing null hides the button and clears the stored callback.
 */
using System;
using CYSAREX;
using UnityEngine;

public class MissionSubject : LanguageUtil
{
    [Serializable]
    public class Param
    {
        public UILabel stage;

        public UILabel mission;
    }

    public GameObject storyMissionObject;

    public GameObject hardMissionObject;

    public GameObject eventMissionObject;

    public GameObject trialMissionObject;

    public GameObject towerMissionObject;

    public GameObject subMissionDetailButton;

    public GameObject sideStoryMissionObject;

    public GameObject sideHardMissionObject;

    public Param storyMissionParam;

    public Param hardMissionParam;

    public Param eventMissionParam;

    public Param trialMissionParam;

    public Param towerMissionParam;

    public Param sideStoryMissionParam;

    public Param sideHardMissionParam;

    public Action callback;

    public void SetMissionData(SelectMissionData _selectMissionData, Action _callback = null)
    {
        // Category codes map as 0 story, 1 event, 2 hard, 3 tower, 4 trial, 7 side story and 8
        // side hard; any other code leaves every variant hidden.
        this.storyMissionObject.SetActive((_selectMissionData.category == 0));
        this.hardMissionObject.SetActive((_selectMissionData.category == 2));
        this.eventMissionObject.SetActive((_selectMissionData.category == 1));
        this.trialMissionObject.SetActive((_selectMissionData.category == 4));
        this.towerMissionObject.SetActive((_selectMissionData.category == 3));
        this.sideStoryMissionObject.SetActive((_selectMissionData.category == 7));
        this.sideHardMissionObject.SetActive((_selectMissionData.category == 8));
        this.subMissionDetailButton.SetActive(_callback != null);
        MissionInfo missionInfo = ed.GetMissionInfo((uint)_selectMissionData.mission_id);
        // Shared stage text; for example, stage public id 3 and mission public id 12 give "STAGE
        // 03-12".
        string text = string.Format("STAGE {0:D2}-{1:D2}", _selectMissionData.stage_public_id, missionInfo.publicID);
        // Each label is optional; the UnityEngine.Object bool check skips labels that are
        // unassigned or destroyed.
        if (this.storyMissionParam.stage)
        {
            this.storyMissionParam.stage.text = text;
        }
        if (this.storyMissionParam.mission)
        {
            this.storyMissionParam.mission.text = _selectMissionData.name;
        }
        if (this.hardMissionParam.stage)
        {
            this.hardMissionParam.stage.text = text;
        }
        if (this.hardMissionParam.mission)
        {
            this.hardMissionParam.mission.text = _selectMissionData.name;
        }
        if (this.eventMissionParam.stage)
        {
            this.eventMissionParam.stage.text = text;
        }
        if (this.eventMissionParam.mission)
        {
            // Event and trial labels show the localized mission title rather than the name from
            // the selection data, and tower shows a fixed language string.
            MissionInfo missionInfo2 = this.ed.GetMissionInfo((uint)_selectMissionData.mission_id);
            this.eventMissionParam.mission.text = this.ed.GetLanguageData(missionInfo2.langMissionTitleId);
        }
        if (this.trialMissionParam.stage)
        {
            this.trialMissionParam.stage.text = text;
        }
        if (this.trialMissionParam.mission)
        {
            MissionInfo missionInfo3 = this.ed.GetMissionInfo((uint)_selectMissionData.mission_id);
            this.trialMissionParam.mission.text = this.ed.GetLanguageData(missionInfo3.langMissionTitleId);
        }
        if (this.towerMissionParam.stage)
        {
            this.towerMissionParam.stage.text = text;
        }
        if (this.towerMissionParam.mission)
        {
            this.towerMissionParam.mission.text = this.ed.GetLanguageData("common_name_561");
        }
        if (this.sideStoryMissionParam.stage)
        {
            // text is overwritten with the chapter form, e.g. "CHAPTER 5". The side-hard stage
            // label below gets this form only if this side-story label is assigned; otherwise it
            // keeps the STAGE form.
            text = string.Format("CHAPTER {0}", missionInfo.publicID);
            this.sideStoryMissionParam.stage.text = text;
        }
        if (this.sideStoryMissionParam.mission)
        {
            this.sideStoryMissionParam.mission.text = _selectMissionData.name;
        }
        if (this.sideHardMissionParam.stage)
        {
            this.sideHardMissionParam.stage.text = text;
        }
        if (this.sideHardMissionParam.mission)
        {
            this.sideHardMissionParam.mission.text = _selectMissionData.name;
        }
        this.callback = _callback;
    }

    /// <summary>
    /// Handler for the detail button; it does nothing when the last SetMissionData call passed no
    /// callback.
    /// </summary>
    public void OnClickSubMissionDetail()
    {
        if (this.callback != null)
        {
            this.callback();
        }
    }
}
