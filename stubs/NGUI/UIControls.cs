// Stands in for NGUI's controls: UIInput (its value, validated and limited, shown on its label, and the submit and
// change delegates), UIProgressBar, UISlider and UIScrollBar (their values), UIButton and UIEventTrigger (their
// delegate lists, run by the OnClick and OnPress messages that a touch sends), UIButtonMessage (sends functionName
// to target on a click), UIButtonScale (scales tweenTarget while pressed), and UICamera (the current touch).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum Validation { None, Integer, Alphanumeric }
	public enum KeyboardType { Default, NumberPad, EmailAddress }

	public UILabel label;
	public int characterLimit;
	public Validation validation;
	public KeyboardType keyboardType;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";
	bool mSelected;

	/// <summary>The text typed in: kept to the characters that validation allows and to characterLimit; a change runs onChange.</summary>
	public string value
	{
		get => mValue;
		set
		{
			var v = Validate(value ?? "");
			bool changed = v != mValue;
			mValue = v;
			UpdateLabel();
			if (changed) EventDelegate.Execute(onChange);
		}
	}

	public string text { get => value; set => this.value = value; }

	/// <summary>What the label shows while the value is empty.</summary>
	public string defaultText { get => mDefaultText; set { mDefaultText = value; UpdateLabel(); } }

	public bool isSelected => mSelected;

	void OnSelect(bool selected) => mSelected = selected;

	string Validate(string s)
	{
		if (validation == Validation.Integer) s = new string(s.Where((c, i) => char.IsAsciiDigit(c) || (c == '-' && i == 0)).ToArray());
		else if (validation == Validation.Alphanumeric) s = new string(s.Where(char.IsAsciiLetterOrDigit).ToArray());
		return characterLimit > 0 && s.Length > characterLimit ? s.Substring(0, characterLimit) : s;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	[SerializeField] float mAlpha = 1f;

	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }

	/// <summary>The alpha of the bar's widgets.</summary>
	public float alpha
	{
		get => mAlpha;
		set
		{
			mAlpha = value;
			foreach (var w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value;
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;

	public float barSize { get => mSize; set => mSize = Mathf.Clamp01(value); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (isActiveAndEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void OnClick() => EventDelegate.Execute(onClick);
	void OnPress(bool pressed) => EventDelegate.Execute(pressed ? onPress : onRelease);
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted;

	Transform Target => tweenTarget != null ? tweenTarget : transform;

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mScale = Target.localScale;
	}

	void OnPress(bool isPressed)
	{
		Start();
		Target.localScale = isPressed ? new Vector3(mScale.x * pressed.x, mScale.y * pressed.y, mScale.z * pressed.z) : mScale;
	}

	/// <summary>Back to the scale the target had at the start.</summary>
	public void Reset()
	{
		if (mStarted) Target.localScale = mScale;
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
	}

	public static MouseOrTouch currentTouch;
	public static Camera currentCamera;
	public static Ray currentRay;
	public static Vector2 lastTouchPosition;
	public static Vector3 lastWorldPosition;
}
