/*
 * Styles a UISprite as a common button. Setup, run from Awake, finds or adds a BoxCollider and
 * UIButtonScale. When the sprite name contains "common_btn_bg", it also spawns a CommonButton
 * prefab whose pattern, shadow, frame and light-frame sprites are layered above the base sprite.
 * ChangeGrayOutMode colors those layers from the static palette chosen by buttonType, or grays
 * them and disables the collider; SetButtonType and SetLightFrame feed into it. Update invalidates
 * every layer once, when the button first becomes visible.
 */
using System;
using UnityEngine;
public class CommonButtonSetting : MonoBehaviour
{
	/// <summary>
	/// ButtonType selects the palette in ChangeGrayOutMode: beige shares the yellow palette,
	/// wineRed shares the green one, and panelOn and panelOff hide the frame.
	/// </summary>
	public enum ButtonType
	{
		beige = 0,
		orange = 1,
		wineRed = 2,
		yellow = 3,
		green = 4,
		blueGray = 5,
		panelOn = 6,
		panelOff = 7
	}

	public BoxCollider buttonCollider;

	public bool isGray;

	public bool isLightFrame;

	/// <summary>
	/// If this is already set when Setup runs, no new body is spawned and its existing layers are
	/// reused.
	/// </summary>
	[HideInInspector]
	public CommonButton buttonPrefabBody;

	public CommonButtonSetting.ButtonType buttonType = CommonButtonSetting.ButtonType.orange;

	/// <summary>
	/// When true, Setup rewrites the collider and press-scale settings. Setup forces it true
	/// whenever it adds a collider or UIButtonScale, or the sprite uses the common background, so
	/// false survives only when both components already exist on a non-common sprite.
	/// </summary>
	public bool forceOverride = true;

	/// <summary>
	/// When true, Setup reuses or attaches a CommonLabelSetting on the main label; it is cleared
	/// when no label is found, because that path dereferences the label.
	/// </summary>
	public bool forceOverrideLabel = true;

	private UISprite button;

	private UILabel mainLabel;

	private UISprite shadow;

	private UISprite pattern;

	private UISprite frame;

	private UISprite lightFrame;

	private CommonLabelSetting commonLabel;

	/// <summary>
	/// Cleared by Setup and set by Update after the first Invalidate on a visible frame, so the
	/// refresh happens once per Setup.
	/// </summary>
	private bool doneInvalidate;

	public static readonly Color FrameDefault = new Color(255f, 255f, 255f);

	public static readonly Color BgGray = new Color(0.3764706f, 0.3764706f, 0.3764706f);

	public static readonly Color PatternGray = new Color(0.1254902f, 0.1254902f, 0.1254902f);

	public static readonly Color ShadowGray = new Color(0.0627451f, 0.0627451f, 0.0627451f);

	public static readonly Color FrameGray = new Color(0.3764706f, 0.3764706f, 0.3764706f);

	public static readonly Color BgYellow = new Color(0.89411765f, 0.78431374f, 0.1254902f);

	public static readonly Color PatternYellow = new Color(0.5647059f, 0.40784314f, 0.101960786f);

	public static readonly Color ShadowYellow = new Color(0.3529412f, 0.1882353f, 0.05490196f);

	public static readonly Color FrameYellow = CommonButtonSetting.FrameDefault;

	public static readonly Color BgOrange = new Color(0.95686275f, 0.42745098f, 0.13333334f);

	public static readonly Color PatternOrange = new Color(0.5882353f, 0.20392157f, 0.03137255f);

	public static readonly Color ShadowOrange = new Color(0.2509804f, 0.07058824f, 0.07058824f);

	public static readonly Color FrameOrange = CommonButtonSetting.FrameDefault;

	public static readonly Color BgGreen = new Color(0.09411765f, 0.5019608f, 0f);

	public static readonly Color PatternGreen = new Color(0.09411765f, 0.20392157f, 0.0627451f);

	public static readonly Color ShadowGreen = new Color(0.1254902f, 0.09411765f, 0.0627451f);

	public static readonly Color FrameGreen = CommonButtonSetting.FrameDefault;

	public static readonly Color BgBlueGray = new Color(0.72156864f, 0.72156864f, 0.7529412f);

	public static readonly Color PatternBlueGray = new Color(0.2509804f, 0.2509804f, 0.28235295f);

	public static readonly Color ShadowBlueGray = new Color(0.09411765f, 0.09411765f, 0.1254902f);

