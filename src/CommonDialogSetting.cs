/*
 * Builds a modal dialog from a prefab and lays it out. CreateWindow or CreateScrollWindow
 * instantiates the window under a root, swaps the scene's placeholder background for the new one
 * at the same place and size, and records the body label's starting geometry. CreateButton then
 * adds one or two anchored buttons, SetState stores header, body, button texts and callbacks, and
 * UpdateUI pushes them to the labels and sizes the layout to the body's line count. Widgets join
 * the root Tween's fade list when that tween auto-colours, and DestoryWindow destroys the instance
 * and restores the placeholder as the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[Serializable]
public class CommonDialogSetting
{
	/// <summary>
	/// Num equals 2, the count of Normal and Scroll; None is -1 and sits outside that range.
	/// </summary>
	public enum WindowType
	{
		None = -1,

		Normal,
		Scroll,

		Num
	}

	/// <summary>
	/// Chooses which edge of the parent SetAnchorPoint attaches to: bottom uses relative 0, top
	/// uses relative 1.
	/// </summary>
	public enum verticalPoint
	{
		top = 0,
		bottom
	}

	/// <summary>
	/// Starts as the placeholder background set in the scene; after a create it points at that
	/// window's own background, and DestoryWindow points it back at the placeholder.
	/// </summary>
	public UISprite windowBg;
	public GameObject windowPrefab;
	public GameObject windowScrollPrefab;

	public bool isYesButton;
	public bool isNoButton;

	/// <summary>
	/// Added to half a button width to get each button's horizontal offset from centre in the
	/// two-button layout.
	/// </summary>
	public const int buttonSspanX = 32;

	/// <summary>
	/// Ceiling on the body label's height in UpdateUI, in pixels.
	/// </summary>
	public const int maxHeight = 640;

	private bool _isAutoScrollWindow = false;
	public bool isAutoScrollWindow
	{
		set { _isAutoScrollWindow = value; }
		get { return _isAutoScrollWindow; }
	}

	public Action<Action> yesCallback;
	public Action<Action> noCallback;

	protected Tween pageTween;
	/// <summary>
	/// The first placeholder background seen; its size is recorded once into originalWidth and
	/// originalHeight and it stays hidden from then on.
	/// </summary>
	protected UISprite originalBg;
	protected UISprite titleBg;
	protected GameObject outerTitleBox;
	protected UILabel headerLabel;
	protected UILabel bodyLabel;
	protected UILabel yesButtonLabel;
	protected UILabel noButtonLabel;
	protected CommonDialogBase windowObject = null;

	public bool isAutoWindowSize = true;

	protected string headerText = string.Empty;
	protected string bodyText = string.Empty;
	protected string yesButtonLabelText = string.Empty;
	protected string noButtonLabelText = string.Empty;

	public int originalWidth{ get; protected set; }
	public int originalHeight{ get; protected set; }
	public float originalBodyY{ get; protected set; }
	public int originalBodyWidth{ get; protected set; }
	public int originalBodyHeight{ get; protected set;  }

	protected WindowType windowType = WindowType.None;
	public bool useTitleBox { get; protected set; }
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	/// <summary>
	/// True only when auto scroll is on and a scroll prefab is assigned, since Unity's
	/// object-to-bool test treats a missing prefab as false. Selects the fixed-size branch of
	/// UpdateUI.
	/// </summary>
	public bool isScrollWindow { get { return isAutoScrollWindow && windowScrollPrefab; } }
	public CommonDialogBase window { get { return windowObject; } }
	public WindowType type { get { return windowType; } }
	/// <summary>
	/// Null rather than an empty array when there is no window or it has no buttons, so callers
	/// need only a null check.
	/// </summary>
	public CommonButton[] windowButtons { get { return windowObject != null && windowObject.buttons != null && 0 < windowObject.buttons.Length ? windowObject.buttons : null; } }
	public CommonButtonSetting yesButtonSetting
	{
		get
		{
			if(windowButtons != null)
			{
				// Matches CreateButton's layout: a lone button is the yes button at index 0; with
				// two, index 0 is no and index 1 is yes.
				var index = windowObject.buttons.Length < 2 ? 0 : 1;
				return windowButtons[index].setting;
			}
			return null;
		}
	}

	public CommonButtonSetting noButtonSetting
	{
		// Only a window with at least two buttons has a no button, always at index 0.
		get { return windowButtons != null && 1 < windowObject.buttons.Length ? windowButtons[0].setting : null; }
	}

	public int bodyHeight
	{
		get { return bodyLabel.height; }
	}

	public int titleHeight
	{
		get
		{
			// Zero when the title has no background, no label, or empty text, so layout code can
			// add it without its own checks.
			return titleBg == null || headerLabel == null || string.IsNullOrEmpty(headerLabel.text) ? 0 : titleBg.height;
		}
	}

	#region 生成処理
	/// <summary>
	/// Creation must come first, because CreateButton reads the windowObject and windowBg that the
	/// create call sets.
	/// </summary>
	public CommonDialogBase CreateWindow(Transform root, Action onYesClick, Action onNoClick = null, UILabel label = null)
	{
		CreateWindow(root, label);
		CreateButton(onYesClick, onNoClick);

		return windowObject;
	}

	/// <summary>
	/// Returns null without creating anything when the prefab or the placeholder background is
	/// missing.
	/// </summary>
	public CommonDialogBase CreateWindow(Transform root, UILabel label = null)
	{
		if(windowPrefab == null)
		{
			return null;
		}

		if(windowBg == null)
		{
			return null;
		}

		windowObject = GameObjectExtension.Instantiate<CommonDialogBase>(windowPrefab, root);
		if(windowObject == null)
		{
			return null;
		}

		// Every child gets the placeholder's layer, so the whole window shares it.
		var transList = windowObject.GetComponentsInChildren<Transform>();
		foreach(var trans in transList)
		{
			trans.gameObject.layer = windowBg.gameObject.layer;
		}

		// Runs only on the first create; later creates keep the first placeholder's size even
		// though windowBg now points at a created background.
		if(originalBg == null)
		{
			originalBg = windowBg;
			originalWidth = originalBg.width;
			originalHeight = originalBg.height;
			originalBg.enabled = false;
		}

		// The created background takes the placeholder's position, recorded size and depth, and
		// the contents draw one depth above it.
		windowBg = windowObject.baseBg;
		windowBg.transform.localPosition = originalBg.transform.localPosition;
		windowBg.width = originalWidth;
		windowBg.height = originalHeight;
		windowBg.depth = originalBg.depth;

		windowObject.contents.gameObject.layer = windowBg.gameObject.layer;
		windowObject.contents.depth = windowBg.depth + 1;


		titleBg = windowObject.titleBg;
		headerLabel = windowObject.titleLabel;

		var commonWindowBase = windowObject as CommonWindowBase;
		outerTitleBox = commonWindowBase == null ? null : commonWindowBase.titleBox;

		// A caller-supplied label replaces the prefab's body label for all later text and sizing,
		// and the prefab label is hidden.
		if(label != null)
		{
			bodyLabel = label;
			windowObject.bodyLabel.enabled = false;
		}
		else
		{
			bodyLabel = windowObject.bodyLabel;
		}

		// UpdateUI starts every layout from these values, so repeated updates do not pile up
		// position offsets.
		originalBodyY = bodyLabel.transform.localPosition.y;
		originalBodyWidth = bodyLabel.width;
		originalBodyHeight = bodyLabel.height;

		pageTween = root.gameObject.GetComponent<Tween>();
		// Fading applies only when the root carries a Tween with auto colours on; labels and
		// sprites under contents, inactive ones included, are added alongside the background.
		if(pageTween != null && pageTween.isAutoColors)
		{
			pageTween.AddAlphaList(windowBg);

			var widgetList = windowObject.contents.transform.GetComponentsInChildren<UILabel>(true);
			foreach(var widget in widgetList)
			{
				pageTween.AddAlphaList(widget);
			}

			var spriteList = windowObject.contents.transform.GetComponentsInChildren<UISprite>(true);
			foreach(var sprite in spriteList)
			{
				pageTween.AddAlphaList(sprite);
			}
		}

		windowType = WindowType.Normal;

		return windowObject;
	}

	/// <summary>
	/// Same as the matching CreateWindow overload, but with the scroll prefab.
	/// </summary>
	public CommonDialogBase CreateScrollWindow(Transform root, Action onYesClick, Action onNoClick = null, UILabel label = null)
	{
		CreateScrollWindow(root, label);
		CreateButton(onYesClick, onNoClick);

		return windowObject;
	}

	/// <summary>
	/// Mirrors CreateWindow step for step, differing only in the prefab it instantiates and the
	/// type it records.
	/// </summary>
	public CommonDialogBase CreateScrollWindow(Transform root, UILabel label = null)
	{
		if(windowScrollPrefab == null)
		{
			return null;
		}

		if(windowBg == null)
		{
			return null;
		}

		windowObject = GameObjectExtension.Instantiate<CommonDialogBase>(windowScrollPrefab, root);
		if(windowObject == null)
		{
			return null;
		}

		var transList = windowObject.GetComponentsInChildren<Transform>();
		foreach(var trans in transList)
		{
			trans.gameObject.layer = windowBg.gameObject.layer;
		}

		if(originalBg == null)
		{
			originalBg = windowBg;
			originalWidth = originalBg.width;
			originalHeight = originalBg.height;
			originalBg.enabled = false;
		}

		windowBg = windowObject.baseBg;
		windowBg.transform.localPosition = originalBg.transform.localPosition;
		windowBg.width = originalWidth;
		windowBg.height = originalHeight;
		windowBg.depth = originalBg.depth;

		windowObject.contents.gameObject.layer = windowBg.gameObject.layer;
		windowObject.contents.depth = windowBg.depth + 1;


		titleBg = windowObject.titleBg;
		headerLabel = windowObject.titleLabel;

		var commonWindowBase = windowObject as CommonWindowBase;
		outerTitleBox = commonWindowBase == null ? null : commonWindowBase.titleBox;

		if(label != null)
		{
			bodyLabel = label;
			windowObject.bodyLabel.enabled = false;
		}
		else
		{
			bodyLabel = windowObject.bodyLabel;
		}

		originalBodyY = bodyLabel.transform.localPosition.y;
		originalBodyWidth = bodyLabel.width;
		originalBodyHeight = bodyLabel.height;

		pageTween = root.gameObject.GetComponent<Tween>();
		if(pageTween != null && pageTween.isAutoColors)
		{
			pageTween.AddAlphaList(windowBg);

			var widgetList = windowObject.contents.transform.GetComponentsInChildren<UILabel>(true);
			foreach(var widget in widgetList)
			{
				pageTween.AddAlphaList(widget);
			}

			var spriteList = windowObject.contents.transform.GetComponentsInChildren<UISprite>(true);
			foreach(var sprite in spriteList)
			{
				pageTween.AddAlphaList(sprite);
			}
		}

		windowType = WindowType.Scroll;

		return windowObject;
	}

	public void CreateButton(Action onYesClick, Action onNoClick)
	{
		if(windowObject == null)
		{
			return;
		}

		// Buttons are built only while the window has none, only if it supplies a button prefab,
		// and only when isYesButton is set; isNoButton alone adds nothing.
		if(windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null && isYesButton)
		{
			if(isNoButton)
			{
				var buttonList = windowObject.CreateButton(2);

				// Both buttons use the first button's width. Example: a 200-wide background gives
				// 100 + 32 = 132, so the centres sit at -132 and +132 and the facing edges leave a
				// 64-pixel gap.
				var buttonX = buttonList[0].baseBg.width / 2 + buttonSspanX;

				buttonList[0].callback = onNoClick;
				buttonList[0].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
				SetAnchorPoint(buttonList[0].baseBg, windowBg.transform, buttonList[0].originalWidth, buttonList[0].originalHeight, verticalPoint.bottom, -buttonX, windowObject.buttonOffsetY);
				noButtonLabel = buttonList[0].label;

				buttonList[1].callback = onYesClick;
				buttonList[1].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				SetAnchorPoint(buttonList[1].baseBg, windowBg.transform, buttonList[1].originalWidth, buttonList[1].originalHeight, verticalPoint.bottom, buttonX, windowObject.buttonOffsetY);
				yesButtonLabel = buttonList[1].label;
			}
			else
			{
				// A single button is centred on the window's bottom edge and gets the yes
				// callback.
				var button = windowObject.CreateButton(1)[0];
				button.callback = onYesClick;
				SetAnchorPoint(button.baseBg, windowBg.transform, button.originalWidth, button.originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
				yesButtonLabel = button.label;
			}

			// Each new button's sprites and label join the page fade list.
			if(pageTween != null && pageTween.isAutoColors)
			{
				for(int i = 0; i < windowObject.buttons.Length; ++i)
				{
					pageTween.AddAlphaList(windowObject.buttons[i].baseBg);
					pageTween.AddAlphaList(windowObject.buttons[i].pattern);
					pageTween.AddAlphaList(windowObject.buttons[i].shadow);
					pageTween.AddAlphaList(windowObject.buttons[i].frame);
					pageTween.AddAlphaList(windowObject.buttons[i].lightFrame);
					pageTween.AddAlphaList(windowObject.buttons[i].label);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Two-button form: a null or empty label falls back to the overridable localized yes or no
	/// text. It only stores values; UpdateUI must run afterwards to show them.
	/// </summary>
	public void SetState(string _headerText, string _bodyText, string _yesButtonLabelText, string _noButtonLabelText, Action<Action> _yesCallback, Action<Action> _noCallback, bool _useTitleBox = false)
	{
		headerText = _headerText;
		bodyText = _bodyText;

		if(string.IsNullOrEmpty(_yesButtonLabelText))
		{
			yesButtonLabelText = GetLanguageDataCommonButtonYes();
		}
		else
		{
			yesButtonLabelText = _yesButtonLabelText;
		}

		if(string.IsNullOrEmpty(_noButtonLabelText))
		{
			noButtonLabelText = GetLanguageDataCommonButtonNo();
		}
		else
		{
			noButtonLabelText = _noButtonLabelText;
		}

		yesCallback = _yesCallback;
		noCallback = _noCallback;

		useTitleBox = _useTitleBox;
	}

	/// <summary>
	/// One-button form: a missing label falls back to the OK text, and the no label and no callback
	/// are cleared so an earlier two-button state does not linger.
	/// </summary>
	public void SetState(string _headerText, string _bodyText, string _yesButtonLabelText = null, Action<Action> _yesCallback = null, bool _useTitleBox = false)
	{
		headerText = _headerText;
		bodyText = _bodyText;

		if(string.IsNullOrEmpty(_yesButtonLabelText))
		{
			yesButtonLabelText = GetLanguageDataCommonButtonOK();
		}
		else
		{
			yesButtonLabelText = _yesButtonLabelText;
		}

		yesCallback = _yesCallback;
		noButtonLabelText = string.Empty;
		noCallback = null;

		useTitleBox = _useTitleBox;
	}

	/// <summary>
	/// Writes the stored state into the labels, then lays out the body; the scroll branch takes
	/// precedence over isAutoWindowSize when both apply.
	/// </summary>
	public virtual void UpdateUI()
	{
		// When the outer title box shows the header, the inner title text is left empty. This keeps
		// the inner title label and its background empty.
		var innerHeaderText = headerText;
		if(useTitleBox && outerTitleBox != null)
		{
			if(string.IsNullOrEmpty(headerText))
			{
				outerTitleBox.SetActive(false);
			}
			else
			{
				outerTitleBox.SetActive(true);

				var uiLabel = outerTitleBox.GetComponentInChildren<UILabel>();
				if(uiLabel != null)
				{
					uiLabel.text = headerText.Clone().ToString();
					innerHeaderText = string.Empty;
				}
			}
		}
		else if(outerTitleBox != null)
		{
			// With the title box off, an existing outer title box is hidden so only the inner
			// title shows.
			outerTitleBox.SetActive(false);
		}

		headerLabel.text = innerHeaderText;

		var builder = CYSAREX.Utility.getBuilderInstance();
		// An NGUI colour tag is put before the body so the text starts in that colour; the builder
		// comes from a shared utility.
		builder.Append("[000000]");
		builder.Append(bodyText);
		bodyLabel.text = builder.ToString();

		if(yesButtonLabel != null)
		{
			yesButtonLabel.text = yesButtonLabelText;
		}
		if(noButtonLabel != null)
		{
			noButtonLabel.text = noButtonLabelText;
		}

		if(titleBg != null)
		{
			// The title background shows only when the inner title has text, so it hides when the
			// header moved to the outer box.
			titleBg.enabled = !string.IsNullOrEmpty(innerHeaderText);
		}

		if(isScrollWindow)
		{
			int height = originalHeight;
			float bodyY = originalBodyY;

			// Without an inner title the layout loses one title line of height, and the body moves
			// up by the same amount.
			if(headerLabel.text == string.Empty)
			{
				height -= headerLabel.fontSize;
				bodyY += headerLabel.fontSize;
			}


			// Lines are counted as newlines plus one: "a\nb\nc" gives 5 - 3 + 1 = 3; null text
			// counts as one line.
			var lineCount = bodyText == null ? 1 : bodyText.Length - bodyText.Replace("\n", string.Empty).Length + 1;
			// Example: 3 lines with fontSize 24 and spacingY 4 need 84 pixels.
			var labelY = lineCount * (bodyLabel.fontSize + bodyLabel.spacingY);
			// The label only grows, so a shorter text keeps the taller height from an earlier
			// call; 640 is the ceiling.
			bodyLabel.height = bodyLabel.height <= labelY ? labelY : bodyLabel.height;
			if(maxHeight < bodyLabel.height)
			{
				bodyLabel.height = maxHeight;
			}

			// Height grows by the body height beyond one line, and the body shifts by half that
			// growth with integer division. Example: originalHeight 300 with a title and an
			// 84-pixel body gives 300 + 84 - 28 = 356, so the body moves by 28.
			height += bodyLabel.height - (bodyLabel.fontSize + bodyLabel.spacingY);
			bodyY += (height - originalHeight) / 2;

			// The scroll window uses a fixed 700 by 670 size for both backgrounds; only the body
			// position uses the computed height.
			windowBg.width = originalBg.width = 700;
			windowBg.height = originalBg.height = 670;

			var localPos = bodyLabel.transform.localPosition;
			localPos.y = bodyY;
			bodyLabel.transform.localPosition = localPos;

			UIScrollView scrollView = windowObject.GetComponentInChildren<UIScrollView>();
			if (scrollView) scrollView.ResetPosition ();

			UIScrollBar scrollBar = windowObject.GetComponentInChildren<UIScrollBar>();
			if (scrollBar)
			{
				// The body collider is enabled only when the scroll view has content to move
				// vertically. It is sized to the label, with its centre half a height below the
				// label origin so the box extends downward from it.
				var collider = bodyLabel.GetComponentInChildren<BoxCollider>();
				bool isEnable = scrollView.shouldMoveVertically;
				if (collider)
				{
					collider.enabled = isEnable;
					collider.size = new Vector3 (bodyLabel.width, bodyLabel.height, 1);
					collider.center = new Vector3 (0, -bodyLabel.height / 2, 0);
				}
			}
		}
		else if(isAutoWindowSize)
		{
			// Same measurement as the scroll branch, but the computed height goes to both
			// backgrounds; since it starts from originalHeight rather than the current height,
			// repeated calls do not compound.
			int height = originalHeight;
			float bodyY = originalBodyY;

			if(headerLabel.text == string.Empty)
			{
				height -= headerLabel.fontSize;
				bodyY += headerLabel.fontSize;
			}


			var lineCount = bodyText == null ? 1 : bodyText.Length - bodyText.Replace("\n", string.Empty).Length + 1;
			var labelY = lineCount * (bodyLabel.fontSize + bodyLabel.spacingY);
			bodyLabel.height = bodyLabel.height <= labelY ? labelY : bodyLabel.height;
			if(maxHeight < bodyLabel.height)
			{
				bodyLabel.height = maxHeight;
			}

			height += bodyLabel.height - (bodyLabel.fontSize + bodyLabel.spacingY);
			bodyY += (height - originalHeight) / 2;

			windowBg.height = height;
			originalBg.height = height;

			var localPos = bodyLabel.transform.localPosition;
			localPos.y = bodyY;
			bodyLabel.transform.localPosition = localPos;
		}
	}

	/// <summary>
	/// Defers UpdateUI by one frame: in a Unity coroutine, yielding null resumes on the next frame.
	/// </summary>
	public IEnumerator UpdateUICoroutine()
	{
		yield return null;
		UpdateUI();
	}

	/// <summary>
	/// Registers every widget under target, inactive ones included, for fading; does nothing
	/// without a page tween or when it does not auto-colour.
	/// </summary>
	public void AddTweenAlpha(GameObject target)
	{
		if(pageTween == null)
		{
			return;
		}

		if(!pageTween.isAutoColors)
		{
			return;
		}

		var widgetList = target.transform.GetComponentsInChildren<UIWidget>(true);
		for(int i = 0; i < widgetList.Length; ++i)
		{
			pageTween.AddAlphaList(widgetList[i]);
		}
	}

	/// <summary>
	/// Anchors target horizontally to the parent's centre and vertically to its bottom or top edge,
	/// offset by posX and posY. Example: width 200, posX 132, bottom, posY 20 gives left 32, right
	/// 232, bottom 20 and top 220 from the bottom edge. Odd widths lose a pixel to integer
	/// division: 201 yields -100 and 100.
	/// </summary>
	public static void SetAnchorPoint(UIWidget target, Transform parent, int width, int height, verticalPoint vertical, int posX, int posY)
	{
		target.leftAnchor.target = parent;
		target.leftAnchor.relative = 0.5f;
		target.leftAnchor.absolute = -width / 2 + posX;

		target.rightAnchor.target = parent;
		target.rightAnchor.relative = 0.5f;
		target.rightAnchor.absolute = width / 2 + posX;

		float vertRate = vertical == verticalPoint.bottom ? 0 : 1;
		target.topAnchor.target = parent;
		target.topAnchor.relative = vertRate;
		// At the top edge the offsets are negated, so a positive posY moves the widget down,
		// inside the parent.
		target.topAnchor.absolute = vertical == verticalPoint.bottom ? posY + height : -posY;

		target.bottomAnchor.target = parent;
		target.bottomAnchor.relative = vertRate;
		target.bottomAnchor.absolute = vertical == verticalPoint.bottom ? posY : -(posY + height);

		target.ResetAnchors();
		target.UpdateAnchors();
	}

	/// <summary>
	/// Detaches all four anchors and restores the given size, undoing SetAnchorPoint.
	/// </summary>
	public static void ResetAnchorPoint(UIWidget target, int originalWidth, int originalHeight)
	{
		target.leftAnchor.target = null;
		target.rightAnchor.target = null;
		target.topAnchor.target = null;
		target.bottomAnchor.target = null;

		target.width = originalWidth;
		target.height = originalHeight;

		target.ResetAnchors();
		target.UpdateAnchors();
	}

	/// <summary>
	/// Overridable so subclasses can supply their own default button texts for SetState.
	/// </summary>
	public virtual string GetLanguageDataCommonButtonYes()
	{
		return ed.GetLanguageData("ui_other_0053");
	}
	public virtual string GetLanguageDataCommonButtonNo()
	{
		return ed.GetLanguageData("ui_other_0052");
	}
	public virtual string GetLanguageDataCommonButtonOK()
	{
		return ed.GetLanguageData("common_name_372");
	}


	/// <summary>
	/// Only windowObject, windowBg and windowType are reset; the placeholder stays hidden, and the
	/// recorded original sizes and label fields keep their values until the next create.
	/// </summary>
	public void DestoryWindow()
	{
		if(windowObject == null)
		{
			return;
		}

		GameObject.Destroy(windowObject.gameObject);
		windowObject = null;
		windowBg = originalBg;

		windowType = WindowType.None;
	}
}
