/*
 * Shows a title and content popup while the object is pressed and hides it on release. Awake loads
 * the popup prefab, hooks press and release through a UIEventTrigger and sets a 50 by 50 collider.
 * OnPress creates the popup on first use and reactivates it afterwards, with initFlag marking that
 * one exists.
 */
using System;
using UnityEngine;

public class PopupMsgButton : MonoBehaviour
{
	public string titleText = string.Empty;

	public string contentText = string.Empty;

	public UISprite icon;

	public BoxCollider boxcollider;

	private Popup popup;

	private GameObject popupPrefab;

	private bool initFlag;

	private void Awake()
	{
		this.popupPrefab = (Resources.Load("Prefabs/Common/Popup") as GameObject);
		// Without the prefab, no trigger or collider is set up, so the object never reacts to
		// presses.
		if (this.popupPrefab == null)
		{
			return;
		}
		UIEventTrigger uIEventTrigger = base.GetComponent<UIEventTrigger>();
		if (uIEventTrigger == null)
		{
			uIEventTrigger = base.gameObject.AddComponent<UIEventTrigger>();
		}
		uIEventTrigger.onPress.Add(new EventDelegate(new EventDelegate.Callback(this.OnPress)));
		uIEventTrigger.onRelease.Add(new EventDelegate(new EventDelegate.Callback(this.OnRelease)));
		BoxCollider boxCollider = base.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			this.boxcollider = base.gameObject.AddComponent<BoxCollider>();
		}
		else
		{
			this.boxcollider = base.gameObject.GetComponent<BoxCollider>();
		}
		this.boxcollider.size = new Vector3(50f, 50f);
	}

	private void End()
	{
		if (this.popup != null)
		{
			UnityEngine.Object.DestroyObject(this.popup.gameObject);
			this.popup = null;
		}
	}

	public void OnPress()
	{
		if (this.initFlag)
		{
			this.popup.gameObject.SetActive(true);
		}
		else if (this.popup == null)
		{
			this.popup = ResourceManager.CreateObject<Popup>(this.popupPrefab, base.transform);
			if (this.popup == null)
			{
				return;
			}
		}
		// The icon is raised to depth 30 while pressed and returns to 25 on release.
		if (this.icon != null)
		{
			this.icon.depth = 30;
		}
		// Initialize runs on every press, so changes to titleText or contentText appear on the
		// next press.
		this.popup.Initialize(this.titleText, this.contentText, this.popup.Bg);
		this.initFlag = true;
	}

	public void OnRelease()
	{
		if (this.initFlag)
		{
			if (this.icon != null)
			{
				this.icon.depth = 25;
			}
			this.popup.gameObject.SetActive(false);
		}
	}
}