	public static readonly Color FrameBlueGray = CommonButtonSetting.FrameDefault;

	/// <summary>
	/// The panel palettes reuse the yellow and blue-gray colors; panelOn and panelOff differ from
	/// those types only in hiding the frame.
	/// </summary>
	public static readonly Color BgPanelOn = CommonButtonSetting.BgYellow;

	public static readonly Color PatternPanelOn = CommonButtonSetting.PatternYellow;

	public static readonly Color ShadowPanelOn = CommonButtonSetting.ShadowYellow;

	public static readonly Color FramePanelOn = CommonButtonSetting.FrameDefault;

	public static readonly Color BgPanelOff = CommonButtonSetting.BgBlueGray;

	public static readonly Color PatternPanelOff = CommonButtonSetting.PatternBlueGray;

	public static readonly Color ShadowPanelOff = CommonButtonSetting.ShadowBlueGray;

	public static readonly Color FramePanelOff = CommonButtonSetting.FrameDefault;

	/// <summary>
	/// Reads the cached sprite after Setup, otherwise the UISprite on this object, and returns 0
	/// when neither exists, so it can be read before Awake; height uses the same order.
	/// </summary>
	public int width
	{
		get
		{
			if (this.button != null)
			{
				return this.button.width;
			}
			UISprite component = base.GetComponent<UISprite>();
			if (component != null)
			{
				return component.width;
			}
			return 0;
		}
	}

	public int height
	{
		get
		{
			if (this.button != null)
			{
				return this.button.height;
			}
			UISprite component = base.GetComponent<UISprite>();
			if (component != null)
			{
				return component.height;
			}
			return 0;
		}
	}

	public CommonManager cm
	{
		get
		{
			return SingleObject<CommonManager>.instance;
		}
	}

	public SceneManager sm
	{
		get
		{
			return SingleObject<SceneManager>.instance;
		}
	}

	public void Setup()
	{
		this.button = base.GetComponent<UISprite>();
		// Without a UISprite nothing else is set up, and button stays null, so Update, Invalidate
		// and ChangeGrayOutMode do nothing for this object.
		if (this.button == null)
		{
			return;
		}
		this.buttonCollider = base.GetComponent<BoxCollider>();
		if (this.buttonCollider == null)
		{
			this.forceOverride = true;
			this.buttonCollider = base.gameObject.AddComponent<BoxCollider>();
		}
		UIButtonScale uIButtonScale = base.GetComponent<UIButtonScale>();
		if (uIButtonScale == null)
		{
			this.forceOverride = true;
			uIButtonScale = base.gameObject.AddComponent<UIButtonScale>();
		}
		// The child named "Label" is optional; when its UILabel exists, it is copied into the
		// prefab body's label and then disabled, so only one label draws.
		Transform transform = base.gameObject.transform.Find("Label");
		GameObject gameObject = (transform == null) ? null : transform.gameObject;
		UILabel uILabel = (gameObject == null) ? null : gameObject.gameObject.GetComponent<UILabel>();
		if (this.button.spriteName.Contains("common_btn_bg"))
		{
			if (this.buttonPrefabBody == null)
			{
				this.buttonPrefabBody = ResourceManager.CreateObject<CommonButton>("Prefabs/Common/CommonButton", base.transform);
				this.buttonPrefabBody.gameObject.layer = base.gameObject.layer;
				// The prefab's base background takes the sprite's size but is hidden; the original
				// sprite stays the visible background, and the prefab supplies the layers on top.
				this.buttonPrefabBody.baseBg.width = this.button.width;
				this.buttonPrefabBody.baseBg.height = this.button.height;
				this.buttonPrefabBody.baseBg.enabled = false;
				if (uILabel != null)
				{
					this.buttonPrefabBody.label.text = uILabel.text;
					this.buttonPrefabBody.label.IsLanguage = uILabel.IsLanguage;
					this.buttonPrefabBody.label.targetLanguage = uILabel.targetLanguage;
					this.buttonPrefabBody.label.languageID = uILabel.languageID;
					this.buttonPrefabBody.label.fontSize = uILabel.fontSize;
					uILabel.enabled = false;
				}
				else
				{
					this.buttonPrefabBody.label.text = string.Empty;
				}
			}
			// Layer order above the button sprite is pattern +1, shadow +2, frame +3 and light
			// frame +4, with the label at +5 further down; for example, a button at depth 10 puts
			// its label at 15.
			this.pattern = this.buttonPrefabBody.pattern;
			this.pattern.depth = this.button.depth + 1;
			this.shadow = this.buttonPrefabBody.shadow;
			this.shadow.depth = this.button.depth + 2;
			this.frame = this.buttonPrefabBody.frame;
			this.frame.depth = this.button.depth + 3;
			this.lightFrame = this.buttonPrefabBody.lightFrame;
			this.lightFrame.depth = this.button.depth + 4;
			this.lightFrame.enabled = false;
			this.forceOverride = true;
		}
		if (this.forceOverride)
		{
			// The collider covers the sprite's full width and height with zero depth, offset 1
			// unit up. The scale tween keeps hover at normal size and shrinks to 90% when pressed,
			// over 0.1 seconds.
			this.buttonCollider.isTrigger = false;
			this.buttonCollider.center = new Vector3(0f, 1f, 0f);
			this.buttonCollider.size = new Vector3((float)this.button.width, (float)this.button.height, 0f);
			uIButtonScale.hover = new Vector3(1f, 1f, 1f);
			uIButtonScale.pressed = new Vector3(0.9f, 0.9f, 0.9f);
			uIButtonScale.duration = 0.1f;
		}
		// The prefab label takes priority over the child "Label" whenever a prefab body exists.
		this.mainLabel = ((!(this.buttonPrefabBody != null)) ? uILabel : this.buttonPrefabBody.label);
		if (this.mainLabel == null)
		{
			this.forceOverrideLabel = false;
		}
		this.commonLabel = null;
		if (this.forceOverrideLabel)
		{
			this.commonLabel = this.mainLabel.GetComponent<CommonLabelSetting>();
			if (this.commonLabel == null)
			{
				this.commonLabel = this.mainLabel.gameObject.AddComponent<CommonLabelSetting>();
			}
			this.commonLabel.depth = this.button.depth + 5;
			this.commonLabel.width = this.button.width;
			this.commonLabel.height = this.button.height;
			this.commonLabel.labelType = this.buttonType;
			this.commonLabel.frame = this.frame;
		}
		this.SetLightFrame(this.isLightFrame);
		// ChangeGrayOutMode dereferences pattern, shadow, frame and lightFrame, which exist only
		// with a prefab body, so it is skipped when pattern is null.
		if (this.pattern != null)
		{
			this.ChangeGrayOutMode(this.isGray);
		}
		this.doneInvalidate = false;
	}

