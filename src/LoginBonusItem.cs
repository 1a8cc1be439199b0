/*
 * One day cell of the login bonus. Initialize shows the day's reward as a unit icon or an item
 * icon and switches between the got, not-got and stamp views. StampAnimation, run as a coroutine,
 * plays the stamp and then a light effect after timed delays. The icons are created on the first
 * Initialize and reused, and spawned effects are kept in animationObjects.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusItem : LanguageUtil{
    public GameObject presentItemIconBasePrefab;
    public GameObject unitIconBasePrefab;
    public Transform parent;

    private PresentIconBase presentIconBase;
    private UnitIconBase unitIconBase;

    public bool isToday;
    public bool isGet;
    public GameObject get;
    public GameObject noGet;
    public GameObject stamp;
    public UILabel getDayLabel;
    public UILabel noGetDayLabel;
    public UILabel numLabel;
    private string numFormat;
    public GameObject StampAnimationPrefab;
    public GameObject LightAnimationPrefab;
    public float animationSpeed;
    public List<GameObject> animationObjects = new List<GameObject>();

    public void Initialize(bool _isToday, bool _isGet, string dayString, string itemPackage){
        this.isToday = _isToday;
        this.isGet = _isGet;

        // Created lazily so that repeated Initialize calls reuse the same two icons.
        if (this.presentIconBase == null) this.presentIconBase = ResourceManager.CreateObject<PresentIconBase>(this.presentItemIconBasePrefab, this.parent);
        if (this.unitIconBase == null) this.unitIconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.parent);

        // Only the first package entry is shown, so the data must hold at least one entry.
        var itemPackageData = StringUtil.Deserialize<Net.ItemPackageData[]>(itemPackage, true);

        // Type 1 goes to the unit icon and any other type goes to the item icon; the icon not used
        // is hidden.
        if (itemPackageData[0].type == 1){
			this.unitIconBase.EditUnitData(false, false, false, itemPackageData[0], false, false, InfiniteScrollItemBase.SortType.None);
            this.unitIconBase.gameObject.SetActive(true);
            this.presentIconBase.gameObject.SetActive(false);
        } else {
            this.presentIconBase.EditItemData(itemPackageData[0]);
            this.presentIconBase.gameObject.SetActive(true);
            this.unitIconBase.gameObject.SetActive(false);
        }

        // Today or already received shows the got view, and neither shows the not-got view. The
        // stamp appears only on past days that were already received.
        this.@get.SetActive(this.isToday || this.isGet);
        this.noGet.SetActive(!this.isToday && !this.isGet);
        this.stamp.SetActive(!this.isToday && this.isGet);
		this.getDayLabel.text = dayString;
		this.noGetDayLabel.text = dayString;
		// The original numLabel.text is kept as the format string, so every Initialize call
		// formats it afresh.
		if (this.numFormat == null) this.numFormat = numLabel.text;
		this.numLabel.text = string.Format(this.numFormat, itemPackageData[0].num);
	}

	public IEnumerator StampAnimation(){
        var wait = 0f;
        // Adding deltaTime one frame at a time makes the wait last animationSpeed seconds. With
        // 0.5, the stamp starts near 0.5 s and the light near 2.0 s; with 0, both start in the
        // same frame.
        while (wait < animationSpeed){
            wait += Time.deltaTime;
            yield return null;
        }

        wait = 0f;
        StartStampAnimation();
        while (wait < animationSpeed * 3){
            wait += Time.deltaTime;
            yield return null;
        }
        CraeteAnimationObject();
	}

    public void StartStampAnimation(){
        var stampAnimObj = ResourceManager.CreateObject<TweenScale>(StampAnimationPrefab, this.transform);
        stampAnimObj.PlayForward();
        // The login mark sound plays when the scale tween ends, not when it starts.
        stampAnimObj.SetOnFinished(() => {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_LOGIN_MARK, SingleObject<ExternalData>.instance.getSEVolume);
        });
        this.animationObjects.Add(stampAnimObj.gameObject);
    }

    public void CraeteAnimationObject(){
        this.animationObjects.Add(ResourceManager.CreateObject(LightAnimationPrefab, this.transform));
	}
}
