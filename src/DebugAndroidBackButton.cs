/*
 * Creates a debug on-screen Android back button from a prefab and remembers where the prefab
 * placed it. Initialize puts the button back at that cached local position with unit scale. A
 * click runs SceneManager.AndroidBackKeyAction, but only when a SceneManager instance exists.
 */
using System;
using UnityEngine;

public class DebugAndroidBackButton : MonoBehaviour
{
	private Vector3 cacheLocalPosition;
	
	public SceneManager sm
	{
		get
		{
			return SingleObject<SceneManager>.instance;
		}
	}
	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}
	
	public static DebugAndroidBackButton Create()
	{
		UnityEngine.Object original = Resources.Load("Prefabs/Manager/DebugAndroidBackButton", typeof(GameObject));
		if (original != null)
		{
			DebugAndroidBackButton component = ((GameObject)UnityEngine.Object.Instantiate(original)).GetComponent<DebugAndroidBackButton>();
			if (component != null)
			{
				// Caches the prefab's own local position at creation time; Initialize depends on
				// it.
				component.cacheLocalPosition = component.transform.localPosition;
			}
			return component;
		}
		return null;
	}
	
	public void Initialize()
	{
		base.transform.localPosition = this.cacheLocalPosition;
		base.transform.localScale = Vector3.one;
	}
	
	public void OnClickDebugAndroidBackButton()
	{
		// Guards the call so a click before SceneManager exists does nothing.
		if (SingleObject<SceneManager>.isInstance)
		{
			SingleObject<SceneManager>.instance.AndroidBackKeyAction();
		}
	}
}