	private void Awake()
	{
		this.Setup();
	}

	private void Update()
	{
		// Runs on the first frame the sprite reports visible and forces every layer to rebuild;
		// later frames skip it until Setup clears the flag again.
		if (this.button != null && !this.doneInvalidate && this.button.isVisible)
		{
			this.Invalidate();
			this.doneInvalidate = true;
		}
	}

	public void Invalidate()
	{
		if (this.button != null)
		{
			this.button.Invalidate(true);
		}
		if (this.mainLabel != null)
		{
			this.mainLabel.Invalidate(true);
		}
		if (this.shadow != null)
		{
			this.shadow.Invalidate(true);
		}
		if (this.pattern != null)
		{
			this.pattern.Invalidate(true);
		}
		if (this.frame != null)
		{
			this.frame.Invalidate(true);
		}
		if (this.lightFrame != null)
		{
			this.lightFrame.Invalidate(true);
		}
	}

	/// <summary>
	/// A null _isGray keeps the current gray state, so only the palette and light frame change; the
	/// light frame defaults to off.
	/// </summary>
	public void SetButtonType(CommonButtonSetting.ButtonType type, bool _isLightFrame = false, bool? _isGray = null)
	{
		this.buttonType = type;
		this.SetLightFrame(_isLightFrame);
		if (_isGray == null)
		{
			_isGray = new bool?(this.isGray);
		}
		this.ChangeGrayOutMode(_isGray.Value);
	}

	public void SetLightFrame(bool _isLightFrame)
	{
		// The flag is stored even when no light-frame sprite exists, so a later Setup or non-gray
		// ChangeGrayOutMode applies it.
		this.isLightFrame = _isLightFrame;
		if (this.lightFrame != null)
		{
			this.lightFrame.enabled = this.isLightFrame;
		}
	}

