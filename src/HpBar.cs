/*
 * Drives one HP bar: a gauge whose width follows progress, a frame, an optional HP number and an
 * optional attribute icon. SetProgress and SetHp only set targets. Each Update advances the
 * progress and progressText values, resizes the gauge, rewrites the number and picks a condition
 * that sets the colours. A static gAlert value, shared by every bar and set up by gInit, supplies
 * the red blend used in the alert state; gUpdate and gDestroy maintain and drop it. Setting escape
 * stops all per-frame work.
 */
using System;
using GameBattle;
using UnityEngine;

public class HpBar : MonoBehaviour
{
    [SerializeField]
    private UISprite AttributeUI;
    private int alertLife = -1;
    private bool _barEnable = true;
    private UITexture attributeEffect;
    private Color baseColor;
    [HideInInspector]
    public bool escape;
    private static GameUtility.CLerp gAlert = null;
    [SerializeField]
    private UISprite hpFrameTexture;
    [SerializeField]
    private UISprite hpGaugeTexture;
    [SerializeField]
    private UILabel hpText;
    private int hp;
    private Condition lastCondition;
    private int maxHp;
    private bool progressEnabled;
    private GameUtility.CLerp progressText;
    private GameUtility.CLerp progress;
    private static Func<float, float> dxl;
    private static readonly Vector3 cAttributeScale = Vector3.one * 0.5f;
    private static readonly Color cHpColor_Opponent = GameUtility.cOrange;
    private static readonly Color cHpColor_Player = new Color32(0, 0xd9, 0x37, 0xff);
    private Condition condition;
    private Transform _cachedTransform;
    private GameObject _cachedGameObject;
    private float width;

    public HpBar()
    {
        this.progress = 0.5f;
        this.progressText = 0.5f;
        this.progressEnabled = true;
        this.condition = Condition.Normal;
        this.baseColor = Color.white;
    }

    public void ChangeLayout_League(bool isPlayer)
    {
        this.hpFrameTexture.alpha = 1f;
        this.SetProgressColor(!isPlayer ? cHpColor_Opponent : cHpColor_Player);
        // Opponent bars lose their HP number, and later hpText checks see the destroyed label as
        // null and skip it.
        if ((this.hpText != null) && !isPlayer)
        {
            UnityEngine.Object.Destroy(this.hpText.cachedGameObject);
        }
    }

    public static void gDestroy()
    {
        gAlert = null;
    }

    public static void gInit()
    {
        gAlert = 1.2f;
        gAlert.start = 1f;
        gAlert.next = 0f;
        GameUtility.CLerp lerp2 = gAlert;
        if (dxl == null)
        {
            dxl = new Func<float, float>(GameUtility.EaseCircle);
        }
        lerp2.easing = dxl;
    }

    public static void gUpdate()
    {
        if (gAlert != null)
        {
            gAlert.repeat = 1f;
        }
    }

    public void Init()
    {
        this.progress.start = 1f;
        this.progress.start = 0f;
        // The frame starts at half alpha, and ChangeLayout_League raises it to 1.
        this.hpFrameTexture.alpha = 0.5f;
        if (this.hpText != null)
        {
            this.hpText.targetLanguage = GameManager.instance.cachedGameObject;
        }
    }

    public bool isUpdateProgress()
    {
        return !this.progress.isEnd;
    }

    public void RemoveHpText()
    {
        if (this.hpText != null)
        {
            UnityEngine.Object.Destroy(this.hpText.cachedGameObject);
        }
    }

    public void SetActiveGauge(bool enable)
    {
        this.hpGaugeTexture.cachedGameObject.SetActive(enable);
        this.hpFrameTexture.cachedGameObject.SetActive(enable);
        if (this.hpText != null)
        {
            this.hpText.cachedGameObject.SetActive(enable);
        }
    }

    public void SetAlertHP(int alertLife)
    {
        this.alertLife = alertLife;
    }

    public void SetAlpha(float a)
    {
        this.hpGaugeTexture.alpha = a;
        // The frame fades faster than the gauge: alpha 0.5 gives the frame 0.25.
        this.hpFrameTexture.alpha = a * a;
        if (this.hpText != null)
        {
            this.hpText.alpha = a;
        }
    }

    public void SetAttributeName(int attrID)
    {
        if (this.AttributeUI != null)
        {
            // Ids outside 1 to 5 differ from their clamped value and hide the icon: 0 clamps to 1
            // and is hidden, while 3 shows entry 3 of the name list.
            if (attrID != Mathf.Clamp(attrID, 1, 5))
            {
                this.AttributeUI.cachedGameObject.SetActive(false);
            }
            else
            {
                this.AttributeUI.cachedGameObject.SetActive(true);
                this.AttributeUI.spriteName = GameConfig.mainAttrIconLargeNameList[attrID];
                this.AttributeUI.MakePixelPerfect();
                this.AttributeUI.cachedTransform.localScale = cAttributeScale;
                // The additive effect texture is created once and stays disabled until SetEffect
                // turns it on.
                if (this.attributeEffect == null)
                {
                    this.attributeEffect = new GameObject("add", new Type[] { typeof(UITexture) }).GetComponent<UITexture>();
                    GameUtility.SetAddTextureChild(this.AttributeUI, this.attributeEffect, null);
                    this.attributeEffect.enabled = false;
                }
            }
        }
    }

    public void SetEffect(bool enable, float t)
    {
        if (this.attributeEffect != null)
        {
            this.attributeEffect.enabled = enable;
            this.attributeEffect.alpha = t;
        }
    }

