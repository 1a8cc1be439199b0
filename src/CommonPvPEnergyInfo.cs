/*
 * Shows PvP energy as a row of lamps plus a recovery countdown. Each frame, Update passes the
 * seconds returned by ed.userInfo.UpdatePvPEnergy() to UpdateStaminaInfo. That method redraws the
 * lamps only when the energy value changes, and hides the countdown at the cap of 3. Start turns
 * every lamp off and hides the panel while PvP is not open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonPvPEnergyInfo : LanguageUtil {

    //Inspectorから設定するやつ
    public GameObject energyParent;
    public UILabel energyDate;
    public List<UISprite>  energys;

    /// @brief PvPエナジーの輝きエフェクト
    public List<UISprite>  energys_aura1;
    public List<UISprite>  energys_aura2;
    public List<UISprite>  energys_aura3;

    /// <summary>
    /// Last drawn energy. Start sets it to 4, so the first update after opening redraws the lamps
    /// for any lower value.
    /// </summary>
    uint prevEnergy;
    string labelText;

    /// @param _time - int
    public void UpdateStaminaInfo(int _time)
    {
        // 解放前はいらない
        if (ed.getOpenPvPId < 1) {
            return;
        }

        uint max = 3;
        uint nowStamina = ed.getPvPStamina;
        //ゲージ制御
        if(prevEnergy != nowStamina){
            for (int i = 0; i < energys.Count; i++) {
                // Lamp i is lit when i is below the energy, so energy 2 lights indices 0 and 1.
                // The three aura lists must be at least as long as energys.
                energys[i].spriteName = (i < nowStamina) ? "pvp_lamp_on" : "pvp_lamp_off";
                
                //PvP エナジーの輝き効果内容の変更
                energys_aura1[i].spriteName = (i < nowStamina) ? "effect_shin" : "none";
                energys_aura2[i].spriteName = (i < nowStamina) ? "reaching_number_bg" : "none";
                energys_aura3[i].spriteName = (i < nowStamina) ? "reaching_number_bg" : "none";
            }
        }
        prevEnergy = nowStamina;
        
        if(nowStamina >= max)
        {
            energyParent.SetActive(false);
        }
        else
        {
            if(energyParent.activeSelf == true)
            {
                // Seconds become mm:ss, so 125 gives 02:05. The text is only refreshed while the
                // parent is already active.
                string restAllMinText = string.Format("{0:00}:{1:00}",_time / 60 % 60,_time % 60);
                energyDate.text = string.Format(labelText,restAllMinText);
            }
            energyParent.SetActive(true);
        }

    }

    void Start () {
        // 解放前はいらない
        if (ed.getOpenPvPId < 1) {
            for(int i = 0; i < energys.Count; i++){
                energys[i].spriteName = "pvp_lamp_off";
                
                //PvP エナジーの輝き効果内容の変更
                energys_aura1[i].spriteName = "none";
                energys_aura2[i].spriteName = "none";
                energys_aura3[i].spriteName = "none";
            }

            energyParent.SetActive(false);
            return;
        }

        this.labelText = this.ed.GetLanguageData("system_627");

        prevEnergy = 4;
    }
	
	void Update () {
        UpdateStaminaInfo(ed.userInfo.UpdatePvPEnergy());
    }
}
