/*
 * Holds a dialog's background, title, body and buttons. CreateButton spawns a given number of
 * CommonButton instances, and RemoveTutorialEvent strips TutorialEventButton components from them.
 */
using System;
using UnityEngine;
public class CommonDialogBase : MonoBehaviour
{
	public UISprite baseBg;

	public UIPanel contents;

	public UISprite titleBg;

	public UILabel titleLabel;

	public UILabel bodyLabel;

	public GameObject buttonPrefab;

	public CommonButton[] buttons;

	public int buttonOffsetY;

	public CommonButton[] CreateButton(int number)
	{
		// Returns null and creates nothing if buttons already holds any entries; each new button
		// and all of its children take the background's layer.
		if (this.buttons.Length > 0)
		{
			return null;
		}
		this.buttons = new CommonButton[number];
		for (int i = 0; i < number; i++)
		{
			this.buttons[i] = this.buttonPrefab.Instantiate<CommonButton>(base.transform);
			this.buttons[i].Init();
			foreach (Transform transform in this.buttons[i].GetComponentsInChildren<Transform>())
			{
				transform.gameObject.layer = this.baseBg.gameObject.layer;
			}
		}
		return this.buttons;
	}

	public void RemoveTutorialEvent()
	{
		foreach (CommonButton commonButton in this.buttons)
		{
			TutorialEventButton component = commonButton.setting.GetComponent<TutorialEventButton>();
			if (component != null)
			{
				UnityEngine.Object.DestroyObject(component);
			}
		}
	}
}
