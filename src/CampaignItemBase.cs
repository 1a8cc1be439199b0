/*
 * Shows one campaign banner label with its own scale and alpha tweens. SetInfo styles the label
 * from a UIInfoBase. Its text field is a language key, looked up and then formatted with the
 * correction value as argument {0}. A gradient is applied only when a Gradation is given. The
 * controller restarts the tweens and uses the end of the alpha tween to move to the next banner.
 */
using UnityEngine;

public class CampaignItemBase : MonoBehaviour
{
	public class Gradation
	{
		public Color top;
		public Color bottom;

		public Gradation(Color _top, Color _bottom)
		{
			top = _top;
			bottom = _bottom;
		}
	}

	public class UIInfoBase
	{
		public Gradation gradation;
		public Color fontColor;
		public string text;
		public int fontSize;
		public UILabel.LanguageFontType fontType;
		public FontStyle fontStyle;

		public UIInfoBase(UIInfoBase uiInfo)
		{
			// The Gradation reference is shared with the source, not copied.
			this.gradation = uiInfo.gradation;
			this.fontColor = uiInfo.fontColor;
			this.text = uiInfo.text;
			this.fontSize = uiInfo.fontSize;
			this.fontType = uiInfo.fontType;
			this.fontStyle = uiInfo.fontStyle;
		}

		public UIInfoBase(Color _fontColor, string _text, int _fontSize, UILabel.LanguageFontType _fontType, FontStyle _fontStyle, Gradation _gradation = null)
		{
			fontColor = _fontColor;
			text = _text;
			gradation = _gradation;
			fontSize = _fontSize;
			fontType = _fontType;
			fontStyle = _fontStyle;
		}
	}

	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;
	public UILabel label;

	private ExternalData ed => ExternalData.instance;

	public void SetInfo(UIInfoBase _base, float correction)
	{
		label.color = _base.fontColor;
		// correction fills {0} in the localized text; callers that have no number pass 0.
		label.text = string.Format(ed.GetLanguageData(_base.text), correction);
		label.fontSize = _base.fontSize;
		label.LanguageFontTypeData = _base.fontType;
		label.fontStyle = _base.fontStyle;
		if (_base.gradation != null)
		{
			label.applyGradient = true;
			label.gradientTop = _base.gradation.top;
			label.gradientBottom = _base.gradation.bottom;
		}
		else
		{
			// Switched off explicitly so that a reused label does not keep an earlier gradient.
			label.applyGradient = false;
		}
	}
	
	public void SetOnFinished(EventDelegate alphaCallback)
	{
		// Adds a callback rather than replacing one, so each call registers another.
		tweenAlpha.AddOnFinished(alphaCallback);
	}

	public void RestartTweenAlpha()
	{
		// Resetting first makes PlayForward start again from the beginning value.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}

	public void RestartTweenScale()
	{
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
