/*
 * Sets the text of the linked label; called with no argument, it sets the text to null.
 */
using UnityEngine;

public class PageSceneLabel : MonoBehaviour
{
	public UILabel label;

	public void setLabelText(string _text = null)
	{
		label.text = _text;
	}
}
