/*
 * Drives the stamina bar, the current/max label and the recovery countdown. Update compares the
 * cached stamina with the u_status values and rebuilds the recovery base time when they differ. It
 * calls UpdateStaminaInfo about once a second, or whenever stamina or the remaining time changes.
 * StartStaminaAnime spawns an effect clone and runs a coroutine that slides the bar from the old
 * stamina to the new. While it runs, animationFlag makes UpdateStaminaBar leave the bar alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
///  スタミナ情報の表示
///  @param float barSpeed　ゲージが変動する速さ
///  @param uint currentStamina 処理の最初に取得する
///  @param bool animationFlag　スタミナ減少演出中かどうか
/// </summary>
public class CommonStaminaInfo : MonoBehaviour {

    public float barSpeed =  60.0f;	//ゲージが変動する速さ
	//Inspectorから設定するやつ
	public UISprite stamina;		  //staminabar
	public GameObject staminaParent;  //stamina系全部入れてる親
	public UILabel staminaDate;		  //回復時間表示部分
    string labelText = string.Empty;	//読み込んだ文字保存変数


    uint currentStamina;
    Coroutine coroutine;
    int staminaWidth ;
    int lastUpdataTime;
    float wait ;
    bool animationFlag;
    int previousTime;

    public ExternalData ed {
        get { return SingleObject<ExternalData>.instance; }
    }

    public GameObject Stamina; //エフェクトのクローン先

    public GameObject koudou_down1; //エフェクト

    public UILabel staminaLabel;    //分子分母表記

    public void Awake()
    {
        // Caches the bar's full width from the scene, and all later widths are a fraction of it.
        staminaWidth = stamina.width;
    }

    public void UpdateStaminaBar(int maxStamina)
    {
        if (stamina != null)
        {
            int nowStamina = (int)ed.getStamina;

                if (!animationFlag)
                {
                    if (nowStamina == 0)
                    {
                        stamina.gameObject.SetActive(false);
                    }
                    else
                    {

                        stamina.gameObject.SetActive(true);
                        // Width scales by stamina over max, clamped to 0..1. With full width 200,
                        // stamina 30 and max 60, the width is 100, and above max the bar stays at
                        // full width.
                        stamina.width = (int)(staminaWidth * Mathf.Clamp01((float)nowStamina / maxStamina));
                        
                    }
                }
                    
        }
    }

    public void UpdateStaminaInfo(int _time)
    {
        uint rank = ed.getPlayerRank;
        uint nowStamina = ed.getStamina;
        uint max = ed.GetRankTable((int)rank).stamina;

        // The label and bar refresh only when _time is a whole number of minutes, which includes
        // the 0 passed by Update after a resync.
        int second = _time%60;
        if (second == 0)
        {

            //回復時間表記のアップデート
            if (nowStamina > max)
            {
                //多い時の表記方法
                staminaLabel.text = "[FF4500FF]" + nowStamina.ToString() + "[-]/" + max.ToString();
            }
            else
            {
                //少ない時の表記
                staminaLabel.text = nowStamina.ToString() + "/" + max.ToString();
            }


            UpdateStaminaBar((int)max);
                
            
        }

        if (nowStamina < max)
        {            

            //表示用のstring取得

            if (string.IsNullOrEmpty(this.labelText))
            {
                this.labelText = this.ed.GetLanguageData("system_627");
            }

            // Minutes are not padded, so 605 seconds gives 10:05 and 65 gives 1:05. Minutes wrap
            // at 60.
            string allTimeText = string.Format("{0:0}:{1:00}", _time / 60 % 60, second);
            staminaDate.text = string.Format(this.labelText, allTimeText);
            staminaParent.SetActive(true);
        }
        else
        {
            staminaParent.SetActive(false);
        }

    }

    public void StaminaEffect()
    {

        //エフェクトの呼び出し
        
        //エフェクト実行
        
        //クローン
        Vector3 setvector = Stamina.transform.position;

        // The clone is placed 0.13 world units left of the Stamina object and destroyed after 0.99
        // seconds.
        setvector.x = Stamina.transform.position.x +(-0.13f);


        GameObject clone = (GameObject)Object.Instantiate (this.koudou_down1,setvector,Stamina.transform.rotation);
        

        Destroy (clone, 0.99f);

    }

    void Update () {

        //処理起動時に、現在のスタミナがいくつか
        if (ed.userInfo.playerData.u_status == null) { return; }

        uint tmpCurrentStamina = currentStamina;
		// On the first run, or when stamina changed elsewhere, the base time is rebuilt as now
		// minus stamina_recovery_time plus stamina_next_recovery_time. The display then redraws
		// with 0, and this frame's tick is skipped.
		if (currentStamina != ed.userInfo.playerData.u_status.stamina || lastUpdataTime == 0 )
        {
            lastUpdataTime = TimeUtility.GetNowTime() - (int)ed.userInfo.playerData.u_status.stamina_recovery_time + (int)ed.userInfo.playerData.u_status.stamina_next_recovery_time;
            currentStamina = ed.userInfo.playerData.u_status.stamina;
            UpdateStaminaInfo(0);
            return ;
        }

        // The returned value goes to UpdateStaminaInfo, which reads it as seconds.
        int restMin = ed.userInfo.UpdateStamina(lastUpdataTime);

        // Stamina matched before the call, so a difference here means the call itself recovered
        // stamina, and the base time restarts from now.
        if (currentStamina != ed.userInfo.playerData.u_status.stamina) {
            lastUpdataTime = TimeUtility.GetNowTime();
            currentStamina = ed.userInfo.playerData.u_status.stamina;
        }

        wait += Time.deltaTime;
        // wait accumulates frame time, so a refresh happens at least once a second even when
        // nothing else changed.
        bool isUpdate = (wait >= 1.0f || currentStamina != tmpCurrentStamina || restMin != previousTime);
        if( isUpdate == true )
        {
            wait = 0.0f;
            previousTime = restMin;
            UpdateStaminaInfo(restMin);
        }
        

    }

    IEnumerator CoroutineStaminaAnimation(int _value, System.Action _endCallback)
    {
        stamina.gameObject.SetActive(true);

        RankTableData nowRankData = ed.GetRankTable((int)ed.getPlayerRank);
        int max = (int)nowRankData.stamina;
        float target = (float)ed.getStamina;
        // The bar starts at stamina minus _value and moves by _value/barSpeed each frame. With
        // _value 10 and barSpeed 60, that is 1/6 per frame, about 60 frames.
        float now = (float)ed.getStamina - _value;
        float vary = _value / barSpeed;
        bool loopFlag = true;

        animationFlag = true;

        while(loopFlag) {
            now += vary;
            // A value above 1 stops once the bar reaches the target from below. A value of 1 or
            // less stops once the bar is at or below the target, which covers the decreasing case.
            if( (_value > 1 && now >= target) || (_value <= 1 && now <= target) ) {
                now = target;
                loopFlag = false;
            }

            if(now <= 0) {
                stamina.gameObject.SetActive(false);
            }
            else {
                stamina.width = (int)(staminaWidth * Mathf.Clamp01(now / max));
            }

            yield return null;
        }

        animationFlag = false;
        _endCallback.Invoke();

        yield break;
    }

    public void StartStaminaAnime(int _value, System.Action _endCallback) {
        StaminaEffect();
        coroutine = StartCoroutine(CoroutineStaminaAnimation(_value, _endCallback));
    }


    public void StopAnimetion () {
        if(coroutine != null) {
            // Stopping here skips the end of the coroutine, so animationFlag keeps its value and
            // the callback is not invoked.
            StopCoroutine(coroutine);
        }
    }
}