    public void SetHp(int hp)
    {
        if (this.hp != hp)
        {
            // hp is kept for the alert check and also becomes progressText's next value, which
            // Update reads back as the shown number.
            this.progressText.next = this.hp = hp;
        }
    }

    public void SetMaxHp(int maxHp)
    {
        this.maxHp = maxHp;
    }

    public void SetProgress(float toProgress)
    {
        this.progress.next = toProgress;
    }

    public void SetProgressColor(Color color)
    {
        this.hpGaugeTexture.color = this.baseColor = color;
    }

    private void Start()
    {
        // The full-HP width is captured once at Start and Update scales it, so a 200-wide gauge at
        // progress 0.25 becomes 50 wide.
        this.width = this.hpGaugeTexture.width;
    }

    private void Update()
    {
        if (!this.escape)
        {
            if (!this.progress.isEnd)
            {
                this.progress.time = 1f;
                float progress = this.progress;
                this.hpGaugeTexture.width = (int) (progress * this.width);
                // At zero or below the gauge is hidden, and progressEnabled remembers that so
                // barEnable does not show it again.
                bool flag = 0f < progress;
                this.progressEnabled = flag;
                this.hpGaugeTexture.enabled = flag;
            }
            if (!this.progressText.isEnd)
            {
                this.progressText.time = 1f;
                int num2 = (int) (float) this.progressText;
                if (this.hpText != null)
                {
                    this.hpText.text = string.Format("{0}", num2);
                }
                // Dying means 0 or below. Alert needs the number to be under alertLife, hp below
                // maxHp and gInit to have run. alertLife defaults to -1, which no number above 0
                // is under, so alert stays off until SetAlertHP. The condition is only
                // re-evaluated while progressText is still running.
                this.condition = (num2 <= 0) ? Condition.Dying : (((num2 < this.alertLife) && ((this.hp < this.maxHp) && (gAlert != null))) ? Condition.Alert : Condition.Normal);
            }
            // This runs when the condition changes, and on every frame while in Alert so the
            // colours follow gAlert. lastCondition starts as Dying, the enum's first value, so the
            // first Normal frame still applies the Normal colours.
            if ((this.condition != this.lastCondition) || (this.condition == Condition.Alert))
            {
                Condition condition;
                this.lastCondition = condition = this.condition;
                switch (condition)
                {
                    case Condition.Dying:
                        if (this.hpText != null)
                        {
                            this.hpText.color = Color.red;
                        }
                        // The gauge turns fully transparent instead of being disabled.
                        this.hpGaugeTexture.color = Color.clear;
                        break;

                    case Condition.Alert:
                    {
                        float num3 = gAlert;
                        if (this.hpText != null)
                        {
                            this.hpText.color = Color.Lerp(Color.white, Color.red, num3);
                        }
                        this.hpGaugeTexture.color = Color.Lerp(this.baseColor, Color.red, num3);
                        break;
                    }
                    case Condition.Normal:
                        if (this.hpText != null)
                        {
                            this.hpText.color = Color.white;
                        }
                        this.hpGaugeTexture.color = this.baseColor;
                        break;
                }
            }
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (this._cachedTransform == null)
            {
                this._cachedTransform = base.transform;
            }
            return this._cachedTransform;
        }
    }

    public GameObject cachedGameObject
    {
        get
        {
            if (this._cachedGameObject == null)
            {
                this._cachedGameObject = base.gameObject;
            }
            return this._cachedGameObject;
        }
    }

    public int depth
    {
        get
        {
            // The getter reports the first part that still exists, using Unity's object truth
            // test, so a destroyed part counts as absent.
            if (this.hpFrameTexture)
            {
                return this.hpFrameTexture.depth;
            }
            if (this.hpGaugeTexture)
            {
                return this.hpGaugeTexture.depth;
            }
            if (this.hpText)
            {
                return this.hpText.depth;
            }
            return 0;
        }
        set
        {
            // Stacks the parts: depth 10 puts the frame at 10, the gauge at 11 and the number at
            // 12, so the gauge draws over the frame.
            if (this.hpFrameTexture)
            {
                this.hpFrameTexture.depth = value;
            }
            if (this.hpGaugeTexture)
            {
                this.hpGaugeTexture.depth = value + 1;
            }
            if (this.hpText)
            {
                this.hpText.depth = value + 2;
            }
        }
    }

    public bool barEnable
    {
        get
        {
            return this._barEnable;
        }
        set
        {
            bool flag = true;
            if (this._barEnable != value)
            {
                // XOR with true flips the flag, which here equals value because it differed.
                this._barEnable ^= flag;
                if (this.AttributeUI)
                {
                    this.AttributeUI.enabled = this._barEnable;
                }
                if (this.hpGaugeTexture)
                {
                    // An empty gauge stays hidden even when the bar is re-enabled.
                    this.hpGaugeTexture.enabled = this.progressEnabled & this._barEnable;
                }
                if (this.hpFrameTexture)
                {
                    this.hpFrameTexture.enabled = this._barEnable;
                }
                if (this.hpText)
                {
                    this.hpText.enabled = this._barEnable;
                }
            }
        }
    }

    private enum Condition
    {
        /// <summary>
        /// Dying must stay first, since it is the default of lastCondition, which forces the first
        /// colour update.
        /// </summary>
        Dying,
        Alert,
        Normal
    }
}