	public void ChangeGrayOutMode(bool _isGray)
	{
		this.isGray = _isGray;
		if (this.button == null)
		{
			return;
		}
		// Gray mode uses one gray palette for every type, hides the light frame and disables the
		// collider so clicks stop; the frame stays visible except for panel types.
		if (this.isGray)
		{
			switch (this.buttonType)
			{
			case CommonButtonSetting.ButtonType.beige:
			case CommonButtonSetting.ButtonType.orange:
			case CommonButtonSetting.ButtonType.wineRed:
			case CommonButtonSetting.ButtonType.yellow:
			case CommonButtonSetting.ButtonType.green:
			case CommonButtonSetting.ButtonType.blueGray:
				this.frame.enabled = true;
				break;
			case CommonButtonSetting.ButtonType.panelOn:
			case CommonButtonSetting.ButtonType.panelOff:
				this.frame.enabled = false;
				break;
			}
			this.button.color = CommonButtonSetting.BgGray;
			this.pattern.color = CommonButtonSetting.PatternGray;
			this.shadow.color = CommonButtonSetting.ShadowGray;
			this.frame.color = CommonButtonSetting.FrameGray;
			this.lightFrame.enabled = false;
			this.buttonCollider.enabled = false;
		}
		else
		{
			// Non-gray mode restores the type's palette, re-enables the collider and shows the
			// light frame only when isLightFrame is set.
			switch (this.buttonType)
			{
			case CommonButtonSetting.ButtonType.beige:
			case CommonButtonSetting.ButtonType.yellow:
				this.button.color = CommonButtonSetting.BgYellow;
				this.pattern.color = CommonButtonSetting.PatternYellow;
				this.shadow.color = CommonButtonSetting.ShadowYellow;
				this.frame.color = CommonButtonSetting.FrameYellow;
				this.frame.enabled = true;
				break;
			case CommonButtonSetting.ButtonType.orange:
				this.button.color = CommonButtonSetting.BgOrange;
				this.pattern.color = CommonButtonSetting.PatternOrange;
				this.shadow.color = CommonButtonSetting.ShadowOrange;
				this.frame.color = CommonButtonSetting.FrameOrange;
				this.frame.enabled = true;
				break;
			case CommonButtonSetting.ButtonType.wineRed:
			case CommonButtonSetting.ButtonType.green:
				this.button.color = CommonButtonSetting.BgGreen;
				this.pattern.color = CommonButtonSetting.PatternGreen;
				this.shadow.color = CommonButtonSetting.ShadowGreen;
				this.frame.color = CommonButtonSetting.FrameGreen;
				this.frame.enabled = true;
				break;
			case CommonButtonSetting.ButtonType.blueGray:
				this.button.color = CommonButtonSetting.BgBlueGray;
				this.pattern.color = CommonButtonSetting.PatternBlueGray;
				this.shadow.color = CommonButtonSetting.ShadowBlueGray;
				this.frame.color = CommonButtonSetting.FrameBlueGray;
				this.frame.enabled = true;
				break;
			case CommonButtonSetting.ButtonType.panelOn:
				this.button.color = CommonButtonSetting.BgPanelOn;
				this.pattern.color = CommonButtonSetting.PatternPanelOn;
				this.shadow.color = CommonButtonSetting.ShadowPanelOn;
				this.frame.enabled = false;
				break;
			case CommonButtonSetting.ButtonType.panelOff:
				this.button.color = CommonButtonSetting.BgPanelOff;
				this.pattern.color = CommonButtonSetting.PatternPanelOff;
				this.shadow.color = CommonButtonSetting.ShadowPanelOff;
				this.frame.enabled = false;
				break;
			}
			this.lightFrame.enabled = this.isLightFrame;
			this.buttonCollider.enabled = true;
		}
		// The label helper is marked as a button label and receives the same type and gray state
		// as the button.
		if (this.commonLabel != null)
		{
			this.commonLabel.isButtonLabel = true;
			this.commonLabel.labelType = this.buttonType;
			this.commonLabel.ChangeGrayOutMode(this.isGray);
		}
	}

	public void SetLabelText(string _text)
	{
		if (this.mainLabel)
		{
			this.mainLabel.text = _text;
		}
	}

	/// <summary>
	/// Requires a prefab body. It resizes the hidden base background, the visible sprite and the
	/// collider together, and leaves the collider center unchanged.
	/// </summary>
	public void ResetSize(int w, int h)
	{
		this.buttonPrefabBody.baseBg.width = w;
		this.buttonPrefabBody.baseBg.height = h;
		this.button.width = w;
		this.button.height = h;
		this.buttonCollider.size = new Vector3((float)w, (float)h, 0f);
	}
}
