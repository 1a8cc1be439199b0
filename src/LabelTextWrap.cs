public static class LabelTextWrap
{
	/// <summary>
	/// Puts the label in wrap mode: its laid-out width is the maximum line width and its height
	/// grows to fit the wrapped text.
	/// </summary>
	public static void UILabelWrap(UILabel label)
	{
		label.overflowMethod = UILabel.Overflow.ResizeHeight;
	}
}
