/*
 * Implements the button callbacks of a debug screen for adding, editing and registering
 * characters, plus the small page classes that each debug API page switches between. The Max and
 * Minimum handlers write values from charaMaxValue, or fixed floors, into the input fields of
 * dataPageAddCharaParam and dataPageModCharaParam. StatusDisplay then rebuilds the HP, attack and
 * speed labels from those same fields, so handlers that change a stat bonus call it straight after
 * writing. Rarity and attribute filters are bit masks on pageAddChara, flipped with XOR and
 * redrawn on every change. The picture-book handlers turn a tap into a grid slot and keep bookList
 * in step with registList.
 */
using Net;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
    /// <summary>
    /// Rebuilds three "current/max" labels from text fields. Current is the stat at the typed level
    /// plus the typed bonus. Max is the stat at the unit's maximum level plus the number shown in
    /// the bonus max label. Each stat is parsed and written on its own, so a bad bonus entry leaves
    /// only that stat's label unchanged.
    /// </summary>
    public void StatusDisplay()
    {
        uint result1 = 0U;
        // A non-numeric or negative level stops the whole refresh, so none of the three labels are
        // touched.
        if (!uint.TryParse(this.dataPageAddCharaParam.inputLevel.value, out result1))
            return;
        // Level 0 is read as level 1, so typing "0" shows the same figures as typing "1".
        if ((int)result1 == 0)
            result1 = 1U;
        uint result2 = 0U;
        uint result3 = 0U;
        // Example: if GetHp at the typed level is 500, the bonus field holds 20, GetHp at the max
        // level is 900 and the max label reads 50, the label becomes "520/950".
        if (uint.TryParse(this.dataPageAddCharaParam.inputPlus_s.value, out result2) && uint.TryParse(this.dataPageAddCharaParam.inputPlus_sMaxLabel.text, out result3))
            this.dataPageAddCharaParam.charaHpLabel.text = string.Format("{0}/{1}", (object)(this.dataPageAddCharaParam.unit.GetHp(result1) + result2), (object)(this.dataPageAddCharaParam.unit.GetHp(this.dataPageAddCharaParam.unit.GetMaxLevel()) + result3));
        uint result4 = 0U;
        uint result5 = 0U;
        if (uint.TryParse(this.dataPageAddCharaParam.inputPlus_a.value, out result4) && uint.TryParse(this.dataPageAddCharaParam.inputPlus_aMaxLabel.text, out result5))
            this.dataPageAddCharaParam.charaAttackLabel.text = string.Format("{0}/{1}", (object)(this.dataPageAddCharaParam.unit.GetAtk(result1) + result4), (object)(this.dataPageAddCharaParam.unit.GetAtk(this.dataPageAddCharaParam.unit.GetMaxLevel()) + result5));
        uint result6 = 0U;
        uint result7 = 0U;
        // Speed comes last, so returning early here skips nothing but the speed label.
        if (!uint.TryParse(this.dataPageAddCharaParam.inputPlus_sp.value, out result6) || !uint.TryParse(this.dataPageAddCharaParam.inputPlus_spMaxLabel.text, out result7))
            return;
        this.dataPageAddCharaParam.charaSpLabel.text = string.Format("{0}/{1}", (object)(this.dataPageAddCharaParam.unit.GetSpeed(result1) + result6), (object)(this.dataPageAddCharaParam.unit.GetSpeed(this.dataPageAddCharaParam.unit.GetMaxLevel()) + result7));
    }

    /// <summary>
    /// Passing true for SE_OFF skips the select sound; the bulk handlers do this so one press does
    /// not play a sound per field. The level change does not refresh the stat labels here.
    /// </summary>
    public void OnClickAddCharaLevelMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputLevel.value = this.dataPageAddCharaParam.charaMaxValue.chara_level.ToString();
    }

    public void OnClickAddCharaLevelMinimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The level floor is 1, matching the way StatusDisplay treats 0, while the ability, luck
        // and bonus floors are 0.
        this.dataPageAddCharaParam.inputLevel.value = "1";
    }

    public void OnClickAddCharaAbilityMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputAbility.value = this.dataPageAddCharaParam.charaMaxValue.ability_count.ToString();
    }

    public void OnClickAddCharaAbilityMinimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputAbility.value = "0";
    }

    public void OnClickAddCharaLuckMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputLuck.value = this.dataPageAddCharaParam.charaMaxValue.luck.ToString();
    }

    public void OnClickAddCharaLuckMinimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputLuck.value = "0";
    }

    public void OnClickAddCharaPlusS_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // The HP bonus feeds the HP label, so the labels are refreshed right after the field
        // changes.
        this.dataPageAddCharaParam.inputPlus_s.value = this.dataPageAddCharaParam.charaMaxValue.plus_s.ToString();
        this.StatusDisplay();
    }

    public void OnClickAddCharaPlusS_Minimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_s.value = "0";
        this.StatusDisplay();
    }

    public void OnClickAddCharaPlusA_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_a.value = this.dataPageAddCharaParam.charaMaxValue.plus_a.ToString();
        this.StatusDisplay();
    }

    public void OnClickAddCharaPlusA_Minimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_a.value = "0";
        this.StatusDisplay();
    }

    public void OnClickAddCharaPlusD_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Unlike the HP, attack and speed bonuses, this bonus is not part of StatusDisplay, so no
        // refresh follows.
        this.dataPageAddCharaParam.inputPlus_d.value = this.dataPageAddCharaParam.charaMaxValue.plus_d.ToString();
    }

    public void OnClickAddCharaPlusD_Minimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_d.value = "0";
    }

    public void OnClickAddCharaPlusSP_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_sp.value = this.dataPageAddCharaParam.charaMaxValue.plus_sp.ToString();
        this.StatusDisplay();
    }

    public void OnClickAddCharaPlusSP_Minimum(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputPlus_sp.value = "0";
        this.StatusDisplay();
    }

    /// <summary>
    /// Unlike the other Max handlers, this also calls EditUnitData on the unit icon with
    /// addCharaData before refreshing the stat labels.
    /// </summary>
    public void OnClickAddCharaGradeMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputGrade.value = this.dataPageAddCharaParam.charaMaxValue.grade.ToString();
        this.dataPageAddCharaParam.unitIconBase.EditUnitData(this.dataPageAddCharaParam.addCharaData, true);
        this.StatusDisplay();
    }

    /// <summary>
    /// This handler has no SE_OFF switch, always plays the sound, and is not part of the bulk Max
    /// or Minimum handlers.
    /// </summary>
    public void OnClickAddCharaExLimitCount_Max()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputExlimit_count.value = this.dataPageAddCharaParam.charaMaxValue.exlimit_count.ToString();
    }

    /// <summary>
    /// Runs every Max handler silently. Grade and ex-limit count are not included.
    /// </summary>
    public void OnClickAddCharaAllMax()
    {
        // Level is set first so the StatusDisplay calls made by the bonus handlers below already
        // read the maximum level.
        this.OnClickAddCharaLevelMax(true);
        this.OnClickAddCharaAbilityMax(true);
        this.OnClickAddCharaLuckMax(true);
        this.OnClickAddCharaPlusS_Max(true);
        this.OnClickAddCharaPlusA_Max(true);
        this.OnClickAddCharaPlusD_Max(true);
        this.OnClickAddCharaPlusSP_Max(true);
    }

    /// <summary>
    /// Mirrors OnClickAddCharaAllMax with the floor values, again setting level before the bonuses
    /// that refresh the labels.
    /// </summary>
    public void OnClickAddCharaAllMinimum()
    {
        this.OnClickAddCharaLevelMinimum(true);
        this.OnClickAddCharaAbilityMinimum(true);
        this.OnClickAddCharaLuckMinimum(true);
        this.OnClickAddCharaPlusS_Minimum(true);
        this.OnClickAddCharaPlusA_Minimum(true);
        this.OnClickAddCharaPlusD_Minimum(true);
        this.OnClickAddCharaPlusSP_Minimum(true);
    }

    /// <summary>
    /// Toggles the radar chart frame. It uses activeInHierarchy, so a frame hidden only because a
    /// parent is inactive reads as off and gets activated.
    /// </summary>
    public void OnclickRadarChart_ON_OFF()
    {
        if (this.dataPageAddCharaParam.radarChart_Frame.activeInHierarchy)
            this.dataPageAddCharaParam.radarChart_Frame.SetActive(false);
        else
            this.dataPageAddCharaParam.radarChart_Frame.SetActive(true);
    }

    /// <summary>
    /// One button that alternates between bulk maximum and bulk minimum, playing a single sound for
    /// the whole batch.
    /// </summary>
    public void OnclickStatusAllInput()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        switch (this.dataPageAddCharaParam.statusAllInput_Mode)
        {
            // A stored mode of Minimum means the next press applies the maxima.
            // StatusAllInputMode_Minimum then stores Maximum, so the following press falls to the
            // default branch and applies the minima.
            case DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Minimum:
                this.OnClickAddCharaAllMax();
                this.StatusAllInputMode_Minimum();
                break;
            default:
                this.OnClickAddCharaAllMinimum();
                this.StatusAllInputMode_Max();
                break;
        }
    }

    /// <summary>
    /// Called after the maxima are applied. It stores Maximum and sets the button label for the
    /// opposite action, so mode and label stay paired.
    /// </summary>
    public void StatusAllInputMode_Minimum()
    {
        this.dataPageAddCharaParam.statusAllInput_Mode = DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Maximum;
        this.dataPageAddCharaParam.allInputButtonLabel.text = "一括最小";
    }

    /// <summary>
    /// Counterpart called after the minima are applied. It stores Minimum so the next press applies
    /// the maxima again.
    /// </summary>
    public void StatusAllInputMode_Max()
    {
        this.dataPageAddCharaParam.statusAllInput_Mode = DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Minimum;
        this.dataPageAddCharaParam.allInputButtonLabel.text = "一括最大";
    }

    /// <summary>
    /// The six rarity handlers pass 2 through 64, that is 1 &lt;&lt; 1 to 1 &lt;&lt; 6. The bit
    /// number matches the number shown on the button in SetRareMask.
    /// </summary>
    public void SetRareMask1()
    {
        this.SetRareMask(2);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetRareMask2()
    {
        this.SetRareMask(4);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetRareMask3()
    {
        this.SetRareMask(8);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetRareMask4()
    {
        this.SetRareMask(16);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetRareMask5()
    {
        this.SetRareMask(32);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetRareMask6()
    {
        this.SetRareMask(64);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    /// <summary>
    /// Flips one bit of pageAddChara.rareMask and relabels every rarity button. Button i-1 shows
    /// bit i, with a star when set and a dash when clear.
    /// </summary>
    private void SetRareMask(int mask)
    {
        DebugAPIPageManager.PageAddChara pageAddChara = this.pageAddChara;
        // XOR makes each press a toggle: pressing the same button twice restores the earlier mask.
        int num = pageAddChara.rareMask = pageAddChara.rareMask ^ mask;
        // The filter buttons are hidden on the ex-limit page, as Start hides the attribute ones.
        bool active = this.ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara;
        int index = this.dataPageAddCharaParam.rareMask.Length;
        while (0 < index)
        {
            CommonButtonSetting commonButtonSetting = this.dataPageAddCharaParam.rareMask[index - 1];
            // Example: starting from 0, SetRareMask(4) gives num 4. For index 2, 4 & (1 << 2) is
            // nonzero, so the second button reads "★2" and the rest read "- n". The "& 31" keeps
            // the shift count inside an int's 32 bits.
            commonButtonSetting.SetLabelText(string.Format((num & 1 << (index & 31)) != 0 ? "★{0}" : "- {0}", (object)index));
            commonButtonSetting.gameObject.SetActive(active);
            --index;
        }
    }

    /// <summary>
    /// Linear search of ed.tokkouStageInChara for a unit with this id. An empty list returns false.
    /// Both sides are cast to int, which keeps the uint bit pattern, so equal ids still match.
    /// </summary>
    private bool CheckTokkouChara(uint id)
    {
        for (int index = 0; index < this.ed.tokkouStageInChara.Count; ++index)
        {
            if ((int)id == (int)this.ed.tokkouStageInChara[index].unit.id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True for every id while DebugUnitButton_State is on. Otherwise true only for ids that
    /// ed.IsDebugChara rejects.
    /// </summary>
    private bool CheckDebugChara(uint id)
    {
        return this.DebugUnitButton_State || !this.ed.IsDebugChara(id);
    }

    /// <summary>
    /// Like the rarity handlers, these pass 1 &lt;&lt; 1 to 1 &lt;&lt; 5, so attribute button i-1
    /// tracks bit i.
    /// </summary>
    public void SetAtrrMask1()
    {
        this.SetAttrMask(2);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetAtrrMask2()
    {
        this.SetAttrMask(4);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetAtrrMask3()
    {
        this.SetAttrMask(8);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetAtrrMask4()
    {
        this.SetAttrMask(16);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    public void SetAtrrMask5()
    {
        this.SetAttrMask(32);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    /// <summary>
    /// Same toggle-and-redraw scheme as SetRareMask, but a set bit is shown by tinting the button
    /// sprite gray and a clear bit by white.
    /// </summary>
    private void SetAttrMask(int mask)
    {
        DebugAPIPageManager.PageAddChara pageAddChara = this.pageAddChara;
        int num = pageAddChara.attrMask = pageAddChara.attrMask ^ mask;
        bool active = this.ed.transitParam.to != (uint)TransitMode.Debug_AddExLimitChara;
        int index = this.dataPageAddCharaParam.attrMask.Length;
        while (0 < index)
        {
            GameObject gameObject = this.dataPageAddCharaParam.attrMask[index - 1];
            gameObject.GetComponent<UISprite>().color = (num & 1 << (index & 31)) != 0 ? Color.gray : Color.white;
            gameObject.gameObject.SetActive(active);
            --index;
        }
    }

    /// <summary>
    /// Flips statusMode and flags updateState. base.Update() calls ManagerPageBase's Update
    /// directly, bypassing any Update override in this class.
    /// </summary>
    public void OnClickStatusChangeButton()
    {
        this.dataPageAddCharaParam.statusMode = !this.dataPageAddCharaParam.statusMode;
        this.dataPageAddCharaParam.updateState = true;
        base.Update();
    }

    /// <summary>
    /// Clears every attribute bit and whitens every button. Unlike SetAttrMask, it does not change
    /// whether the buttons are active.
    /// </summary>
    public void OnClickAttrResetButton()
    {
        for (int index = 0; index < this.dataPageAddCharaParam.attrMask.Length; ++index)
            this.dataPageAddCharaParam.attrMask[index].GetComponent<UISprite>().color = Color.white;
        this.pageAddChara.attrMask = 0;
    }

    /// <summary>
    /// These four handlers only set the left and right auto-select flags; they play no sound and
    /// refresh nothing.
    /// </summary>
    public void OnClickAutoCharaSelectRightOff()
    {
        this.dataPageAddCharaParam.autoRightButtonState = false;
    }

    public void OnClickAutoCharaSelectRightOn()
    {
        this.dataPageAddCharaParam.autoRightButtonState = true;
    }

    public void OnClickAutoCharaSelectLeftOff()
    {
        this.dataPageAddCharaParam.autoLeftButtonState = false;
    }

    public void OnClickAutoCharaSelectLeftOn()
    {
        this.dataPageAddCharaParam.autoLeftButtonState = true;
    }

    public void OnClickCharaNameInitialization()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageAddCharaParam.inputCharaName.value = string.Empty;
    }

    /// <summary>
    /// An empty, null or "0" voice name counts as no voice. In that case neither the click sound
    /// nor a voice plays.
    /// </summary>
    public void OnClickPlaySkillVoiceButton()
    {
        if (string.IsNullOrEmpty(this.dataPageAddCharaParam.unit.skillVoice) || this.dataPageAddCharaParam.unit.skillVoice == "0")
            return;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        SingleObject<AudioManager>.instance.VoicePlay(this.dataPageAddCharaParam.unit.skillVoice, this.ed.getVoiceVolume, false);
    }

    public void OnClickPlaySSkillVoiceButton()
    {
        if (string.IsNullOrEmpty(this.dataPageAddCharaParam.unit.sSkillVoice) || this.dataPageAddCharaParam.unit.sSkillVoice == "0")
            return;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        SingleObject<AudioManager>.instance.VoicePlay(this.dataPageAddCharaParam.unit.sSkillVoice, this.ed.getVoiceVolume, false);
    }

    /// <summary>
    /// A skill id of 0 counts as no skill, so nothing happens.
    /// </summary>
    public void OnClickSkillViewerButton()
    {
        if (this.dataPageAddCharaParam.unit.skillId < 1U)
            return;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        SingleObject<WebViewManager>.instance.wvpm.wcd.ResetWebviewType();
        // The unit and viewer mode are stored on ed before the scene load starts, so they are
        // already set when SceneSkillViewer loads.
        this.ed.skillViewerUnitData = this.dataPageAddCharaParam.unit;
        this.ed.skillViewerMode = TransitMode.SkillViewer_PageSkillView;
        this.sm.LoadScene(SceneList.SceneSkillViewer, TransitMode.SkillViewer_PageSkillView, false, false, null);
    }

    public void OnClickSSkillViewerButton()
    {
        // Same zero check as the skill button, but the viewer start is handed to UIManager instead
        // of loading a scene here.
        if (this.dataPageAddCharaParam.unit.sSkillId < 1U)
            return;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        SingleObject<UIManager>.instance.OnClickStartSSkillViewer(this.dataPageAddCharaParam.unit);
    }

    /// <summary>
    /// Toggles picture-book registration for the icon under the pointer on a 5 by 5 grid. It works
    /// out column and row from the pointer position in the panel's local space, adds the page
    /// offset iconNo, and keeps registList, bookList and the icon tint in step.
    /// </summary>
    public void OnClickIconPanel()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = 1f;
        // z is set to 1 before ScreenToWorldPoint because a perspective camera needs a distance
        // from the camera to place the screen point.
        Vector3 position = Camera.main.ScreenToWorldPoint(mousePosition);
        Vector3 vector3 = this.dataPageModBookParam.unitIconPanel.transform.InverseTransformPoint(position);
        // The local x runs from minus half-width to plus half-width, so adding half the width
        // gives a distance from the left edge. Example: width 500 and x of -200 give (250 - 200) /
        // 100 = column 0. Rows count down from the top, so y is subtracted. With height 500, y of
        // 0 gives (250 - 0) / 100 = row 2, and index1 becomes 2 * 5 + 0 = 10.
        int num1 = (int)(this.dataPageModBookParam.unitIconPanelCollider.size.x / 2f + vector3.x) / (int)(this.dataPageModBookParam.unitIconPanelCollider.size.x / 5f);
        int num2 = (int)(this.dataPageModBookParam.unitIconPanelCollider.size.y / 2f - vector3.y) / (int)(this.dataPageModBookParam.unitIconPanelCollider.size.y / 5f);
        int index1 = num2 * 5 + num1;
        int index2 = index1 + this.dataPageModBookParam.iconNo;
        // Taps past the end of the list are ignored, as are entries whose first registList flag is
        // set; those entries cannot be toggled from here.
        if (index2 >= this.dataPageModBookParam.registList.Count || this.dataPageModBookParam.registList[index2][0])
            return;
        // The second registList flag holds the chosen state, flipped on every accepted tap.
        bool flag = !this.dataPageModBookParam.registList[index2][1];
        this.dataPageModBookParam.registList[index2][1] = flag;
        uint id = this.dataPageModBookParam.units[index2].id;
        string key = id.ToString();
        // A newly chosen unit is added under its id string with a value of 1. The ternary here
        // only runs when flag is true, so it always yields 1. Unchoosing removes the key if it is
        // present.
        if (flag)
            this.bookList.Add(key, new CharaBookData(id, (byte) (!flag ? 0 : 1)));
        else if (this.bookList.ContainsKey(key))
            this.bookList.Remove(key);
        // The tint uses index1, the slot on the visible page, while the data uses index2, the
        // position in the full list.
        this.dataPageModBookParam.unitIconBase[index1].SetDisableColor(!flag);
    }

    /// <summary>
    /// bookList is emptied before the dialog opens, so answering No also leaves it empty. Yes fills
    /// it with every album unit at value 1 and then runs OnClickModBookOk before closing the
    /// dialog.
    /// </summary>
    public void OnClickCharaSelectAll()
    {
        this.bookList.Clear();
        this.cm.OpenCommonDialog(CommonManager.CommonDialogType.DebugPuctureBookAddAll, (System.Action<System.Action>) (closeDialogYes =>
        {
            foreach (Unit unit in this.ed.albumUnits.Values)
            {
                uint id = unit.id;
                string key = id.ToString();
                this.bookList.Add(key, new CharaBookData(id, (byte) 1));
            }
            this.OnClickModBookOk();
            closeDialogYes.Invoke();
        }), (System.Action<System.Action>) (closeDialogNo => closeDialogNo.Invoke()));
    }

    /// <summary>
    /// Moves back one page of iconMax icons. Going below 0 wraps to the start of the last page.
    /// Example: 53 units with iconMax 25 wrap to 53 / 25 * 25 = 50.
    /// </summary>
    public void OnClickModBookSelectLeft()
    {
        this.dataPageModBookParam.iconNo -= this.dataPageModBookParam.iconMax;
        if (this.dataPageModBookParam.iconNo < 0)
            this.dataPageModBookParam.iconNo = this.dataPageModBookParam.units.Count / this.dataPageModBookParam.iconMax * this.dataPageModBookParam.iconMax;
        this.dataPageModBookParam.setPage(this.dataPageModBookParam.iconNo);
    }

    /// <summary>
    /// Moves forward one page and wraps to 0 once the offset passes the unit count. Example: 53
    /// units, offset 50 + 25 = 75, which wraps to 0.
    /// </summary>
    public void OnClickModBookSelectRight()
    {
        this.dataPageModBookParam.iconNo += this.dataPageModBookParam.iconMax;
        if (this.dataPageModBookParam.iconNo > this.dataPageModBookParam.units.Count)
            this.dataPageModBookParam.iconNo = 0;
        this.dataPageModBookParam.setPage(this.dataPageModBookParam.iconNo);
    }

    /// <summary>
    /// Steps to the previous character. Going below 0 wraps to the last index, and setChara loads
    /// the chosen unit.
    /// </summary>
    public void OnClickModCharaSelectLeft()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        --this.dataPageModCharaParam.nowNo;
        if (this.dataPageModCharaParam.nowNo < 0)
            this.dataPageModCharaParam.nowNo = this.dataPageModCharaParam.units.Count - 1;
        this.dataPageModCharaParam.setChara(this.dataPageModCharaParam.nowNo);
    }

    /// <summary>
    /// Steps to the next character, wrapping from the last index back to 0.
    /// </summary>
    public void OnClickModCharaSelectRight()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        ++this.dataPageModCharaParam.nowNo;
        if (this.dataPageModCharaParam.nowNo > this.dataPageModCharaParam.units.Count - 1)
            this.dataPageModCharaParam.nowNo = 0;
        this.dataPageModCharaParam.setChara(this.dataPageModCharaParam.nowNo);
    }

    public void OnClickModCharaLevelMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputLevel.value = this.dataPageModCharaParam.charaMaxValue.chara_level.ToString();
    }

    public void OnClickModCharaAbilityMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputAbility.value = this.dataPageModCharaParam.charaMaxValue.ability_count.ToString();
    }

    public void OnClickModCharaLuckMax(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputLuck.value = this.dataPageModCharaParam.charaMaxValue.luck.ToString();
    }

    public void OnClickModCharaPlusS_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputPlus_s.value = this.dataPageModCharaParam.charaMaxValue.plus_s.ToString();
    }

    public void OnClickModCharaPlusA_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputPlus_a.value = this.dataPageModCharaParam.charaMaxValue.plus_a.ToString();
    }

    public void OnClickModCharaPlusD_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputPlus_d.value = this.dataPageModCharaParam.charaMaxValue.plus_d.ToString();
    }

    public void OnClickModCharaPlusSP_Max(bool SE_OFF = false)
    {
        if (SE_OFF)
            ;
        else
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.dataPageModCharaParam.inputPlus_sp.value = this.dataPageModCharaParam.charaMaxValue.plus_sp.ToString();
    }

    /// <summary>
    /// Plays one sound, then fills every edit field with its maximum silently. No label refresh
    /// follows here, unlike the add page's bonus handlers.
    /// </summary>
    public void OnClickModCharaAllMax()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.OnClickModCharaLevelMax(true);
        this.OnClickModCharaAbilityMax(true);
        this.OnClickModCharaLuckMax(true);
        this.OnClickModCharaPlusS_Max(true);
        this.OnClickModCharaPlusA_Max(true);
        this.OnClickModCharaPlusD_Max(true);
        this.OnClickModCharaPlusSP_Max(true);
    }

    /// <summary>
    /// Edit-page counterpart of OnClickStatusChangeButton. It flips the mode, flags an update and
    /// calls ManagerPageBase's Update at once.
    /// </summary>
    public void OnClickModeStatusChangeButton()
    {
        this.dataPageModCharaParam.modeStatusMode = !this.dataPageModCharaParam.modeStatusMode;
        this.dataPageModCharaParam.modeUpdateState = true;
        base.Update();
    }

    /// <summary>
    /// [System.Serializable] lets Unity serialize this holder when it sits in a serialized field,
    /// so the list reference can be set in the editor.
    /// </summary>
    [System.Serializable]
    public class DataPageDebugBeginnerArchivementMenu
    {
        public InfiniteScrollDebugBeginnerArchivementList list;
    }

    [System.Serializable]
    public class DataPageDebugGashaMenu
    {
        public InfiniteScrollDebugCharaList list;
    }

    /// <summary>
    /// Each page class below claims exactly one TransitMode through isOnTransitMode. This one only
    /// forwards its lifecycle calls to PageBase.
    /// </summary>
    private class APITopPage : PageBase
    {
        public APITopPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_APITop == transitMode;
        }
    }

    private class BannerAPIPage : PageBase
    {
        public BannerAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Left empty, so PageBase.End is not run when this page closes.
        /// </summary>
        public override void End()
        {
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_BannerAPI == transitMode;
        }
    }

    private class BeginnerArchivementAPIPage : PageBase
    {
        public BeginnerArchivementAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        /// <summary>
        /// Reads the menu data through dapim on every access rather than caching it.
        /// </summary>
        private DebugAPIPageManager.DataPageDebugBeginnerArchivementMenu pageUnitMenu
        {
            get
            {
                return this.dapim.dataPageDebugBeginnerArchivementMenu;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Only hides the scroll bar; PageBase.End is not called.
        /// </summary>
        public override void End()
        {
            this.pageUnitMenu.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();
            // The list is rebuilt only on the update where the page has just turned on, not on
            // every update.
            if (!this.isOnChanged || !this.isOn)
                return;
            // Scrolling is disabled while ed.isTutorialOpen is true. The list is then refilled
            // from the player's beginner achievement list and scrolled back to the top.
            this.pageUnitMenu.list.table.SetMoving(!this.mpb.ed.isTutorialOpen);
            this.pageUnitMenu.list.Initialize(this.mpb.ed.playerParamInfo.getBeginnerArchivementList);
            this.pageUnitMenu.list.SetActiveScrollBar(true);
            this.pageUnitMenu.list.ResetScrollPosition();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_BeginnerAchievementUpdate == transitMode;
        }

        /// <summary>
        /// Opens this page by asking the owning manager to switch to its TransitMode.
        /// </summary>
        public void Open()
        {
            this.mpb.TransitPage(TransitMode.Debug_BeginnerAchievementUpdate);
        }
    }

    private class CharaAPIPage : PageBase
    {
        public CharaAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_CharaAPI == transitMode;
        }
    }

    private class FriendAPIPage : PageBase
    {
        public FriendAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_FriendAPI == transitMode;
        }
    }

    private class GashaAPIPage : PageBase
    {
        public GashaAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        private DebugAPIPageManager.DataPageDebugGashaMenu pageUnitMenu
        {
            get
            {
                return this.dapim.dataPageDebugGashaMenu;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Hides the scroll bar without calling PageBase.End, like the achievement page.
        /// </summary>
        public override void End()
        {
            this.pageUnitMenu.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();
            // Unlike the achievement page, the list is not re-initialized here. Turning the page
            // on only shows the scroll bar and resets the scroll position.
            if (!this.isOnChanged || !this.isOn)
                return;
            this.pageUnitMenu.list.SetActiveScrollBar(true);
            this.pageUnitMenu.list.ResetScrollPosition();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_GashaAPI == transitMode;
        }
    }

    private class MissionAPIPage : PageBase
    {
        public MissionAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_MissionAPI == transitMode;
        }
    }

    private class NinkaiAPIPage : PageBase
    {
        public NinkaiAPIPage(ManagerPageBase mpb, Transform root)
          : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Left empty like BannerAPIPage.End, so PageBase.End is skipped for this page too.
        /// </summary>
        public override void End()
        {
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_NinkaiAPI == transitMode;
        }
    }
}
