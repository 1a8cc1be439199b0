// Stands in for NGUI's UILabel as this game customised it: text with its layout (lines, printed size, shrinking and
// resizing by overflow, [url=] links), font settings, and the game's language API, by which a label asks the object
// in targetLanguage for its language font and string. NGUIText holds the alignment. Nothing is drawn.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Left, Center, Right }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }
	public enum Effect { None, Outline8 }
	public enum Language { ja, en, ko }
	public enum LanguageFontType { MainFont, SubFont }

	/// <summary>What a label sends with the OnGetLanguage (font) and OnGetLanguageString (text) messages.</summary>
	public class LanguageStringArguments
	{
		public string id;
		public LanguageFontType fontType;
		public GameObject returnTarget;
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingY;
	[SerializeField] int mMaxLineCount;
	[SerializeField] Overflow mOverflow;

	public Font trueTypeFont;
	public FontStyle fontStyle;
	public NGUIText.Alignment alignment;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public bool IsLanguage;
	public string languageID;
	[SerializeField] LanguageFontType mLanguageFontType;
	GameObject mTargetLanguage;
	bool mFontChanged;

	public string text
	{
		get => mText;
		set { mText = value ?? ""; ProcessText(); }
	}

	public int fontSize { get => mFontSize; set { mFontSize = value; ProcessText(); } }
	public int spacingY { get => mSpacingY; set { mSpacingY = value; ProcessText(); } }
	public int maxLineCount { get => mMaxLineCount; set { mMaxLineCount = value; ProcessText(); } }
	public Overflow overflowMethod { get => mOverflow; set { mOverflow = value; ProcessText(); } }

	protected override void OnResize() => ProcessText();

	// ---- layout: a character is fontSize high and as wide (half as wide below U+0100); lines wrap at the width ----

	readonly List<int> mLineStarts = new List<int>();
	string mPlain = "";
	readonly List<(int start, int end, string url)> mUrls = new List<(int, int, string)>();
	int mFinalFontSize;
	Vector2 mPrintedSize;
	bool mProcessing;

	public int finalFontSize => mFinalFontSize;
	public Vector2 printedSize => mPrintedSize;
	public int lineCount => mLineStarts.Count;

	static readonly Regex sSymbol = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?c|/url|url=([^\]]*))\]");

	static float CharWidth(char c, int size) => c < 0x100 ? size * 0.5f : size;

	/// <summary>Lays the text out again: wraps it, shrinks or resizes the label as overflowMethod says.</summary>
	public void ProcessText()
	{
		if (mProcessing) return;
		mProcessing = true;
		StripSymbols();
		bool wrap = mOverflow != Overflow.ResizeFreely;
		int size = mFontSize;
		for (; ; size--)
		{
			float w = Wrap(size, wrap ? mWidth : float.MaxValue);
			int lines = mLineStarts.Count;
			if (mMaxLineCount > 0 && lines > mMaxLineCount && mOverflow != Overflow.ShrinkContent) { mLineStarts.RemoveRange(mMaxLineCount, lines - mMaxLineCount); lines = mMaxLineCount; }
			mPrintedSize = mPlain.Length == 0 ? Vector2.zero : new Vector2(w, lines * size + (lines - 1) * mSpacingY);
			bool fits = mPrintedSize.y <= mHeight && (mMaxLineCount <= 0 || lines <= mMaxLineCount);
			if (mOverflow != Overflow.ShrinkContent || fits || size <= 1) break;
		}
		mFinalFontSize = size;
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(Mathf.CeilToInt(mPrintedSize.x), minWidth);
		if (mOverflow != Overflow.ShrinkContent) mHeight = Mathf.Max(Mathf.CeilToInt(mPrintedSize.y), minHeight);
		mProcessing = false;
	}

	// The text without NGUI's markup ([ff0000], [-], [b], [url=...] ...), and where each link lies in it.
	void StripSymbols()
	{
		var sb = new StringBuilder();
		mUrls.Clear();
		int last = 0, urlStart = -1;
		string url = null;
		foreach (Match m in sSymbol.Matches(mText))
		{
			sb.Append(mText, last, m.Index - last);
			last = m.Index + m.Length;
			if (m.Groups[1].Success) { url = m.Groups[1].Value; urlStart = sb.Length; }
			else if (m.Value == "[/url]" && url != null) { mUrls.Add((urlStart, sb.Length, url)); url = null; }
		}
		sb.Append(mText, last, mText.Length - last);
		mPlain = sb.ToString();
	}

	// Fills mLineStarts; returns the widest line's width.
	float Wrap(int size, float maxWidth)
	{
		mLineStarts.Clear();
		mLineStarts.Add(0);
		float x = 0f, widest = 0f;
		for (int i = 0; i < mPlain.Length; i++)
		{
			char c = mPlain[i];
			if (c == '\n') { mLineStarts.Add(i + 1); x = 0f; continue; }
			float cw = CharWidth(c, size);
			if (x > 0f && x + cw > maxWidth) { mLineStarts.Add(i); x = 0f; }
			x += cw;
			widest = Mathf.Max(widest, x);
		}
		return widest;
	}

	float LineWidth(int line, int size)
	{
		int end = line + 1 < mLineStarts.Count ? mLineStarts[line + 1] : mPlain.Length;
		float w = 0f;
		for (int i = mLineStarts[line]; i < end; i++) if (mPlain[i] != '\n') w += CharWidth(mPlain[i], size);
		return w;
	}

	/// <summary>The link ([url=...]) under a point in world space, or null.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		if (mUrls.Count == 0) return null;
		var p = transform.InverseTransformPoint(worldPos);
		GetCorners(out var min, out var max);
		int size = mFinalFontSize;
		int line = Mathf.FloorToInt((max.y - p.y) / (size + mSpacingY));
		if (line < 0 || line >= mLineStarts.Count || size <= 0) return null;
		float lw = LineWidth(line, size);
		float x = min.x + (alignment == NGUIText.Alignment.Center ? (mWidth - lw) * 0.5f : alignment == NGUIText.Alignment.Right ? mWidth - lw : 0f);
		int end = line + 1 < mLineStarts.Count ? mLineStarts[line + 1] : mPlain.Length;
		for (int i = mLineStarts[line]; i < end; i++)
		{
			x += CharWidth(mPlain[i], size);
			if (p.x < x)
			{
				foreach (var u in mUrls) if (i >= u.start && i < u.end) return u.url;
				return null;
			}
		}
		return null;
	}

	// ---- the game's language API ----

	/// <summary>The object that answers this label's OnGetLanguage and OnGetLanguageString messages.</summary>
	public GameObject targetLanguage
	{
		get => mTargetLanguage;
		set { mTargetLanguage = value; if (mStarted) RequestLanguage(); }
	}

	/// <summary>Which language font the label asks for.</summary>
	public LanguageFontType LanguageFontTypeData
	{
		get => mLanguageFontType;
		set { mLanguageFontType = value; if (mStarted) RequestLanguage(); }
	}

	protected override void OnStart()
	{
		base.OnStart();
		ProcessText();
		RequestLanguage();
	}

	// Asks targetLanguage for the font of LanguageFontTypeData and, for a language label with an id, for its string.
	void RequestLanguage()
	{
		if (mTargetLanguage == null) return;
		mFontChanged = false;
		mTargetLanguage.SendMessage("OnGetLanguage", new LanguageStringArguments { fontType = mLanguageFontType, returnTarget = gameObject });
		if (IsLanguage && !string.IsNullOrEmpty(languageID))
			mTargetLanguage.SendMessage("OnGetLanguageString", new LanguageStringArguments { id = languageID, fontType = mLanguageFontType, returnTarget = gameObject });
	}

	/// <summary>The answer to a label's message: a string becomes its text; null tells that its font is set.</summary>
	public static void SendLanguageStringMessage(LanguageStringArguments args, string text)
	{
		if (args == null || args.returnTarget == null) return;
		foreach (var label in args.returnTarget.GetComponents<UILabel>())
		{
			if (text != null) label.text = text;
			else label.mFontChanged = true;
		}
	}

	/// <summary>True once the label's language font is set, or when it has no targetLanguage to ask.</summary>
	public bool isOnChangedLanguageFont() => mTargetLanguage == null || mFontChanged;
}
